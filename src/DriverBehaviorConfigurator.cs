/*
 * Singleton lookup from a driver behaviour type to its bonuses. InitData must run before
 * GetBehaviorData, because the table is created there; each call to InitData replaces the previous
 * table.
 */
using System.Collections.Generic;
using UnityEngine;
using IxvoZo;
using IPMiniJSON;

public class DriverBehaviorConfigurator : InstantiatedSingleton<DriverBehaviorConfigurator>
{
	Dictionary<DriverBehaviorType, DriverBehaviorData> _items;

	public DriverBehaviorConfigurator()
	{
	}

	public void InitData(string serializedData)
	{
		var dictObj = (Dictionary<string, object>) Json.Deserialize(serializedData);
		List<object> data = (List<object>)dictObj["data"];

		_items = new Dictionary<DriverBehaviorType, DriverBehaviorData>();

		for (int i = 0; i < data.Count; i++) {
			Dictionary<string, object> singleObj = (Dictionary<string, object>)data[i];
			var singleData = new DriverBehaviorData(singleObj);
			// A repeated behaviour type makes Add throw ArgumentException.
			_items.Add(singleData.BehaviorType, singleData);
		}
	}


	public DriverBehaviorData GetBehaviorData(DriverBehaviorType t)
	{
		if(_items.ContainsKey(t)) {
			return _items[t];
		} else {
			// An unknown type gets a fresh neutral entry with zero bonuses, and that entry is not
			// stored in the table.
			return new DriverBehaviorData();
		}
	}
		
}
