/*
 * Month-end cash entries as turn actions. Each static factory builds one with a fixed id, a
 * direction, a finance key for the description, and the amount. The constructor marks them
 * repeatable, so once registered with TurnController, CheckActions queues one at every month end
 * and keeps it in the table afterwards. Play reads neither type nor money and only marks the
 * action ended.
 */
using System;
using DradeVio.Finance;
using DradeVio.TeamMembersMarket;
using PrineFen;
using PrineFen.Notifications;
using MellaNo;
using IxvoZo;
using UnityEngine;

[Serializable]
public class CashMovementAction : TurnEventAction 
{

	public CashMovementType type;
	public int money;


	/// <summary>
	/// Sets idAction directly rather than through GetInstance. The factories below therefore only
	/// construct the action, and registering it with TurnController is left to whoever calls them.
	/// </summary>
	public CashMovementAction(string idAction, CashMovementType type, int money, string description = null) : base()
	{
		this.idAction = idAction;
		this.type = type;
		this.money = money;
		this.description = Translate.l(description);
        // Repeatable actions stay in TurnController's table after firing. CheckActions skips
        // re-enqueueing one only while that same instance is still queued.
        _isRepetable = true;
	}


	#region implemented abstract members of TurnEventAction
    
	public override bool Condition (Turn newTurn, int currTurn)
	{
        return (ChampionshipController.Instance.numTurnsToEndMonth == 0);
	}


	public override void Play ()
	{
        base.EndAction();
	}


	#endregion


	#region Functions

	/// <summary>
	/// The id is the lookup key in TurnController, so two movements built by the same factory share
	/// an id, and AddTurnAction keeps only the first.
	/// </summary>
	public static CashMovementAction CarDevelopmentOut(int money)
	{
		return new CashMovementAction("carOut", CashMovementType.outgoing, money, "Finance.CarDevelopment");
	}

	public static CashMovementAction MarketOut(int money)
	{
		return new CashMovementAction("marketOut", CashMovementType.outgoing, money, "Finance.Market");
	}

	public static CashMovementAction OtherOut(int money)
	{
		return new CashMovementAction("otherOut", CashMovementType.outgoing, money, "Finance.Other");
	}

	public static CashMovementAction SalaryOut(int money)
	{
		return new CashMovementAction("salaryOut", CashMovementType.outgoing, money, "Finance.Salary");
	}

	public static CashMovementAction RewardsIn(int money)
	{
		return new CashMovementAction("rewardsIn", CashMovementType.incoming, money, "Finance.Rewards");
	}

    public static CashMovementAction MarketIn(int money)
    {
        return new CashMovementAction("marketin", CashMovementType.incoming, money, "Finance.Market");
    }


    public static CashMovementAction OtherIn(int money)
	{
		return new CashMovementAction("otherIn", CashMovementType.incoming, money, "Finance.Other");
	}

	public static CashMovementAction CapitalIncreaseIn(int money)
	{
		return new CashMovementAction("capitalIncreaseIn", CashMovementType.incoming, money, "Finance.Capital");
	}

	public static CashMovementAction SponsorIn(int money)
	{
        return new CashMovementAction("sponsorIn", CashMovementType.incoming, money, "Finance.Sponsor");
	}


	#endregion
}
