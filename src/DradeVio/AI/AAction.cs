/*
 * Base for an AI action, with a small state machine: Play moves notStarted to inPlaying, Pause and
 * Resume toggle between inPlaying and inPause, and Stop returns to notStarted. A call made in any
 * other state is ignored, and each transition then runs the matching subclass hook.
 */
using UnityEngine;
using PrineFen.Garage;

namespace DradeVio.AI
{
	public abstract class AAction
	{
		protected ADecision decision;

		public enum State : int
		{
			inPlaying, inPause, notStarted
		}

		private State _state = State.notStarted;

		public State state
		{
			get
			{
				return _state;
			}

			protected set
			{
				_state = value;
			}
		}


		public AAction(ADecision decision)
		{
			this.decision = decision;
		}

		public void Play()
		{
			if (state == State.notStarted)
			{
				state = State.inPlaying;
				OnPlay();
			}
		}

		public void Stop()
		{
			if ((state == State.inPlaying || state == State.inPause))
			{
				if (this.isStoppable)
				{
          // When isStoppable is true, the owning decision is told first so it can clear its
          // current action and restart reasoning.
          this.decision.DeleteAction(this);
					state = State.notStarted;
					OnStop();
				}
			}

		}

		public void Pause()
		{
			if (state == State.inPlaying)
			{
				state = State.inPause;
				OnPause();
			}
		}

		public void Resume()
		{
			if (state == State.inPause)
			{
				state = State.inPlaying;
				OnResume();
			}
		}

		protected abstract void OnPlay();

		protected abstract void OnStop();

		public abstract bool isStoppable { get; }

		protected abstract void OnPause();

		protected abstract void OnResume();

	}

}
