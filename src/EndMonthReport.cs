/*
 * Fills the month-end finance overlay with the balance, one row per incoming or outgoing cash
 * movement, and the resulting profit or loss. The income and expense prefabs are hidden templates
 * that stay inside their row containers. Refresh clears every sibling except the template, clones
 * the template for each movement, and colours the total. EnterScreen subscribes to the
 * FinanceController's changeState so that changes redraw the report. LeaveScreen and OnDestroy
 * remove that subscription.
 */
using DradeVio.Finance;
using MellaNo;
using IxvoZo;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class EndMonthReport : OverlayScreen
{
    [SerializeField] private Text _balance;
    [SerializeField] private Text _profitText;
    [SerializeField] private RowEndMonthReport _prefabIncome;
    [SerializeField] private RowEndMonthReport _prefabExpense;
    [SerializeField] private Color _lossColorText;
    [SerializeField] private Color _lossColorBg;
    [SerializeField] private Color _profitColorText;
    [SerializeField] private Color _profitColorBg;
    [SerializeField] private Image _profitBg;

    private void Awake()
    {
        // The templates stay in the hierarchy but hidden. Each clone is switched on individually.
        _prefabIncome.gameObject.SetActive(false);
        _prefabExpense.gameObject.SetActive(false);
    }

    public void Refresh()
    {
        // The template is skipped, so only rows from earlier refreshes are removed and later
        // clones still have a source.
        foreach (Transform child in _prefabIncome.transform.parent)
        {
            if (child != _prefabIncome.transform)
            {
                Destroy(child.gameObject);
            }
        }

        foreach (Transform child in _prefabExpense.transform.parent)
        {
            if (child != _prefabExpense.transform)
            {
                Destroy(child.gameObject);
            }
        }

        _balance.text = Formatters.KiloFormat(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.SoftCurrency);
        float profit = 0f;

        foreach (var cm in InstantiatedSingleton<FinanceController>.Instance.cashMovementsIncoming)
        {
            var row = Instantiate(_prefabIncome);
            row.transform.SetParent(_prefabIncome.transform.parent);
            row.gameObject.SetActive(true);
            // SetParent keeps world position here, so the clone's scale is reset from the template
            // afterwards.
            row.GetComponent<RectTransform>().localScale = _prefabIncome.GetComponent<RectTransform>().localScale;
            row.cashMov = cm;
            // Profit is incoming minus outgoing. For example, incomes 500 and 200 with an expense
            // of 900 give -200.
            profit += cm.money;
        }

        foreach (var cm in InstantiatedSingleton<FinanceController>.Instance.cashMovementsOutgoing)
        {
            var row = Instantiate(_prefabExpense);
            row.transform.SetParent(_prefabExpense.transform.parent);
            row.gameObject.SetActive(true);
            row.GetComponent<RectTransform>().localScale = _prefabExpense.GetComponent<RectTransform>().localScale;
            row.cashMov = cm;
            profit -= cm.money;
        }

        // The cast truncates toward zero, so -1.7 is shown as -1.
        _profitText.text = Formatters.KiloFormat((int) profit);
        // Only a negative total uses the loss colours. Zero counts as profit.
        if (profit < 0)
        {
            _profitText.color = _lossColorText;
            _profitBg.color = _lossColorBg;
        }
        else
        {
            _profitText.color = _profitColorText;
            _profitBg.color = _profitColorBg;
        }
    }

    public override void EnterScreen()
    {
        InstantiatedSingleton<FinanceController>.Instance.changeState -= FinanceController_Instance_changeState;
        // Removing first stops repeated entries from stacking handlers and redrawing more than
        // once per change.
        InstantiatedSingleton<FinanceController>.Instance.changeState += FinanceController_Instance_changeState;

        screenType = OverlayScreens.EndMonthReport;
        Refresh();
    }

    private void FinanceController_Instance_changeState()
    {
        Refresh();
    }

    public override void LeaveScreen()
    {
        InstantiatedSingleton<FinanceController>.Instance.changeState -= FinanceController_Instance_changeState;
    }

    public void OnShopBtn()
    {
        Singleton<ScreenManager>.Instance.OpenOverlay(OverlayScreens.Shop);
    }

    public override void SetObjectData(object data)
    {
    }

    private void OnDestroy()
    {
        // The controller is only touched if one exists, so unsubscribing during teardown does not
        // depend on it still being alive.
        if (InstantiatedSingleton<FinanceController>.IsInstanced())
        {
            InstantiatedSingleton<FinanceController>.Instance.changeState -= FinanceController_Instance_changeState;
        }
    }
}
