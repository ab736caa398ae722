/*
 * Base for race incidents tied to a car's RaceEventSystem. Invoke picks a random point between 10
 * and 99 percent of the lap, and Wait holds the event until the car passes it, after which the
 * generator starts it. Criticity is stored as a number and mapped to a CriticityType through the
 * generator's ranges. Subclasses can open a decision modal that pauses every scheduler and the
 * race; the option handlers resume the schedulers and set the race state that fits the choice.
 */
using System;
using DradeVio.EventSystem;
using PrineFen.TeamMembers;
using UnityEngine;


public class RaceEvent : AEvent{
	protected RaceEventSystem raceSystem;
	protected RaceEventConf config;
	
	/// <summary>
	/// Holds NegativeInfinity only until the constructor runs; events built without a value get 0.
	/// </summary>
	public float _criticityValue = float.NegativeInfinity;

	protected float _whenOnProgress;

	public RaceEvent(RaceEventSystem raceEventSystem, RaceEventConf conf, float criticityValue = 0 ) : base(raceEventSystem,conf){
		config = conf;
		this.raceSystem = raceEventSystem;
		this.criticityValue = criticityValue;
	}

	public float criticityValue {
		get{return _criticityValue;}
		protected set{_criticityValue = value;}
	}

	public CriticityType criticity {
		get {return raceSystem.CriticityWithValue(criticityValue);}
	}

	public virtual bool CheckRaceEventEnd(){
		// By default an event ends at once: the scheduler runs the end hooks without waiting a
		// frame.
		return true;
	}

	/// <summary>
	/// Wait for something.
	/// </summary>
	/// <returns><c>true</c>, if condition is satisfied, <c>false</c> otherwise.</returns>
	public virtual bool Wait(){
		bool result = raceSystem.car.CurrentProgressLap < _whenOnProgress;
		return result;
	}

	public override void Invoke ()
	{
		// Picked on every Invoke, so invoking an event again chooses a new lap point.
		_whenOnProgress = UnityEngine.Random.Range(0.1f,0.99f);
		base.Invoke();
	}

	protected override AEvent NextEvent ()
	{
		return null;
	}
	
	/// <summary>
	/// Opens the modal, then pauses every scheduler and the race. Closing it resumes the
	/// schedulers, but only the chosen option changes the race state.
	/// </summary>
	protected virtual void DisplayDecisionTime(string title, string description, IDriver driver, params GenericOption[] options){
		IxvoZo.Singleton<MellaNo.ScreenManager>.Instance.OpenModal(
			MellaNo.ModalScreens.DecisionTimeDriver,
			new DecisionTimeDriverData(Translate.l(title), new GenericQuestion(Translate.l(description), new Portrait(null, string.Empty, string.Empty), options), driver),
			() => {
				BaseEventGenerator.ResumeAllSchedulers();
			});
		
		BaseEventGenerator.PauseAllSchedulers();  
		
		IxvoZo.SceneSingleton<RaceManagerialManager>.Instance.CurrentState = RaceState.PAUSED;
	}
	
	protected GenericOption PitOption(){
		return new GenericOption(GoToPit, "Pit");
	}
	
	protected GenericOption StayOutOption(){
		return new GenericOption(StayOut, "Stay Out");
	}
	
	protected GenericOption PushOption(){
		return new GenericOption(Push, "Push");
	}
	
	protected GenericOption SlowDownOption(){
		return new GenericOption(SlowDown, "SlowDown");
	}
	
	protected void GoToPit(){
		// The race stays paused while the pit wall overlay is open, even though the schedulers
		// resume.
		IxvoZo.SceneSingleton<RaceManagerialManager>.Instance.CurrentState = RaceState.PAUSED;
		IxvoZo.Singleton<MellaNo.ScreenManager>.Instance.OpenOverlay(MellaNo.OverlayScreens.PitWallRace);
		BaseEventGenerator.ResumeAllSchedulers();
	}
	
	protected void StayOut(){
		BaseEventGenerator.ResumeAllSchedulers();
		IxvoZo.SceneSingleton<RaceManagerialManager>.Instance.CurrentState = RaceState.STARTED;
	}
	
	protected void Push(){
		raceSystem.car.DriverBehavior = new PushDriverBehavior();		
		BaseEventGenerator.ResumeAllSchedulers();
		IxvoZo.SceneSingleton<RaceManagerialManager>.Instance.CurrentState = RaceState.STARTED ;
	}
	
	protected void SlowDown(){
		raceSystem.car.DriverBehavior = new PreserveDriverBehavior();		
		BaseEventGenerator.ResumeAllSchedulers();
		IxvoZo.SceneSingleton<RaceManagerialManager>.Instance.CurrentState = RaceState.STARTED;
	}
}
