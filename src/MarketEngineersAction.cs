/*
 * Opens the engineers market on turn 2 for a team that has no engineer but at least one
 * championship.
 */
using System;
using DradeVio.TeamMembersMarket;
using PrineFen;
using PrineFen.TeamMembersMarket;
using MellaNo;
using IxvoZo;
using UnityEngine;


[Serializable]
public class MarketEngineersAction : TurnEventAction
{
	public MarketEngineersAction() : base()
	{
	}


	#region implemented abstract members of TurnEventAction

	public override bool Condition (Turn newTurn, int currTurn)
	{
        // Condition has side effects. When it holds, it generates a fresh engineers market, makes
        // it both the selected and the stored market, and saves MarketState, all before
        // CheckActions queues the action. Being non-repeatable, it fires once.
        if (currTurn == 2 && UserState.Instance.CurrentUser.Team != null && UserState.Instance.CurrentUser.Team.Engineer == null && UserState.Instance.CurrentUser.Team.NumChampionships > 0)
        {
            EngineersMarket t = TeamMembersMarketToolbox.Instance.GenerateEngineersMarket (2, 1);
            EngineersMarketController.Instance.SelectedMarket = t;
            MarketState.Instance.EngineersMarket = t;
            Persistance.SerializeExtension.Save (MarketState.Instance);
            return true;
        }
        
        return false;
	}


	public override void Play ()
	{
        // The screen change is skipped when no ScreenManager exists, but the action still ends.
        if (ScreenManager.IsInstanced ())
            ScreenManager.Instance.ChangeScreen (GameScreens.MarketEngineers, false, null, true);
		base.EndAction ();
	}


	#endregion
}
