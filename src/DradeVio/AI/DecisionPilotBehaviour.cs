/*
 * Chooses PUSH or PRESERVE from race position and tyre wear. IsDecisionOK builds the action as a
 * side effect, and GetAction returns the last one built.
 */
using UnityEngine;
using PrineFen.Garage;
using IxvoZo;

namespace DradeVio.AI
{
	public class DecisionPilotBehaviour : ADecision
	{
		protected ChangePilotBehaviourAction action;

		public DecisionPilotBehaviour(AControllerAI controller, ManagerialCar car, ATimerSlot clock) : base(controller, car, clock)
		{
		}

		protected override AAction GetAction()
		{
			return action;
		}

		public override bool IsDecisionOK()
		{
			if (this.car == null)
				return false;

			// Example: position 3 with wear 20 gives PUSH, position 8 with wear 70 gives PRESERVE,
			// and position 3 with wear 50 gives neither.
			if (this.car.Position <= 5 && this.car.SettedTyres.worn <= 30)
			{
				action = new ChangePilotBehaviourAction(this, DriverBehaviorType.PUSH);
				return true;
			}
			else if (this.car.Position >= 5 && this.car.SettedTyres.worn >= 60)
			{
				action = new ChangePilotBehaviourAction(this, DriverBehaviorType.PRESERVE);
				return true;
			}

			return false;
		}
	}

}
