/*
 * Draws one radio order: a flare colour picked by rarity, an icon from the sprite cache, and
 * quantity and DFP texts. SetRO stores the data and lock flag and redraws everything, while
 * Refresh rewrites only the two texts.
 */
using IxvoZo;
using UnityEngine;
using UnityEngine.UI;

public class RadioOrderG : MonoBehaviour
{
    ARadioOrder _ro;
    bool _locked = false;
    [SerializeField] Image _flare;
    [SerializeField] Image _border;
    [SerializeField] Image _icon;
    [SerializeField] Text _qnt;
    [SerializeField] Text _dfp;

    void Start()
    {
    }

    void populateRO()
    {
        // Rarities other than 1, 2 or 3 leave the flare with whatever colour it had before.
        switch (_ro.Rarity)
        {
            case 1: // Case for Class Bronze
                _flare.color = new Color32(209, 130, 15, 255);
                break;
            case 2: // Case for Class Silver
                _flare.color = new Color32(236, 236, 242, 255);
                break;
            case 3: // Case for Class Gold
                _flare.color = new Color32(255, 241, 24, 255);
                break;
        }
        _icon.sprite = IxvoZo.SpritesCache.Instance.GetItemWithKey(
            string.Format("Sprites/RadioOrders/{0}", _ro.IconPath));
        // A locked order shows a quantity of "0" whatever it really holds.
        _qnt.text = _locked ? "0" : _ro.Quantity.ToString();
        _dfp.text = _ro.DFP.ToString();
    }

    void Update()
    {
    }

    public ARadioOrder GetRO()
    {
        return _ro;
    }

    public void SetRO(ARadioOrder data, bool locked = false)
    {
        _ro = data as ARadioOrder;
        _locked = locked;

        populateRO();
    }

    public void Refresh()
    {
        // Refresh ignores _locked, so calling it on a locked order shows the real quantity.
        _qnt.text = _ro.Quantity.ToString();
        _dfp.text = _ro.DFP.ToString();
    }
}
