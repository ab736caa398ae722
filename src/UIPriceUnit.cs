/*
 * Styles a price by unit. Setting priceUnit takes the icon from the app configuration for hard or
 * soft currency, or hides the icon and writes the local currency string for real currency. It also
 * swaps the optional button sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using PrineFen.Shop;

[RequireComponent(typeof(Image))]
public class UIPriceUnit : MonoBehaviour {

    public Image icon;

    private Text _currencyText;
    private PriceUnit _priceUnit = PriceUnit.hardCurrency;

    [SerializeField]
    private Text _textColorToChange = null;
    [SerializeField]
    private Text _textSymbolToChange = null;
    [SerializeField]
    private Sprite SpriteHc = null;
    [SerializeField]
    private Image ButtonToChange = null;
    [SerializeField]
    private Sprite SpriteSc = null;

    void Awake() {
        _currencyText = GetComponentInChildren<Text>();
    }

    public PriceUnit priceUnit {
        get {
            return _priceUnit;
        }
        set {

            // The setter can run before Awake, for example while the object is inactive, so the
            // child Text is fetched here if it is still missing.
            if(_currencyText == null) {
                _currencyText = GetComponentInChildren<Text>();
            }

            _priceUnit = value;
            // Values outside these three cases change nothing but the stored unit.
            switch (_priceUnit) {
                // Only hard currency resets the button tint to white and the optional texts to
                // black; the other units keep whatever colors were set before.
                case PriceUnit.hardCurrency:
                    icon.sprite = AppConfiguration.instance.HCIcon;
					icon.enabled = true;
                    if (ButtonToChange != null) {
                        ButtonToChange.sprite = SpriteHc;
                        ButtonToChange.color = Color.white;
                    }
                    if (_textColorToChange != null) {
                        _textColorToChange.color = Color.black;
                    }
                    if (_textSymbolToChange != null) {
                        _textSymbolToChange.color = Color.black;
                    }
                    // Every case ends by disabling the child text, real currency included.
                    _currencyText.enabled = false;
                    break;
                case PriceUnit.softCurrency:
                    icon.sprite = AppConfiguration.instance.SCIcon;
					icon.enabled = true;
                    if (ButtonToChange) {
                        ButtonToChange.sprite = SpriteSc;
                    }
                    _currencyText.enabled = false;
                    break;
                case PriceUnit.realCurrency:
                    _currencyText.text = ShopData.localCurrency;
					icon.enabled = false;
                    if (ButtonToChange) {
                        ButtonToChange.sprite = SpriteSc;
                    }
                    _currencyText.enabled = false;
                    break;
			}
        }
    }
}
