/*
 * Shows an amount of money: assigning currency passes its unit to the UIPriceUnit, which sets the
 * icon, and writes the quantity text into qta.
 */
using UnityEngine;
using UnityEngine.UI;

using PrineFen.Shop;

public class UICurrency : MonoBehaviour {

    public UIPriceUnit unit;
    public Text qta;

    private Money _currency;
    public Money currency {
        get {
            return _currency;
        }
        set {
            _currency = value;

            unit.priceUnit = _currency.unit;
            qta.text = _currency.QtaString;
        }
    }

}
