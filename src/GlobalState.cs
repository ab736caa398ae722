using UnityEngine;
using TalleTix;
using IPHttp;
using IPMiniJSON;
using PrineFen.Championship;
using PrineFen.ChampionshipEvents;
using PrineFen.Teams;
using IxvoZo;

/// <summary>
/// Singleton with no state, so Instance gives a shared object that holds no data.
/// </summary>
public class GlobalState : InstantiatedSingleton<GlobalState> 
{
	public GlobalState()
	{
	}
}
