/*
 * Tracks the team's cash movements and runs the monthly salary settlement through a persisted
 * FinanceState. On the first Awake it loads the state, writes defaults when nothing loads, and
 * marks four turn event actions as repeatable. Clear resets the state, repeats that same setup and
 * then opens a new month. Other code adds and removes movements through the controller, which
 * forwards them to the state and reads them back by direction. EvalMonthBalance takes the outgoing
 * movement with id salaryOut, raises the user's no-pay counter when the team cannot cover it,
 * queues a warning chosen by that counter, and deducts the salary either way.
 */
using System.Collections.Generic;
using UnityEngine;
using IxvoZo;
using PrineFen.Garage;
using Persistance;

namespace DradeVio.Finance
{
    public class FinanceController : InstantiatedSingleton<FinanceController>
    {
        public delegate void ChangeState();
        public event ChangeState changeState;
        [SerializeField]
        protected FinanceState state = new FinanceState();

        public float capital { get { return this.state.capital; } } 
        /// <summary>
        /// Each access to these two properties queries the state again.
        /// </summary>
        public List<CashMovementAction> cashMovementsIncoming { get { return this.state.GetCashMovements(CashMovementType.incoming); } }
        public List<CashMovementAction> cashMovementsOutgoing { get { return this.state.GetCashMovements(CashMovementType.outgoing); } }

        protected override void Awake()
        {
            
            // Setup runs only when no instance is registered yet, so a second controller object
            // neither reloads the state nor repeats the turn action setup.
            if (!InstantiatedSingleton<FinanceController>.IsInstanced())
            {
                // Pasamos los datos del json a las states.
                if (!this.state.Load())
                {
                    // When loading fails, the current in-memory defaults are written so that a
                    // file exists for the next Load.
                    this.state.Save();
                }

                var endMonthEvtAction = TurnEventAction.GetInstance<EndMonthReportAction>("EndMonthReport");
                endMonthEvtAction.isRepetable = true;

                var endMonthEvtActionReset = TurnEventAction.GetInstance<EndMonthReportResetAction>("EndMonthReportResetAction");
                endMonthEvtActionReset.isRepetable = true;
                TurnEventAction.GetInstance<NoSoftCurrencyAvailableAction>("NoSoftCurrencyAvailable").isRepetable = true;
                TurnEventAction.GetInstance<LowSoftCurrencyAction>("LowSoftCurrency", 0, 5000).isRepetable = true;


            }
        }

        public void Load()
        {
            this.state.Load();
        }

        public void Save()
        {
            this.state.Save();
        }

        public void Delete()
        {
            this.state.Delete();
        }

        public void AddCashMovement(CashMovementAction action)
        {
            this.state.AddCashMovement(action);
        }

        public void RemoveCashMovement(CashMovementAction action)
        {
            this.state.RemoveCashMovement(action);
        }

        /// <summary>
        /// Linear search that returns the first movement with a matching id in the given direction.
        /// It returns null when nothing matches or when the type is neither outgoing nor incoming,
        /// such as reward.
        /// </summary>
        public CashMovementAction GetCashMovementsWithId(string actionId, CashMovementType type)
        {
            switch (type)
            {
                case CashMovementType.outgoing:
                    foreach (CashMovementAction action in cashMovementsOutgoing)
                    {
                        if (action.idAction == actionId)
                        {
                            return action;
                        }
                    }
                    break;
                case CashMovementType.incoming:
                    foreach (CashMovementAction action in cashMovementsIncoming)
                    {
                        if (action.idAction == actionId)
                        {
                            return action;
                        }
                    }
                    break;
            }
            return null;

        }

        /// <summary>
        /// Repeats the Awake turn action setup after the state is cleared, then starts a new month
        /// through StartNewMonthReport.
        /// </summary>
        public void Clear(bool delete = false)
        {
            this.state.Clear(delete);
            TurnEventAction endMonthEvtAction = TurnEventAction.GetInstance<EndMonthReportAction>("EndMonthReport");
            endMonthEvtAction.isRepetable = true;

            TurnEventAction endMonthEvtActionReset = TurnEventAction.GetInstance<EndMonthReportResetAction>("EndMonthReportResetAction");
            endMonthEvtActionReset.isRepetable = true;
            TurnEventAction.GetInstance<NoSoftCurrencyAvailableAction>("NoSoftCurrencyAvailable").isRepetable = true;
            TurnEventAction.GetInstance<LowSoftCurrencyAction>("LowSoftCurrency", 0, 5000).isRepetable = true;
            StartNewMonthReport();
        }

        public void StartNewMonthReport()
        {
            this.state.ResetMonthState();
        }

        public void EvalMonthBalance() 
        {
            CashMovementAction salaries = GetCashMovementsWithId("salaryOut", CashMovementType.outgoing);
            if (salaries != null) 
            {

                // Balance the team would have after paying. For example, 800 soft currency and
                // salaries of 1000 give -200, which counts as a missed payment.
                int newBalance = InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.SoftCurrency - salaries.money;
                if (newBalance < 0)
                {
                    InstantiatedSingleton<UserState>.Instance.IncreaseNoPayCounter();
                }

                // The warning follows the counter after this month's increment: 1 gives WARN1, 2
                // gives WARN2, and 3, 6, 9 and so on give BAD, while 4, 5, 7 and 8 queue nothing.
                // Every branch also needs a negative balance, so a paid month never warns, and
                // this method never lowers the counter.
                if (InstantiatedSingleton<UserState>.Instance.NoPayCounter == 1 && newBalance < 0)
                {
                    TurnEventAction.GetInstanceDirectQueue<NoPayedDriverAction>("NoPayedDriverAction",
                        data: NoPayedDriverAction.NoPayDriverActionType.WARN1);
                }
                else if (InstantiatedSingleton<UserState>.Instance.NoPayCounter == 2 && newBalance < 0)
                {
                    TurnEventAction.GetInstanceDirectQueue<NoPayedDriverAction>("NoPayedDriverAction",
                        data: NoPayedDriverAction.NoPayDriverActionType.WARN2);
                }
                else if (InstantiatedSingleton<UserState>.Instance.NoPayCounter > 0
                        && (InstantiatedSingleton<UserState>.Instance.NoPayCounter % 3) == 0 && newBalance < 0)
                {
                    TurnEventAction.GetInstanceDirectQueue<NoPayedDriverAction>("NoPayedDriverAction",
                        data: NoPayedDriverAction.NoPayDriverActionType.BAD);
                }

                

                // The salary is deducted even when this takes the currency below zero, and the
                // user state is saved straight after.
                InstantiatedSingleton<UserState>.Instance.AddSoftCurrency(-1 * salaries.money);
                InstantiatedSingleton<UserState>.Instance.SaveAll();
            }
        }
    }
}
