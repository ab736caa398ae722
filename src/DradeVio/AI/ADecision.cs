/*
 * Base for a repeating AI decision loop. StartReasoning schedules DelayRestart on the controller,
 * which waits and then runs Clock_expiredEvent; during a running race that checks IsDecisionOK and
 * either takes the decision or reschedules. Taking it stops reasoning and plays the action, and
 * when that action stops it calls DeleteAction, which clears it and restarts the loop. The loop
 * ends once the race state is ENDED.
 */
using UnityEngine;
using System.Collections;
using IxvoZo;
using System;

namespace DradeVio.AI
{

	public abstract class ADecision
	{
		public delegate void TakeDecisionDelegate(ADecision decision, AAction action);
		public delegate void RetrateDecisionDelegate(ADecision decision, AAction action);

		public event TakeDecisionDelegate takeDecisionEvent;
		public event RetrateDecisionDelegate retrateDecisionEvent;

		public ATimerSlot clock;

		public ManagerialCar _car;

		protected AAction _currAction;

		protected AControllerAI _controller;

		private Coroutine _reasoning;

		public ADecision(AControllerAI controller, ManagerialCar car, ATimerSlot clock){
			this.car = car;
			this.clock = clock;
			this.controller = controller;
			clock.expiredEvent += Clock_expiredEvent;

		}

		public bool TakeDecision()
		{
			if (currAction == null && IsDecisionOK())
			{
				// A held action is reused; a new one is built only when none is held and the check
				// passes.
				currAction = GetAction();
			}

			if (currAction != null)
			{
				StopReasoning();
				currAction.Play();
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Expects currAction to be set, as it is read here without a null check.
		/// </summary>
		public bool RetrateDecision()
		{
			if (currAction.isStoppable)
			{
				currAction.Stop();
				return true;
			}
			return false;
		}

		public bool TryToTakeDecision()
		{
			if (controller.AskToExecuteDecision(this))
			{
				this.TakeDecision();
				if(takeDecisionEvent != null)
					takeDecisionEvent(this, currAction);

				return true;
			}
			return false;
		}

		public bool TryToRetrateDecision()
		{
			if (controller.AskToRetrateDecision(this))
			{
				// Captured first because Stop reaches DeleteAction, which sets currAction to null
				// before the event is raised.
				AAction action = currAction;
				this.RetrateDecision();
				if (retrateDecisionEvent != null)
					retrateDecisionEvent(this, action);

				return true;
			}
			return false;
		}

		public bool IsDecisionRetractable()
		{
			if (currAction != null)
				return currAction.isStoppable;
			return false;
		}

		public void StartReasoning()
		{
			_reasoning = this.controller.StartCoroutine(DelayRestart());

		}

		public void PauseReasoning()
		{
			clock.PauseTimer();
		}

		public void StopReasoning()
		{
			clock.StopTimer();
			if (_reasoning != null)
				this.controller.StopCoroutine(_reasoning);
		}


		public ManagerialCar car
		{
			get
			{
				return _car;
			}

			protected set
			{
				_car = value;
			}
		}

		public AAction currAction
		{
			get
			{
				return _currAction;
			}

			protected set
			{
				_currAction = value;
			}
		}

		public void DeleteAction(AAction action)
		{
			if (currAction != null && action == currAction)
			{
				this.StartReasoning();
				currAction = null;
			}
		}

		protected abstract AAction GetAction();

		public abstract bool IsDecisionOK();

		private IEnumerator DelayRestart()
		{
			// Example: with a timeCost of 1, the wait lies between 1.5 and 2.5 seconds.
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 1.5f) + this.clock.timeCost);
			Clock_expiredEvent();
		}

		public AControllerAI controller
		{
			get
			{
				return _controller;
			}

			protected set
			{
				_controller = value;
			}
		}

		private void Clock_expiredEvent()
		{
      // STARTING only reschedules, so nothing is decided before the start; ENDED unsubscribes from
      // the clock and does not reschedule, which ends the loop.
      switch(RaceManagerialManager.Instance.CurrentState) {
        case RaceState.STARTING:
				  StartReasoning();
          break;
        case RaceState.STARTED:
        case RaceState.ENDING:
          UpdateReasoning();
          break;
        case RaceState.ENDED:
				  this.clock.expiredEvent -= Clock_expiredEvent;
          break;
      }
		}

		private void UpdateReasoning()
		{
			// Reschedules whenever no decision is taken, which keeps the loop alive.
			AAction action = GetAction();
			if (IsDecisionOK() && action != null)
			{
				TryToTakeDecision();
			}
			else
			{
				StartReasoning();
			}
		}

		~ADecision()
		{
			this.clock.expiredEvent -= Clock_expiredEvent;
		}
	}

}
