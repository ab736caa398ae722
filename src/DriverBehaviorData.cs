/*
 * Holds the car and tyre bonus pair for one driver behaviour type. It is built either as a neutral
 * zero default or from a dictionary. The type is written as its enum name, so the output of
 * ToDictionary parses back through FromDictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class DriverBehaviorData : JsonSerializableModel
{

	private DriverBehaviorType _type;
	private float _carBonus;
	private float _tyresBonus;

	public DriverBehaviorData()
	{
		this._type = DriverBehaviorType.NEUTRAL;
		this._carBonus = 0;
		this._tyresBonus = 0;
	}

	public DriverBehaviorData(Dictionary<string,object> data)
	{
		this.FromDictionary(data);
	}


	public DriverBehaviorType BehaviorType
	{
		get { return this._type; }
	}

	public float CarBonus
	{
		get { return this._carBonus; }
	}

	public float TyresBonus
	{
		get { return this._tyresBonus; }
	}


	// ### IJSON implementation ###

	override
	public Dictionary<string,object> ToDictionary()
	{
		Dictionary<string,object> dict = new Dictionary<string, object>();

		dict.Add("_type", this._type.ToString());
		dict.Add("_carBonus", this._carBonus);
		dict.Add("_tyresBonus", this._tyresBonus);

		return dict;
	}

	override
	public void FromDictionary(Dictionary<string,object> data)
	{
		// All three keys are required. The type name must match an enum member exactly, including
		// case, or Enum.Parse throws ArgumentException. Null data also throws.
		this._type = (DriverBehaviorType)System.Enum.Parse(typeof(DriverBehaviorType), Convert.ToString(data["_type"]));
		this._carBonus = Convert.ToSingle(data["_carBonus"]);
		this._tyresBonus = Convert.ToSingle(data["_tyresBonus"]);
	}

}
