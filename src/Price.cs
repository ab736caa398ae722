using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds an editable price between `minValue` and `maxValue` and a chosen month count. The price is
/// shown in kilo format after each change.
/// </summary>
public class Price : MonoBehaviour {

    public int minValue;
    public int maxValue;
    private int _price;
    private int _months;
    private Text textPrice;
    private MonthsButton currMonthBtn;

    [HideInInspector]
    public int SettedPrice
    {
        get
        {
            return this._price;
        }
    }
    public int SettedMonths
    {
        get { return this._months; }
    }

    public void Awake()
    {
        this.textPrice = GetComponentInChildren<Text>();
        // Shows 0 until `SetStartPrice` or a step changes `_price`.
        this.textPrice.text = IxvoZo.Formatters.KiloFormat(this.SettedPrice);
    }

    public void OnChangeMonth(MonthsButton monthsBtn)
    {
        _months = monthsBtn.months;
        // Deselects the previous button, so only one month button stays selected.
        if (currMonthBtn != null) currMonthBtn.DeSelect();
        currMonthBtn = monthsBtn;
        currMonthBtn.Select();
    }


    public void OnChangeValue(Operation operation)
    {
        // Clamped to the range. With a maximum of 5000, 4900 + 200 gives 5000.
        this._price = Mathf.Clamp(this._price + operation.increment, this.minValue, this.maxValue);

        this.textPrice.text = IxvoZo.Formatters.KiloFormat(this.SettedPrice);
    }

    public void SetStartPrice(int min, int start)
    {
        minValue = min;
        // The maximum is always ten times the minimum. For example, minimum 500 and start 200 give
        // a price of 500 and a maximum of 5000.
        maxValue = minValue * 10;
        if (start < minValue) start = minValue;
        this._price = start;
        this.textPrice.text = IxvoZo.Formatters.KiloFormat(this.SettedPrice);
    }
}
