/*
 * Builds eight sample cash movements with random amounts and adds them to the FinanceController:
 * four outgoing entries (car, driver salary, engineer salary, other) and four reward entries
 * (sponsor, merchandise, rewards, other).
 */
using UnityEngine;
using System.Collections.Generic;
using PrineFen;
using IxvoZo;
using DradeVio.Finance;

public class FinanceToolbox
{

    /// <summary>
    /// Each call adds a fresh set of eight movements and removes none added earlier, so repeated
    /// calls accumulate.
    /// </summary>
    public static void CreateTestData()
    {

        // outcoming
        foreach (CashMovementAction action in GetOutgoingList())
        {
            FinanceController.Instance.AddCashMovement(action);
        }

        // incoming

        foreach (CashMovementAction action in GetRewardsList())
        {
            FinanceController.Instance.AddCashMovement(action);
        }
    }
    
    public static List<CashMovementAction> GetOutgoingList()
    {
        List<CashMovementAction> list = new List<CashMovementAction>();
        
        // Unity's integer Random.Range excludes the upper bound, so every amount here falls
        // between 100 and 999.
        CashMovementAction action = new CashMovementAction("car", CashMovementType.outgoing,
            UnityEngine.Random.Range(100, 1000), "Finance.CarDevelopment");
        list.Add(action);

        // The ids here are salaryDriver and salaryEngineers. FinanceController.EvalMonthBalance
        // looks up salaryOut, so it finds neither of them.
        action = new CashMovementAction("salaryDriver", CashMovementType.outgoing,
            UnityEngine.Random.Range(100, 1000), "Finance.SalaryDriver");
        list.Add(action);

        action = new CashMovementAction("salaryEngineers", CashMovementType.outgoing,
            UnityEngine.Random.Range(100, 1000), "Finance.SalaryEngineers");
        list.Add(action);

        action = new CashMovementAction("other", CashMovementType.outgoing,
            UnityEngine.Random.Range(100, 1000), "Finance.Other");
        list.Add(action);

        return list;
    }

    public static List<CashMovementAction> GetRewardsList()
    {
        List<CashMovementAction> list = new List<CashMovementAction>();

        // Rewards use CashMovementType.reward rather than incoming.
        CashMovementAction action = new CashMovementAction("sponsor", CashMovementType.reward,
            UnityEngine.Random.Range(100, 1000), "Finance.Sponsor");
        list.Add(action);

        action = new CashMovementAction("merchandise", CashMovementType.reward,
            UnityEngine.Random.Range(100, 1000), "Finance.Merchandise");
        list.Add(action);

        action = new CashMovementAction("rewards", CashMovementType.reward,
            UnityEngine.Random.Range(100, 1000), "Finance.Rewards");
        list.Add(action);

        action = new CashMovementAction("other", CashMovementType.reward,
            UnityEngine.Random.Range(100, 1000), "Finance.Other");
        action.type = CashMovementType.reward;
        list.Add(action);

        return list;
    }
}
