/*
 * Creates radio orders and fills them from a dictionary. With null data, FromDictionary changes
 * nothing, so the constructor defaults remain.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class RadioOrderFactory {
	public RadioOrderFactory(){}

	public static T make<T>(Dictionary<string,object> data = null) where T : ARadioOrder, new() {
		T p = new T();
		p.FromDictionary(data);
		return p;
	}   
	public static ARadioOrder make(string type, Dictionary<string,object> data = null) {
		// A name that cannot be resolved gives null here, and CreateInstance then throws.
		Type tType = Type.GetType(type);
		ARadioOrder p = (ARadioOrder)Activator.CreateInstance(tType);
		p.FromDictionary(data);
		return p;
	}
}
