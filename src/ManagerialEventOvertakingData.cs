/*
 * Overtaking event data naming both cars, with its type and message preset.
 */
using UnityEngine;
using System;

public class ManagerialEventOvertakingData : ManagerialEventData
{
	public ManagerialCar overtaker;
	public ManagerialCar overtaked;
	
	public ManagerialEventOvertakingData()
	{
		Type = ManagerialEventType.OVERTACKING;
		Message = "Event.Overtaking";
	}
}
