/*
 * Dispatches managerial events within the scene. RegisterForEvent adds a handler to the private
 * event for its type, and only OVERTACKING has one. FireEvent calls that handler, then OnEvent for
 * every event, NONE included. OnDestroy drops all subscribers.
 */
using UnityEngine;
using System;
using IxvoZo;

public class ManagerialEventManager : SceneSingleton<ManagerialEventManager>
{
	public event Action<ManagerialEventData> OnEvent;
	
	event Action<ManagerialEventData> _OnOvertaking;
	
	protected override void Awake () {}
	
	public void RegisterForEvent(ManagerialEventType type, Action<ManagerialEventData> action)
	{
		switch(type)
		{
		case ManagerialEventType.OVERTACKING: _OnOvertaking += action; break;
		case ManagerialEventType.NONE:break;
		}
	}
	
	public void FireEvent(ManagerialEventData e)
	{
		switch(e.Type)
		{
		case ManagerialEventType.OVERTACKING: if(_OnOvertaking != null) _OnOvertaking(e);break;
		case ManagerialEventType.NONE: break;
		}
		
		if(OnEvent != null) OnEvent(e);
	}
	
	protected override void OnDestroy()
	{
		OnEvent = null;
		
		_OnOvertaking = null;
	}
}
