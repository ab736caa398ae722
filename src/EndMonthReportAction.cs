/*
 * Two month-bound actions over FinanceController. One shows the end-of-month report and settles
 * the balance when the overlay closes. The other silently opens a new report; both save finance
 * state right after changing it.
 */
using System;
using DradeVio.Finance;
using PrineFen;
using MellaNo;
using IxvoZo;
using UnityEngine;


[Serializable]
public class EndMonthReportAction : TurnEventAction
{
	public EndMonthReportAction() : base()
	{
	}


	#region implemented abstract members of TurnEventAction

	public override bool Condition (Turn newTurn, int currTurn)
	{
		return (ChampionshipController.Instance.numTurnsToEndMonth == 0);
	}


	public override void Play ()
	{
		// EndAction is the overlay's close callback, so the balance is evaluated and saved only
		// once the player dismisses the report.
		ScreenManager.Instance.OpenOverlay(OverlayScreens.EndMonthReport, null, null, EndAction);
	}
   

	protected override void EndAction ()
	{
		FinanceController.Instance.EvalMonthBalance ();
		FinanceController.Instance.Save ();

		base.EndAction ();
	}


	#endregion
}

[Serializable]
public class EndMonthReportResetAction : TurnEventAction
{
    public EndMonthReportResetAction() : base()
    {
        // Silent, so CheckActions doesn't count it when reporting whether any queued action needs
        // the player.
        _isSilent = true;
    }


    #region implemented abstract members of TurnEventAction

    public override bool Condition (Turn newTurn, int currTurn)
    {
        // With turnsForMonth 4, this holds when numTurnsToEndMonth is 3.
        return (ChampionshipController.Instance.numTurnsToEndMonth == ChampionshipController.Instance.turnsForMonth-1);
    }


    public override void Play ()
    {
        FinanceController.Instance.StartNewMonthReport ();
        FinanceController.Instance.Save ();

        EndAction();
    }
   

    protected override void EndAction ()
    {
        base.EndAction ();
    }


    #endregion
}
