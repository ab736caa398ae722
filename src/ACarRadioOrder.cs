/*
 * Base for radio orders that act on a car. It adds a serialized bonus fraction to the shared order
 * state, and it narrows the generic StartAction to a RadioOrderInputCar that wraps the car. The
 * constructor of RadioOrderOutputCar sets its four speed-related figures to zero.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using PrineFen.Garage;

public abstract class ACarRadioOrder : ARadioOrder
{
	protected float _bonus;

	public float Bonus
	{
		get { return _bonus; }
	}

	public abstract void StartAction(RadioOrderInputCar input);

	public override void StartAction(RadioOrderInput input)
	{
		// Any input that is not a RadioOrderInputCar makes this cast throw InvalidCastException
		// before the subclass runs.
		StartAction((RadioOrderInputCar)input);
	}

	public override void FromDictionary(Dictionary<string,object> data)
	{
		base.FromDictionary(data);
		if (data != null)
		{
			if(data.ContainsKey("_bonus")) {
				this._bonus = Convert.ToSingle(data["_bonus"]);
			}
		}
	}

	public override Dictionary<string,object> ToDictionary()
	{
		Dictionary<string,object> dict = base.ToDictionary();

		dict.Add("_bonus", _bonus);

		return dict;
	}
}





public class RadioOrderInputCar : RadioOrderInput
{
	public ManagerialCar car;

	public RadioOrderInputCar(ManagerialCar c)
	{
		this.car = c; 
	}
}

public class RadioOrderOutputCar : RadioOrderOutput
{
	public float maxSpeed;
	public float minSpeed;
	public float acc;
	public float visibility;

	public RadioOrderOutputCar()
	{
		maxSpeed = 0;
		minSpeed = 0;
		acc = 0;
		visibility = 0;
	}
}
