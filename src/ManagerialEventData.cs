/*
 * Carries an event type and a message. The parameterless constructor gives NONE with a null
 * message, and subclasses set both values themselves.
 */
using System;
using UnityEngine;

public class ManagerialEventData 
{
	ManagerialEventType _type;
	public ManagerialEventType Type 
	{
		get{ return _type; }
		set { _type = value; }
	}
	
	string _message;
	public string Message
	{
		get { return _message; }
		set { _message = value; }
	}
	
	public ManagerialEventData()
	{
		Type = ManagerialEventType.NONE;
		Message = null;
	}
	
	public ManagerialEventData(ManagerialEventType t, string message)
	{
		Type = t;
		Message = message;
	}
}
