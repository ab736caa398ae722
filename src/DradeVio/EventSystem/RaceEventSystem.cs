/*
 * Generates incidents for the ManagerialCar on the same GameObject. StartRaceEventSystem
 * initializes and subscribes to the static lap-start event. On every issueFrequency-th lap of this
 * car, ChangeLap rolls whether an issue happens. It then rolls a criticity value, maps it through
 * the configured ranges to an engine failure, a tyre puncture, a driver mistake or nothing, and
 * invokes the event. StartEvent holds each event until the car reaches the event's chosen lap
 * point, runs its start hook, notifies listeners, and waits until the event reports its end. The
 * serializable classes below hold event and criticity settings.
 */
using UnityEngine;
using System.Collections;
using DradeVio.EventSystem;
using PrineFen.Garage;
using System;
using PrineFen.TeamMembers;
using System.Timers;

namespace DradeVio.EventSystem{
	[RequireComponent(typeof(ManagerialCar))]
	public class RaceEventSystem: GenericEventGenerator<RaceEvent> {
		
		/// <summary>
		/// Static, so listeners hear the events of every car; it is raised after an event's start
		/// hook has run.
		/// </summary>
		public static event Action<RaceEvent> OnRaceEventStart;

		private ManagerialCar _car;

		public ManagerialCar car{
			get{
				// Fetched lazily and cached; RequireComponent keeps a ManagerialCar on the same
				// object.
				if(_car == null){
					_car = GetComponent<ManagerialCar>();
				}
				return _car;
			}
		}

		private int lapCounter = 0;

		private RaceEventSystemConfiguration _config;
		
		public RaceEventSystemConfiguration config{
			get{return _config;}
		}
		
		public void StartRaceEventSystem(){
			this.Initialize();
			// Removing first keeps one subscription when this is called more than once.
			ManagerialCar.OnCarPassingStart -= ManagerialCar_OnCarPassingStart;
			ManagerialCar.OnCarPassingStart += ManagerialCar_OnCarPassingStart;
		}
		private void ManagerialCar_OnCarPassingStart (ManagerialCar obj)
		{
			// Unity's overloaded null check makes a destroyed component ignore the static event,
			// and only this generator's own car advances lapCounter.
			if(this != null && obj == this.car){
				ChangeLap( lapCounter+=1);
			}
		}
		
		protected override void OnInit ()
		{
			// config stays null until Initialize has run.
			_config = RaceEventSystemConfiguration.Instance;
		}

		public CriticityType CriticityWithValue(float value){
			// Takes the first range, in stored order, whose maxValue covers the value. Example:
			// with 50 Light, 90 Critical and 100 Terminal, 72 gives Critical. A value above every
			// bound gives None.
			foreach(CriticityRange c in config.criticityRanges){
				if(c.maxValue >= value){
					return c.criticity;
				}
			}
			return CriticityType.None;
		}

		public override void StartEvent (AEvent ipevent)
		{
			// Only null is rejected here; an event that is not a RaceEvent fails the cast below
			// with an InvalidCastException.
			if(ipevent == null) {
				throw new System.Exception("Event:"+ipevent+" started on incorrect generator :"+this+" !");
			}

			StartCoroutine(WaitAndSchedule((RaceEvent)ipevent));
		}

		private IEnumerator WaitAndSchedule(RaceEvent ipevent){
			yield return new WaitForEndOfFrame(); //aspetta la fine del frame per far venir su tutti 
			yield return new WaitForEndOfFrame(); //aspetta la fine del frame per far venir su tutti 
			// Wait stays true while the car's lap progress is below the point picked in Invoke, so
			// the event starts partway through a lap.
			while(ipevent.Wait() == true){
				yield return new WaitForEndOfFrame();
			}

			ipevent.OnStartEvent();

			this.NotifyStartEvent(ipevent);

			if(OnRaceEventStart != null){ OnRaceEventStart(ipevent);}

			// Runs the scheduler inside this coroutine, so StopAllCoroutines in ChangeLap halts
			// waiting and running events alike.
			yield return StartCoroutine(Scheduler((RaceEvent)ipevent));
		}

		/// <summary>
		/// Changes the lap.
		/// </summary>
		/// <param name="lap">Lap.</param>
		private void ChangeLap(int lap){
			// Once the car is ending, pending events are stopped without their end hooks, and no
			// new issue is rolled.
			if(car.IsEnding) { StopAllCoroutines (); return;}
			
			// Example: issueFrequency 3 checks laps 3, 6 and 9; an issueFrequency of 0 throws
			// DivideByZeroException.
			if(lap%config.issueFrequency == 0 && this._WillHaveIssue ()){
				RaceEvent re = null;
				float criticityValue = this.GenerateCriticity();
				switch(this.CriticityWithValue (criticityValue)){
					case CriticityType.Terminal:
						re = new EngineFailureEvent(this, criticityValue);
						break;
					case CriticityType.Critical:
						// With a single entry, the weighted pick always returns that entry,
						// whatever its probability.
						re = this.GetRandomEventFromList(new RaceEvent[] { new TyrePunctureEvent(this, criticityValue)});
	
						break;
					case CriticityType.Light:
						re = this.GetRandomEventFromList(new RaceEvent[] { new DriverMistakeEvent(this)});
						break;
					case CriticityType.None: default:
						break;
				}
				if(re != null){
					re.Invoke();
				}
			}
		}

		/// <summary>
		/// A player car whose teammate has retired draws from 0 to 95, so it cannot reach criticity
		/// values above 95.
		/// </summary>
		protected float GenerateCriticity(){ 
			if(car.isPlayerCar && car == IxvoZo.SceneSingleton<RaceManagerialManager>.Instance.PlayerCar1 && IxvoZo.SceneSingleton<RaceManagerialManager>.Instance.PlayerCar2.HasRetired){
				return UnityEngine.Random.Range (0f, 95f);
			}
			if(car.isPlayerCar && car == IxvoZo.SceneSingleton<RaceManagerialManager>.Instance.PlayerCar2 && IxvoZo.SceneSingleton<RaceManagerialManager>.Instance.PlayerCar1.HasRetired){
				return UnityEngine.Random.Range (0f, 95f);
			}


			return UnityEngine.Random.Range (0f, 100f);
		}

		/// <summary>
		/// An issue happens when a roll from 0 to 100 reaches a sum of four terms:
		/// driverRelContribute times stamina over the tier's maximum stamina, the car's current
		/// reliability, +1 for PRESERVE or -1 for PUSH, and a tyre term. Example: 10 + 80 + 1 + 0 =
		/// 91 gives roughly a 9 percent chance. It reads _car directly, which ChangeLap has already
		/// filled through car.
		/// </summary>
		protected bool _WillHaveIssue(){
			float driverStatistic = 
				(float)CarsChampionshipConfigurations.Instance.driverRelContribute
					* (_car.Driver.GetSkill(SkillType.Stamina).SkillLevel / 
					 (float)IxvoZo.InstantiatedSingleton<DriversDataConfigurator>.Instance.GetMaxSkillValue(
					 	IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Tier,
					 	SkillType.Stamina));
			
			float reliabiltyStatistic = _car.GarageCar.reliability.currValue;

			float preserveOrPushModifier = 0;
			//preserve and push effect on retirement
			if(_car.DriverBehavior.Type == DriverBehaviorType.PRESERVE ){
				preserveOrPushModifier = 1;
			}else if( _car.DriverBehavior.Type == DriverBehaviorType.PUSH ){
				preserveOrPushModifier = -1;
			}

			float tyreModifier = _car.SettedTyres.GetTyreEffectOnReliability(_car);


			float counter = UnityEngine.Random.Range(0f,100f);
			
			return counter >= driverStatistic + reliabiltyStatistic + preserveOrPushModifier + tyreModifier;
		}
		
		protected override IEnumerator Scheduler(RaceEvent raceEvent)
		{
			// Unlike the base scheduler, the end here is decided by CheckRaceEventEnd, polled once
			// per frame, and the paused flag is not checked.
			raceEvent.timeLeft = raceEvent.duration+Time.deltaTime*IxvoZo.SceneSingleton<RaceManagerialManager>.Instance.PlaybackTime;
			while(raceEvent.CheckRaceEventEnd() == false ) {
				yield return new WaitForEndOfFrame();
			}
			// Reached only when the check returns true; an event whose check never does keeps this
			// coroutine alive until it is stopped.
			raceEvent.OnEndEvent();
			this.NotifyEndEvent(raceEvent);
		}

		protected override void OnDestroy ()
		{
			// Removes the static subscription so the event keeps no handler of a destroyed
			// component.
			ManagerialCar.OnCarPassingStart -= ManagerialCar_OnCarPassingStart;
		}
	}

	[Serializable]
	public class IssueConf: RaceEventConf{
		public IssueConf(float duration=0, float probability = 0):base(duration, probability){
			
		}
	}

	[Serializable]
	public class SkillDriverConf: RaceEventConf{
		public float frequency;

		public SkillDriverConf(float frequency, float duration=0, float probability = 0):base(duration, probability){
			this.frequency = frequency;
		}
	}
	
	[Serializable]
	public class RaceEventConf: EventConf{
        /// <summary>
        /// Text keys for the decision modal, passed through Translate.l before display.
        /// </summary>
        public string decisionTimeIcon;
        public string decisionTimeTitle;
        public string decisionTimeDescription;

        public RaceEventConf(float duration, float probability):base(duration, probability){}
	}
	
	[Serializable]
	public class CriticityRange{
		/// <summary>
		/// Inclusive upper bound, compared by CriticityWithValue.
		/// </summary>
		public float maxValue;
		public CriticityType criticity;

		public CriticityRange(float maxValue, CriticityType criticity){
			this.maxValue = maxValue;
			this.criticity = criticity;
		}
	}
}
