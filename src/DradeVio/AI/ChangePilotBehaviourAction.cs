/*
 * One-shot action that swaps the car's driver behaviour to match the chosen type and then stops
 * itself at once.
 */
using UnityEngine;
using DradeVio.AI;

namespace DradeVio.AI
{
	public class ChangePilotBehaviourAction : AAction
	{
		protected DriverBehaviorType behaviour;

		public ChangePilotBehaviourAction(ADecision decision, DriverBehaviorType behaviour) : base(decision)
		{
			this.behaviour = behaviour;
		}

		protected override void OnPlay()
		{
			DriverBehavior d = null;
			switch (behaviour)
			{
				case DriverBehaviorType.NEUTRAL:
					d = new NeutralDriverBehavior();
					break;
				case DriverBehaviorType.PRESERVE:
					d = new PreserveDriverBehavior();
					break;
				case DriverBehaviorType.PUSH:
					d = new PushDriverBehavior();
					break;
			}
			decision.car.DriverBehavior = d;
			// Play has already set the state to inPlaying, so this Stop passes its state check and
			// hands control back to the decision through DeleteAction.
			Stop();
		}

		public override bool isStoppable
		{
			get
			{
				return true;
			}
		}

		protected override void OnStop()
		{
		}

		protected override void OnPause()
		{
		}

		protected override void OnResume()
		{
		}
	}

}
