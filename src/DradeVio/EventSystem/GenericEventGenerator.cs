/*
 * Runs typed events over time. StartEvent checks the event's type, calls its OnStartEvent hook,
 * broadcasts startEvent and then starts the Scheduler coroutine. Scheduler counts the event's
 * timeLeft down by frame time scaled by the race manager's PlaybackTime. When time runs out, it
 * invokes the chained nextEvent, calls OnEndEvent and raises endEvent. Initialize runs once,
 * guarded by initialized, from Awake: it subscribes the handler that records the running event in
 * currEvent, then calls OnInit for subclasses. GetRandomEventFromList picks from a list weighted
 * by each event's probability.
 */
using UnityEngine;
using System.Collections;
using System;

namespace DradeVio.EventSystem
{

	public class GenericEventGenerator<T>: BaseEventGenerator where T: AEvent {
		protected bool initialized = false;

		public delegate void CastEvent (T ipEvent);

		public event CastEvent startEvent;

		public delegate void EndEvent (T ipEvent);

		public event EndEvent endEvent;

		protected T _currEvent;

		public T currEvent {
			get {return _currEvent;}
			protected set {_currEvent = value;}
		}

		protected void Initialize() {
			if (!initialized) {
				initialized = true;
				startEvent += (T ipEvent) => {
					currEvent = ipEvent;
				}; //set the playing event at bottom of broadcasting wave.

				OnInit();
			}
		}

		protected override void Awake() {
			base.Awake ();
			Initialize ();
		}

		protected virtual void OnInit() {}
		

		public override void StartEvent (AEvent ipevent)
		{
			// Rejects events of another AEvent subclass; a null ipevent also fails this check and
			// throws.
			if(ipevent as T == null) {
				throw new System.Exception("Event:"+ipevent+" started on incorrect generator :"+this+" !");
			}
			ipevent.OnStartEvent();
			if(startEvent !=null) {
				startEvent((T)ipevent);
			}

			StartCoroutine(Scheduler((T)ipevent));
		}

		protected void NotifyStartEvent(T ipevent){
			if(startEvent !=null) {
				startEvent(ipevent);
			}
		}

		protected void NotifyEndEvent(T ipevent){
			if(endEvent !=null) {
				endEvent(ipevent);
			}
		}

		protected virtual IEnumerator Scheduler(T ipevent)
		{
			
			// One frame's deltaTime is added because the first loop pass subtracts a frame before
			// any wait.
			ipevent.timeLeft = ipevent.duration+Time.deltaTime;
			while(true) {
				// While paused or with no race manager instance, the countdown freezes but the
				// loop still yields every frame.
				if(paused == false && IxvoZo.SceneSingleton<RaceManagerialManager>.IsInstanced()){
					// Example: duration 10 at PlaybackTime 2 ends after about 5 seconds of real
					// time.
					ipevent.timeLeft -= Time.deltaTime*IxvoZo.SceneSingleton<RaceManagerialManager>.Instance.PlaybackTime;
					if(ipevent.timeLeft <= 0){
						ipevent.timeLeft = 0;
						// The next event is invoked before this one's end hook and endEvent fire.
						if(ipevent.nextEvent!=null){
							ipevent.nextEvent.Invoke();
						}
						ipevent.OnEndEvent();
						if(endEvent!=null) endEvent(ipevent);
						break;
					}
				}
				yield return new WaitForEndOfFrame();
				
			}
		}

		/// <summary>
		/// Example: probabilities 1, 3 and 6 give a total of 10; a draw of 2.5 skips the first (1
		/// &lt; 2.5) and matches the second (1+3 &gt;= 2.5). An empty list draws from 0 to 0 and
		/// returns null.
		/// </summary>
		public T GetRandomEventFromList(params T[] list) {
			float totalProbability = 0;
			foreach (T e in list) { //calcola la somma totale delle probabilità
				totalProbability += e.probability;
			}

			float counter = UnityEngine.Random.Range (0, totalProbability); //generea un numero tra 0 e la somma totale delle probabilità
			float currProbability = 0;
			foreach (T e in list) { //verifica a che evento appartiene quel numero
				if (e.probability + currProbability >= counter) {
					return e;
				}
				currProbability = currProbability + e.probability;
			}
			return null;
		}

		/// <summary>
		/// Picks an event by weight, then keeps it only with chance eventProbability; for example,
		/// 0.3 returns null on about 70 percent of calls.
		/// </summary>
		public T GetRandomEventFromList(float eventProbability, params T[] list) {
			T result = GetRandomEventFromList (list);
						
			float counter = UnityEngine.Random.Range (0f, 1f);
			if (counter >= eventProbability) {
				return null;
			}
			return result;
		}

		protected void OnDestory(){
			StopAllCoroutines();
		}
    }	
}
