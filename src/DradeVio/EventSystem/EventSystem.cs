/*
 * Provides the base types for generated events. An AEvent is a UnityEvent that carries itself, and
 * its constructors register the owning BaseEventGenerator's StartEvent as a listener, so Invoke()
 * hands the event to its generator. Generators add themselves to a static list on Awake and remove
 * themselves on OnDestroy, so all of them can be paused or resumed together. EventConf supplies
 * each event's duration and probability.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DradeVio.EventSystem {

	/**
	 * Generic structure to store events
	 * This structure should be inherited to build different
	 * type of events
	 */
	public abstract class AEvent : UnityEvent<AEvent> {
		private float _eventTime;
		private float _probability;
		private float _duration;
		private float _timeLeft;
		private AEvent _nextEvent;
		private BaseEventGenerator owner;

		/// <summary>
		/// Private, so every event is built with an owner.
		/// </summary>
		private AEvent() {}
		/**
		 * Create a new event with its duration, probability and a reference to the owner
		 */
		public AEvent(BaseEventGenerator owner, EventConf conf) {
			this.probability = conf.probability;
			this.duration = conf.duration;
			this.owner = owner;
			// Invoking the event therefore calls owner.StartEvent with this event.
			this.AddListener(owner.StartEvent);
		}

		public AEvent(BaseEventGenerator owner) {
			// Without a config, the event is certain and has zero duration.
			this.probability = 1.0f;
			this.duration = 0.0f;
			this.owner = owner;
			this.AddListener(owner.StartEvent);
		}

		//
		// Properties
		//
		public string eventType 
		{
			get { return this.GetType ().ToString (); }
		}

		public string eventName 
		{
			get {  
				// Keeps the last segment of the full type name, e.g. "A.B.RainEvent" gives
				// "RainEvent".
				string[] val = this.GetType ().ToString ().Split('.');
				return val [val.Length-1];
			}
		}

		public float eventTime 
		{
			get { return this._eventTime; } 
			protected set { this._eventTime = value; }
		}

		public T GetEvent<T>() where T : AEvent {
			// Convert.ChangeType returns the object unchanged when its runtime type is T; other
			// targets throw InvalidCastException unless the subclass implements IConvertible.
			return (T) System.Convert.ChangeType (this, typeof(T));
		}

		public float probability 
		{
			get { return this._probability; } 
			protected set { this._probability = value; }
		}

		public float duration 
		{
			get { return this._duration; } 
			protected set { this._duration = value; }
		}

		public float timeLeft {
			get { return _timeLeft; }
			set { _timeLeft = value; }
		}

		public AEvent nextEvent 
		{
			// NextEvent runs once, on first access, and its result is cached.
			get { 
				if (_nextEvent == null) {
					_nextEvent = NextEvent ();
				}
				return _nextEvent; 
			}
		}

		//
		// Methods
		//
		// define the next event based on this event
		protected abstract AEvent NextEvent();

		public BaseEventGenerator GetOwner() {
			return owner;
		}

		public virtual void Invoke() {
			// Passes the event itself as the UnityEvent argument.
			base.Invoke (this);
		}

		public virtual void OnStartEvent() {
		}

		public virtual void OnEndEvent() {

		}
	}


	public abstract class BaseEventGenerator : MonoBehaviour, IEventGenerator {
		// When an event generator is paused its scheduler does not schedule events
		public bool paused = false;

		// Control all generators paused
		private static List<IEventGenerator> generators = new List<IEventGenerator>();

		// ----------------------------------- MONOBEHAVIOR METHODS -----------------------------------
		protected virtual void Awake() {
			generators.Add (this);
		}

		protected virtual void OnDestroy() {
			generators.Remove (this);	
		}

		// ------------------------------------- STATIC METHODS ---------------------------------------
		public static void PauseAllSchedulers() {
			foreach (BaseEventGenerator g in generators) {
				g.PauseScheduler ();
			}
		}

		public static void ResumeAllSchedulers() {
			foreach (BaseEventGenerator g in generators) {
				g.ResumeScheduler ();
			}
		}

		// ---------------------------------------- METHODS -------------------------------------------
		public void PauseScheduler() {
			paused = true;
		}

		public void ResumeScheduler() {
			paused = false;
		}

		// -------------------------------------- CALLBACKS ------------------------------------------
		public abstract void StartEvent(AEvent ipevent);
	}


	[Serializable]
	public class EventConf {
		public float duration;
		public float probability;

		public EventConf (float duration, float probability) {
			this.duration = duration;
			this.probability = probability;
		}
	}
}
