/*
 * Declares an empty singleton type that adds no state or behaviour of its own.
 */
using UnityEngine;
using TalleTix;
using IPMiniJSON;
using PrineFen.Teams;
using IxvoZo;

public class GlobalState : InstantiatedSingleton<GlobalState> 
{
	public GlobalState()
	{
	}
}
