/*
 * Pit-stop AI: DecisionOnWheather asks for a stop when the fitted tyres are not good for the
 * current weather. Its action runs a ChangeTyresOperation that sets the next tyres and sends the
 * car to the box. The action then polls every frame from a coroutine on the controller until the
 * car reaches the box or is no longer heading there, and then stops, which restarts the decision
 * loop.
 */
using IxvoZo;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrineFen.Garage;

namespace DradeVio.AI
{
	public abstract class APitStopOperation
	{
		public abstract void PlayOperation(ManagerialCar car);
	}

	public class ChangeTyresOperation : APitStopOperation
	{
		public readonly CompoundType newTyresCompound;

		public ChangeTyresOperation(CompoundType newTyresCompound)
		{
			this.newTyresCompound = newTyresCompound;
		}

		public override void PlayOperation(ManagerialCar car)
		{
			car.NextTyres = TyresFactory.Make(newTyresCompound, car.TeamRef);
			car.isGoingBox = true;
		}

	}

	public class GoPitStopAction : AAction
	{

		private APitStopOperation operation;

		public GoPitStopAction(ADecision decision, APitStopOperation operation) : base(decision)
		{
			this.operation = operation;
		}

		public override bool isStoppable
		{
			get
			{
				return true;
			}
		}

		protected override void OnPlay()
		{
			operation.PlayOperation(decision.car);
			decision.controller.StartCoroutine(Update());
		}

		protected override void OnStop()
		{
			// Stop has already restarted reasoning through DeleteAction.
		}

		private IEnumerator Update()
		{
			// Ends either when the car is on the box or when isGoingBox has been cleared
			// elsewhere.
			while (!decision.car._isOnBox && decision.car.isGoingBox)
			{
				yield return new WaitForEndOfFrame();
			}
			this.Stop();

		}

		protected override void OnPause()
		{
		}

		protected override void OnResume()
		{
		}

	}

	public class DecisionOnWheather : ADecision
	{
		private CompoundType newTyresCompound;

		public DecisionOnWheather(AControllerAI controller, ManagerialCar car, ATimerSlot clock) : base(controller, car, clock)
		{
		}

		protected override AAction GetAction()
		{
			// TakeDecision calls IsDecisionOK just before this, so the compound used is the one it
			// has just computed.
			return new GoPitStopAction(this, new ChangeTyresOperation(newTyresCompound));
		}

		public override bool IsDecisionOK()
		{
			if (this.car == null || !EventSystem.MeteoEventSystem.IsInstanced())
				return false;

			newTyresCompound = EventSystem.MeteoEventSystem.Instance.GetBestTyreForCondition(this.car.TeamRef).compound;

			if(!EventSystem.MeteoEventSystem.Instance.IsTyresGoodForCondition(this.car.SettedTyres.compound) 
			 && this.car.SettedTyres.compound != newTyresCompound)
			{
				return true;
			}
			return false;
		}


	}


}
