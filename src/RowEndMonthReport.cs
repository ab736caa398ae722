/*
 * Fills one report row with a cash movement's description and its kilo-formatted amount in
 * `Start`, so `cashMov` must be set before then.
 */
using UnityEngine;
using UnityEngine.UI;

public class RowEndMonthReport : MonoBehaviour
{
    public Text label;
    public Text value;

    [HideInInspector]
    public CashMovementAction cashMov;

    private void Start()
    {
        label.text = cashMov.description;
        value.text = IxvoZo.Formatters.KiloFormat(cashMov.money);
    }    
}
