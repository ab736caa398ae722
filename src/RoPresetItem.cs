/*
 * Represents one filled slot of the current preset. It follows mode events from RadioOrders and
 * RadioOrderQualifyOverlay, showing _target only in USE mode. In LIST mode, a click toggles
 * selection and asks a parent to show or close the selected-preset widget. In USE mode, a click
 * asks a parent to place the chosen order at this slot; UpdateROPS rebinds the loaded RadioOrderG
 * when the slot changes.
 */
using UnityEngine;
using IxvoZo;

public class RoPresetItem : MonoBehaviour, IxvoZo.ISelectable {

    private bool _isSelected = false;

	private RectTransform _t;

	[SerializeField]
	private PlaceHolderUI _rog1;

	[SerializeField]
	private ARadioOrder _radioOrderPS;
    [SerializeField]
    private GameObject _target;
	
	private RadioOrderG _rog;
	
	/// <summary>
	/// Starts as LIST, the enum's zero value, so _target is hidden after Awake until an event says
	/// otherwise.
	/// </summary>
	private RadioOrders.RadioOrdersScreenMode _mode;

	void Awake(){
		_rog1.eventLoadPlaceHolder += LoadROGClose;
		// Both sources raise the same mode type, so one handler serves both, and each is removed
		// before adding.
		RadioOrders.OnModeChange -= RadioOrders_OnModeChange;
		RadioOrders.OnModeChange += RadioOrders_OnModeChange;

		RadioOrderQualifyOverlay.OnModeChange -= RadioOrders_OnModeChange;
		RadioOrderQualifyOverlay.OnModeChange += RadioOrders_OnModeChange;

        _RefreshState();
	}

	void OnDestroy()
    {
        RadioOrders.OnModeChange -= RadioOrders_OnModeChange;
        RadioOrderQualifyOverlay.OnModeChange -= RadioOrders_OnModeChange;
	}

	void RadioOrders_OnModeChange (RadioOrders.RadioOrdersScreenMode mode)
	{
		_mode = mode;
		_RefreshState();
	}

	void LoadROGClose(RectTransform prefab)
	{
		_rog = prefab.GetComponent <RadioOrderG> ();
		_rog.SetRO (_radioOrderPS, false);
	}

	// Use this for initialization
	void Start () {
	
	}

	void _RefreshState(){
		_target.SetActive (_mode == RadioOrders.RadioOrdersScreenMode.USE);
	}

	/// <summary>
	/// _isSelected flips on each LIST click, so a second click closes the widget; Select and
	/// Unselect set it from outside.
	/// </summary>
	public void OnClick (){
		if (_mode == RadioOrders.RadioOrdersScreenMode.LIST) {
			if (!_isSelected) {
				_isSelected = true;
				SendMessageUpwards ("ShowSelectedPreset", new SelectedROWidgetData (_radioOrderPS, GetComponent <RectTransform>(),this));
			} else {
                _isSelected = false;
				SendMessageUpwards ("CloseSelectedPreset");
			}
		} else if (_mode == RadioOrders.RadioOrdersScreenMode.USE) {
			// Position is this item's index among its siblings, e.g. the third child gives 2.
			int position = transform.GetSiblingIndex ();
			// A USE click is ignored until the placeholder has loaded, because the message needs
			// the RadioOrderG's RectTransform.
			if (_rog == null) {
				return;
			}
			SendMessageUpwards ("SetROPreset", 
			                    new RoPresetItemDataUse (UserState.Instance.CurrentUser.SelectedPresetInd, position, _rog.GetComponent <RectTransform>()));
		}
	}

	/// <summary>
	/// Only stores the order; unlike UpdateROPS, it leaves an already loaded RadioOrderG showing
	/// its old order.
	/// </summary>
	public void setROPS(ARadioOrder rog){
		_radioOrderPS = rog;
	}

    public void UpdateROPS(ARadioOrder rog)
    {
        _radioOrderPS = rog;
        if(_rog != null)
        {
            _rog.SetRO(_radioOrderPS, false);
        }
    }

	public void OnInfo () {
		Singleton<MellaNo.ScreenManager>.Instance.OpenOverlay (MellaNo.OverlayScreens.RadioOrderInfoOverlay, _radioOrderPS);
	}

	public void OnUse () {
		Debug.LogWarning ("[DEBUG] => Clicked OnUse");
		Singleton<MellaNo.ScreenManager>.Instance.OpenOverlay (MellaNo.OverlayScreens.RadioOrderSwapOverlay, _radioOrderPS);
	}

    public void Select()
    {
        _isSelected = true;
    }

    public void Unselect()
    {
        _isSelected = false;
    }

    public bool IsSelected
    {
        get { return _isSelected; }
    }
}

public struct RoPresetItemDataUse {
	public int preset;
	public int position;
	public RectTransform target;
	public RoPresetItemDataUse(int preset, int position, RectTransform target){
		this.preset = preset;
		this.position = position;
		this.target = target;
	}
}
