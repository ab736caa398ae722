/*
 * Default controller that, during Awake, registers a weather tyre decision and a driver behaviour
 * decision, each with its own clock, and starts both loops immediately.
 */
using IxvoZo;
using PrineFen.Garage;
using UnityEngine;

namespace DradeVio.AI
{
	public class GenericControllerAI : AControllerAI
	{

		public GenericControllerAI():base()
		{

		}

		protected override void OnInit()
		{
			var d1 = new DecisionOnWheather(this, this.car, new ClockTimerSlot(1));
			var d2 = new DecisionPilotBehaviour(this, this.car, new ClockTimerSlot(1));

			this.RegisterDecision<DecisionOnWheather>(d1);
			this.RegisterDecision<DecisionPilotBehaviour>(d2);
		}

		public override bool AskToRetrateDecision(ADecision decision)
		{
			return decision.IsDecisionRetractable();
		}

		public override bool AskToExecuteDecision(ADecision decision)
		{
			return decision.IsDecisionOK();
		}

	}

}
