/*
 * Keeps the current month's incoming and outgoing cash movements and persists them as JSON under a
 * fixed path id. AddCashMovement routes an entry by its type, merges it with any entry of the same
 * idAction in that list, then saves. RemoveCashMovement and Clear also save, or delete in the case
 * of Clear. ResetMonthState seeds both lists with zero-amount entries plus one salary per active
 * driver, and DeserializeJSON calls it when loaded data has no movements at all. capital is not
 * stored here but read from the current user's team.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Persistance;
using PrineFen.TeamMembers;
using IxvoZo;

[System.Serializable]
public class FinanceState : PersistanceJSONInterface
{
    [SerializeField]
    protected List<CashMovementAction> outgoings = new List<CashMovementAction>();
    [SerializeField]
    protected List<CashMovementAction> incomings = new List<CashMovementAction>();

    [SerializeField]
    public float capital
    {
        get
        {
            if (UserState.Instance.CurrentUser.Team != null)
            {
                return UserState.Instance.CurrentUser.Team.SoftCurrency;
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Returns the live list, so edits by the caller change this state without a save. Any type
    /// other than outgoing or incoming gives null.
    /// </summary>
    public List<CashMovementAction> GetCashMovements(CashMovementType type)
    {
        switch (type)
        {
            case CashMovementType.outgoing:
                return this.outgoings;

            case CashMovementType.incoming:
                return this.incomings;
        }

        return null;
    }

    public void AddCashMovement(CashMovementAction cashMovement)
    {
        // A type other than the two handled ones is not stored, though Save still runs.
        switch (cashMovement.type)
        {
            case CashMovementType.outgoing:
                this._AddOutgoingCashMovement(cashMovement);
                break;
            case CashMovementType.incoming:
                this._AddIncomingCashMovement(cashMovement);
                break;
        }

        this.Save();
    }

    public void RemoveCashMovement(CashMovementAction cashMovement)
    {
        switch (cashMovement.type)
        {
            case CashMovementType.outgoing:
                this.outgoings.Remove(cashMovement);
                break;
            case CashMovementType.incoming:
                this.incomings.Remove(cashMovement);
                break;
        }

        this.Save();
    }

    private void _AddIncomingCashMovement(CashMovementAction cash)
    {

        // Merges by idAction. With an incoming entry of money 100 already present, adding another
        // with the same idAction and money 50 leaves one entry of 150 instead of a second row.
        int index = this.incomings.FindIndex(i => i.idAction == cash.idAction);
        if (index == -1)
        {
            this.incomings.Add(cash);
        }
        else
        {
            this.incomings[index].money += cash.money;
        }
    }

    private void _AddOutgoingCashMovement(CashMovementAction cash)
    {

        int index = this.outgoings.FindIndex(i => i.idAction == cash.idAction);
        if (index == -1)
        {
            this.outgoings.Add(cash);
        }
        else
        {
            this.outgoings[index].money += cash.money;
        }

    }

    public void ResetMonthState()
    {

        // Fresh lists drop the old month. Every AddCashMovement below also saves, so the reset
        // state is persisted step by step.
        this.outgoings = new List<CashMovementAction>();
        this.incomings = new List<CashMovementAction>();

        this.AddCashMovement(CashMovementAction.MarketIn(0));
        this.AddCashMovement(CashMovementAction.RewardsIn(0));
        this.AddCashMovement(CashMovementAction.SponsorIn(0));
        this.AddCashMovement(CashMovementAction.CapitalIncreaseIn(0));
        this.AddCashMovement(CashMovementAction.CarDevelopmentOut(0));

        if (UserState.Instance.CurrentUser.HasTeam())
        {
            // One salary entry per active driver, carrying that driver's current salary. Without a
            // team, a single zero salary is seeded instead.
            foreach (IDriver d in UserState.Instance.CurrentUser.Team.ActiveDrivers)
            {
                this.AddCashMovement(CashMovementAction.SalaryOut(d.CurrentSalary));
            }
        }
        else
        {
            this.AddCashMovement(CashMovementAction.SalaryOut(0));
        }

        this.AddCashMovement(CashMovementAction.MarketOut(0));
        this.AddCashMovement(CashMovementAction.OtherOut(0));
    }

    public string GetPathID()
    {
        return "FinanceState";
    }

    public void SetPathID(string id)
    {
        throw new Exception("method not implemented!");
    }

    public string GetJSONString()
    {
        return JsonUtility.ToJson(this, true);
    }

    public void DeserializeJSON(string jsonString)
    {
        JsonUtility.FromJsonOverwrite(jsonString, this);
        // Loaded data with no movements in either list is treated as fresh and reseeded, which
        // also saves it.
        if (this.outgoings.Count == 0 && this.incomings.Count == 0)
        {
            this.ResetMonthState();
        }
    }

    public void Clear(bool delete)
    {
        this.outgoings = new List<CashMovementAction>();
        this.incomings = new List<CashMovementAction>();

        // delete removes the persisted data; otherwise the emptied lists are saved.
        if (delete)
        {
            this.Delete();
        }
        else
        {
            this.Save();
        }
    }


}
