/*
 * Drives one championship entry in a selection list. SetBtnInfo sets its name, special or standard
 * header and border, won or field icon and lock state. A click on an unlocked entry goes through
 * SelectButton, which notifies the shared ChampionshipSelection instance and fills its overlay,
 * and each LateUpdate closes that selection once the mouse is held down outside the overlay.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ChampionButton : MonoBehaviour {
	public Text lblChampionshipName;
	public Image IconGold, IconField, ButtonSelect;
	public Image HeaderSpecial, Border_Special, HeaderStandard, Border;
	public Image Bg;
	public Image Locked;	
	private bool _locked = false;
	private bool _selected = false;


	private Text _label;
	private ChampInfo _champInfo;

	/// <summary>
	/// Found lazily on first use, so champInfo can be set before Awake; it takes the first Text
	/// found on this object or its children.
	/// </summary>
	private Text label{
		get {
			if(this._label == null) this._label = this.GetComponentInChildren<Text>();
			return this._label;
		}
	}

	public ChampInfo champInfo
	{
		get
		{
			return this._champInfo;
		}
		set{
			// A null value is ignored, leaving the previous info and label in place.
			if(value != null)
			{
				this.label.text = value.name;
				this._champInfo = value;
			}
		}
	}

	public void SetBtnInfo(bool Special, bool won, string name, bool locked = false)
	{
		lblChampionshipName.text = name;

		if(Special)
		{
			HeaderSpecial.gameObject.SetActive(true);
			Border_Special.gameObject.SetActive(true);
			HeaderStandard.gameObject.SetActive(false);
			Border.gameObject.SetActive(false);
		}
		else
		{
				HeaderSpecial.gameObject.SetActive(false);
					Border_Special.gameObject.SetActive(false);
							  HeaderStandard.gameObject.SetActive(true);
							  Border.gameObject.SetActive(true);
		}
		if(won)
		{
			IconGold.gameObject.SetActive(true);
		IconField.gameObject.SetActive(false);
		}
	else
		{
			IconGold.gameObject.SetActive(false);
		IconField.gameObject.SetActive(true);
		}

		if(locked) {
			this._locked = true;
			this.Locked.gameObject.SetActive(true);
		}
		else {
			this._locked = false;
			this.Locked.gameObject.SetActive(false);
		}
	}

	public void SelectButton()
	{
		// Locked entries neither mark themselves selected nor open the overlay.
		if(this._locked){
			Debug.Log("locked championship");
			return;
		}

		this._selected = true;

		// champInfo must have been set before a click, or this dereferences null.
		ChampionshipSelection.Instance.CheckIfSelected( champInfo.id );
		this.ButtonSelect.gameObject.SetActive(true);
		ChampionshipSelection.Instance.PopulateOverlay(this);
	}

	/// <summary>
	/// Plays the win on the championship just won: the gold icon replaces the field icon and pops
	/// in.
	/// </summary>
	public void AnimateWon()
	{
		IconField.gameObject.SetActive(false);
		IconGold.gameObject.SetActive(true);
		IxvoZo.Animations.UI.SellaFen.BlupIn(IconGold.GetComponent<RectTransform>());
	}

	void LateUpdate () {
		this._HideIfClickedOutside();
	}

	void _HideIfClickedOutside(){
		// Only acts while this entry is selected; GetMouseButton is true on every frame the button
		// is held, not just on the press.
		if (Input.GetMouseButton(0) && this._selected && !MellaNo.ScreenManager.IsPointOnRectTranform(Input.mousePosition, ChampionshipSelection.Instance.overlay.GetComponent<RectTransform>() , IxvoZo.Singleton<MellaNo.ScreenManager>.Instance.GameScreenCanvas.GetComponent<Canvas>() ) ) {
			
			this._selected = false;
			this.ButtonSelect.gameObject.SetActive(false);
				ChampionshipSelection.Instance.CloseOverlayInfo();
		}		
	}
}
