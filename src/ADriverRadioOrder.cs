/*
 * Driver counterpart of the car order base. It keeps a serialized bonus fraction and routes the
 * generic StartAction to an overload that takes a RadioOrderInputDriver wrapping the driver.
 * RadioOrderOutputDriver adds nothing to its base.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public abstract class ADriverRadioOrder : ARadioOrder
{
	protected float _bonus;

	public float Bonus
	{
		get { return _bonus; }
	}

	public abstract void StartAction(RadioOrderInputDriver input);

	public override void StartAction(RadioOrderInput input)
	{
		StartAction((RadioOrderInputDriver)input);
	}

	public override void FromDictionary(Dictionary<string,object> data)
	{
		base.FromDictionary(data);
		if (data != null)
		{
			// _bonus is optional: when the key is absent, the value already held is kept.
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





public class RadioOrderInputDriver : RadioOrderInput
{
	public PrineFen.TeamMembers.IDriver driver;

	public RadioOrderInputDriver(PrineFen.TeamMembers.IDriver d)
	{
		this.driver = d; 
	}
}

public class RadioOrderOutputDriver : RadioOrderOutput
{
}
