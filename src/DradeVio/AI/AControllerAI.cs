/*
 * Per-car MonoBehaviour that owns a set of decisions keyed by type. Awake fetches the car
 * component before calling OnInit, so subclasses can pass the car into the decisions they
 * register. Decisions consult AskToExecuteDecision and AskToRetrateDecision, which subclasses may
 * override to veto them.
 */
using IxvoZo;
using PrineFen.Garage;
using System;
using System.Collections.Generic;
using UnityEngine;
using TalleTix;

namespace DradeVio.AI
{
	public abstract class AControllerAI : MonoBehaviour
	{
		protected ManagerialCar car;

		protected Dictionary<Type, ADecision> decisions = new Dictionary<Type, ADecision>();

		void Awake()
		{
			car = GetComponent<ManagerialCar>();
			OnInit();
		}

		protected abstract void OnInit();

		public T GetDecision<T>() where T : ADecision
		{
			if (!decisions.ContainsKey(typeof(T)))
			{
				throw new CarException(typeof(T) + " not defined in controller: " + this);
			}
			return (T)decisions[typeof(T)];
		}

		public void RegisterDecision<T>(T reasoning, bool startImmediatly = true) where T : ADecision
		{
			// The key is the runtime type while lookups use typeof(T), so a decision registered
			// through a base type parameter is found only under its concrete type.
			if (decisions.ContainsKey(reasoning.GetType()))
			{
				decisions.Remove(reasoning.GetType());
			}
			decisions.Add(
				reasoning.GetType(),
				reasoning
			);
			if (startImmediatly)
				reasoning.StartReasoning();
		}

		public void UnregisterDecision<T>() where T : ADecision
		{
			if (!decisions.ContainsKey(typeof(T)))
			{
				throw new CarException(typeof(T) + " not defined in controller: " + this);
			}
			ADecision d = decisions[typeof(T)];
			decisions.Remove(typeof(T));
			d.StopReasoning();
		}

		public virtual bool AskToRetrateDecision(ADecision reasoning)
		{
			return reasoning.IsDecisionRetractable();
		}

		public virtual bool AskToExecuteDecision(ADecision reasoning)
		{
			return reasoning.IsDecisionOK();
		}

	}

}
