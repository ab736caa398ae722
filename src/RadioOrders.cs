/*
 * Lists the player's radio orders and lets one be placed into the current preset. Entering the
 * screen starts a coroutine that builds one list item per known order. Owned orders that are not
 * on the current preset go to the owned list; unowned orders whose unlock tier has been reached
 * are granted and saved; the rest are shown locked. Child items call the private handlers here by
 * name through SendMessageUpwards, switching between LIST and USE mode, and each mode change is
 * broadcast through the static OnModeChange. Refresh rebinds the owned items and the preset panel
 * after a change.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using DG.Tweening;
using IxvoZo;

public class RadioOrders : NavigationScreen {

	public enum RadioOrdersScreenMode
	{
		LIST = 0,
		USE
	}

	// PLACEHOLDERS
	public PlaceHolderUI titlePlaceholder;
	public PlaceHolderUI headerPlaceholder;

	// the item prefabs
	public ROListItem itemPrefab;
	public RadioOrderG itemPrefabROG;

	// owned and not owned
	[SerializeField]
	private Transform _ownedROs;
	[SerializeField]
	private Transform _othersROs;

	// selected and use panel
	[SerializeField]
	private SelectedROWidget _selectedRO;
    [SerializeField]
    private SelectedROWidget _selectedPreset;
	[SerializeField]
	private ROUsePanel _usePanel;
	
	/// <summary>
	/// Holds the screen this one was opened from, set by SetObjectData. It decides between the
	/// close and back buttons and whether the header is hidden.
	/// </summary>
	private MellaNo.GameScreens _from;

	[SerializeField]
	private GameObject CloseButton;
	[SerializeField]
	private GameObject BackButton;

	/// <summary>
	/// Pool of owned items filled by the coroutine; RefreshOwned reuses these objects and never
	/// creates new ones.
	/// </summary>
	private List<ROListItem> _ownedListG;
	public static RadioOrders Instance;

	public static event Action<RadioOrdersScreenMode> OnModeChange;
	private RadioOrdersScreenMode _currentMode;
	public RadioOrdersScreenMode CurrentMode
	{
		get{
			return _currentMode;
		}
		// Raises OnModeChange only when the value differs, so setting the same mode twice notifies
		// listeners once.
		set {
			if(value != _currentMode)
			{
				_currentMode = value;
				if(OnModeChange != null)
				{
					OnModeChange(_currentMode);
				}
			}
		}
	}

	protected override void Start(){
		base.Start ();
		Instance = this;
	}

	// runs one time at beginning
	protected override void Awake () {
		base.Awake ();

		titlePlaceholder.eventLoadPlaceHolder += (RectTransform prefab) => {
			Title t = prefab.GetComponent <Title>();
			t.titleName = Translate.l("Dashboard.RadioOrders");
		};

		// _from is read when the header loads, not here, so it reflects SetObjectData if that call
		// came first.
		headerPlaceholder.eventLoadPlaceHolder += (RectTransform prefab) => {
			if(_from == MellaNo.GameScreens.QualifyingOverview || _from == MellaNo.GameScreens.RaceOverview)
			{
				prefab.gameObject.SetActive(false);
			}
		};

        // Removing before adding keeps at most one subscription of this handler on the static
        // event.
        ROBtnPresetTab.OnSelect -= ROBtnPresetTab_OnSelect;
        ROBtnPresetTab.OnSelect += ROBtnPresetTab_OnSelect;
	}

	public override void Back(){
		// In USE mode, Back only cancels placing and returns to LIST; a second Back leaves the
		// screen.
		if (CurrentMode == RadioOrdersScreenMode.USE) {
			CurrentMode = RadioOrdersScreenMode.LIST;
			_usePanel.Deactivate();

		} else {
			base.Back ();
		}
	}

    private void ROBtnPresetTab_OnSelect(ROBtnPresetTab obj)
    {
        RadioOrdersPreset.Instance.Refresh();
        RefreshOwned();
    }

	/// <summary>
	/// Yields a frame after every sixth order: count reaches 5 after five items, and the sixth item
	/// finds count == 5, yields and resets it.
	/// </summary>
	IEnumerator _populateRODashboardAsync(){
		_ownedListG = new List<ROListItem> ();
		int count = 0;	
		for(int i = 0; i < RadioOrdersController.Instance.RoList.Count; ++i)
		{
			ARadioOrder ro = RadioOrdersController.Instance.RoList[i];
			ARadioOrder userRO = UserState.Instance.CurrentUser.GetRadioOrder(ro.Id);
			if(userRO != null)
			{
				if(!RadioOrdersController.Instance.IsRadioOrderOnCurrentPreset(userRO))
				{
					ROListItem rogII = (ROListItem)Instantiate(itemPrefab);				
					rogII.setROListItemROG(userRO);
					rogII.transform.SetParent (_ownedROs, false);				
					rogII.name = "RO_"+ro.Id;
					rogII.setROListItemLock(false);
					_ownedListG.Add (rogII);
				}
			}
			else
			{
				 
				ROListItem rogII = (ROListItem)Instantiate(itemPrefab);
				rogII.name = "RO_"+ro.Id;
					// Unowned orders at or below the championship tier are marked new, added to
					// the user and saved at once, then shown as owned.
					if(ro.TierUnlock <= ChampionshipController.Instance.tier) {
						ro.IsNew = true;
						UserState.Instance.CurrentUser.AddRadioOrder(ro);
						UserState.Instance.SaveAll();
					rogII.transform.SetParent (_ownedROs, false);				
					rogII.setROListItemROG(ro);
					rogII.setROListItemLock(false);
					_ownedListG.Add (rogII);				
				} else {
					rogII.transform.SetParent(_othersROs, false);
					rogII.setROListItemROG(ro);
					rogII.setROListItemLock(true);
				}			
			}
			if(count == 5) {
				count = 0;
				yield return new WaitForEndOfFrame();
			} else {
				++count;
			}
		}
	}
	
	public override void EnterScreen () {
		screenType = MellaNo.GameScreens.RadioOrders;
		// NONE, which SetObjectData stores for null data, shows Back; any other source shows
		// Close.
		if (_from == MellaNo.GameScreens.NONE) {
			BackButton.SetActive(true);
			CloseButton.SetActive(false);
		} else {
			CloseButton.SetActive(true);
			BackButton.SetActive(false);
		}
		StartCoroutine(_populateRODashboardAsync());
	}

	public override void LeaveScreen(MellaNo.GameScreens newOne)
	{
		UserState.Instance.SaveAll();
		base.LeaveScreen(newOne);
	}

	/// <summary>
	/// Fills pool items in RoList order with owned orders not on the current preset, then hides the
	/// remaining items. It needs _ownedListG already built by EnterScreen, with at least as many
	/// items as qualifying orders.
	/// </summary>
	public void RefreshOwned(){
		int j = 0;		
		foreach(var r in RadioOrdersController.Instance.RoList)
		{
			ARadioOrder ro = UserState.Instance.CurrentUser.GetRadioOrder(r.Id);
			if(ro != null)
			{
				if(!RadioOrdersController.Instance.IsRadioOrderOnCurrentPreset(ro))
				{
					_ownedListG[j].setROListItemROG(ro);
					_ownedListG[j].setROListItemLock(false);
					_ownedListG[j].gameObject.SetActive(true);
					++j;
				}
			}
		}
		for(int k = j; k < _ownedListG.Count; ++k)
		{
			_ownedListG[k].gameObject.SetActive(false);
		}
	}

	public override void Refresh(){
		RadioOrdersPreset.Instance.Refresh ();
		RefreshOwned ();
	}

	void OnDestroy(){
        ROBtnPresetTab.OnSelect -= ROBtnPresetTab_OnSelect;
	}

	private void ShowSelectedRO(SelectedROWidgetData data){
		_selectedRO.Show (data);
	}

	private void CloseSelectedRO(){
		_selectedRO.Close ();
	}

    private void ShowSelectedPreset(SelectedROWidgetData data)
    {
        _selectedPreset.Show(data);
    }

    private void CloseSelectedPreset()
    {
        _selectedPreset.Close();
    }

	/// <summary>
	/// Switching to USE fires OnModeChange, which shows the drop targets on preset items.
	/// </summary>
	private void UseRO(SelectedROWidgetData roData){
		CurrentMode = RadioOrdersScreenMode.USE;
		_usePanel.Activate (roData);
	}

	/// <summary>
	/// Writes the order into the preset before refreshing both lists, so they read the new state.
	/// Returning to LIST hides the preset targets again; data.position is the clicked item's
	/// sibling index.
	/// </summary>
	private void SetROPreset(RoPresetItemDataUse data){
		_usePanel.SwapPosition (data.target, null);
		UserState.Instance.CurrentUser.SetROtoPresetPosition (_usePanel.RadioOrder, data.position, data.preset);
		RefreshOwned ();
		RadioOrdersPreset.Instance.Refresh ();
		CurrentMode = RadioOrdersScreenMode.LIST;
	}

	// when the radiowindow is opened from the qualifyingoverview or raceoverview
	public override void SetObjectData(object data)
	{
		// Null becomes NONE; any other value must be a boxed MellaNo.GameScreens, or the cast
		// throws.
		if(data == null)
		{
			data = MellaNo.GameScreens.NONE;
		}
		_from = (MellaNo.GameScreens)data;
	}
}
