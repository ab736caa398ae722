/*
 * Shows a radio order item: the setter writes its quantity and tints the icon with the color of
 * the first radioColors entry whose rarity string matches; with no match, the icon keeps its
 * previous color.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using PrineFen.Shop;

[System.Serializable]
public class RadioColorIcon {
    public string rarity;
    public Color color;
}

public class UIRadioItem : MonoBehaviour {

    public Image icon;
    public Text qta;

    private RadioOrderItem _radioItem;
    public RadioOrderItem radioItem {
        get {
            return _radioItem;
        }
        set {
            _radioItem = value;
            qta.text = string.Empty+_radioItem.qta;

            foreach(RadioColorIcon colordata in radioColors) {
                if(colordata.rarity == radioItem.rarity) {
                    icon.color = colordata.color;
                    break;
                }
            }
        }
    }

    public List<RadioColorIcon> radioColors = new List<RadioColorIcon>();
}
