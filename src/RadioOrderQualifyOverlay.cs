/*
 * Lists the user's radio orders in a grid and coordinates selecting, using and placing them into
 * presets. List items reach the private Show/Close/UseRO/SetROPreset methods by name through
 * SendMessageUpwards. UseRO switches to USE mode and opens the use panel. SetROPreset moves the
 * graphic to the target, stores the order at the preset position, rebuilds the list and preset
 * view, and returns to LIST mode.
 */
using DradeVio;
using DradeVio.Finance;
using MellaNo;
using IxvoZo;
using UnityEngine;
using UnityEngine.UI;

public class RadioOrderQualifyOverlay : OverlayScreen, IBackable
{

    public ROListItem itemPrefab;
    public RadioOrderG itemPrefabROG;
    //Injected in editor
    [SerializeField]
    Transform _ownedROs = null;
    [SerializeField]
    SelectedROWidget _selectedRO = null;
    [SerializeField]
    SelectedROWidget _selectedPreset = null;
    [SerializeField]
    ROUsePanel _usePanel = null;
    /// <summary>
    /// This is assigned in Start, so other code reading it before then gets null.
    /// </summary>
    public static RadioOrderQualifyOverlay Instance = null;

    #region ModeChange event

    public static event System.Action<RadioOrders.RadioOrdersScreenMode> OnModeChange;
    private RadioOrders.RadioOrdersScreenMode _currentMode;

    public RadioOrders.RadioOrdersScreenMode CurrentMode
    {
        get { return _currentMode; }
        set
        {
            // Assigning the current mode again raises no event.
            if (value != _currentMode)
            {
                _currentMode = value;
                if (OnModeChange != null)
                    OnModeChange(_currentMode);
            }
        }
    }

    #endregion

    void Start()
    {
        Instance = this;
    }

    protected void Awake()
    {
        var grid = _ownedROs.GetComponent<GridLayoutGroup>();
        // Both cell dimensions are scaled by the same factor; for example, 100×120 with a factor
        // of 1.2 becomes 120×144.
        grid.cellSize = new Vector2(grid.cellSize.x * ScreenManager.Instance.AspectRatioFactor, grid.cellSize.y * ScreenManager.Instance.AspectRatioFactor);

        foreach (var item in IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.RadioOrders)
        {
            // The first fill shows only orders whose TierUnlock is at or below the current tier,
            // while RefreshOwned filters by ownership and preset placement instead.
            if (item.TierUnlock <= IxvoZo.InstantiatedSingleton<ChampionshipController>.Instance.tier)
            {
                var ROListItem = Instantiate(itemPrefab);
                ROListItem.setROListItemROG(item);
                ROListItem.transform.SetParent(_ownedROs, false);
                ROListItem.name = "RO_" + item.Id;
                ROListItem.setROListItemLock(false);
            }
        }
    }

    public override void EnterScreen()
    {
        screenType = OverlayScreens.RadioOrderQualifyOverlay;
    }

    public override void LeaveScreen()
    {
    }

    #region ShowSelected

    /// <summary>
    /// No code here calls this directly; it is reached by name from a child's SendMessageUpwards.
    /// </summary>
    private void ShowSelectedRO(SelectedROWidgetData data)
    {
        _selectedRO.Show(data);
    }

    private void CloseSelectedRO()
    {
        _selectedRO.Close();
    }

    private void ShowSelectedPreset(SelectedROWidgetData data)
    {
        _selectedPreset.Show(data);
    }

    private void CloseSelectedPreset()
    {
        _selectedPreset.Close();
    }

    private void UseRO(SelectedROWidgetData roData)
    {
        CurrentMode = RadioOrders.RadioOrdersScreenMode.USE;
        _usePanel.Activate(roData);
    }

    private void SetROPreset(RoPresetItemDataUse data)
    {
        // The swap animation starts before the data is saved, and _usePanel.RadioOrder is read
        // afterwards, still holding the order moved.
        _usePanel.SwapPosition(data.target, null);
        IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.SetROtoPresetPosition(_usePanel.RadioOrder, data.position, data.preset);
        RefreshOwned();
        RadioOrdersPreset.Instance.Refresh();
        CurrentMode = RadioOrders.RadioOrdersScreenMode.LIST;
    }

    #endregion

    public void RefreshOwned()
    {
        var children = _ownedROs.GetComponentsInChildren<ROListItem>();
        foreach (var item in children)
        {
            // Destroy takes effect at the end of the frame, so the old items still exist while the
            // new ones are added below.
            Destroy(item.gameObject);
        }

        // The controller's RoList order sets the grid order; entries the user does not own, or
        // that sit on the current preset, are skipped.
        foreach (var availROList in IxvoZo.InstantiatedSingleton<RadioOrdersController>.Instance.RoList)
        {
            var item = IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.GetRadioOrder(availROList.Id);
            if (item != null)
            {
                if (!IxvoZo.InstantiatedSingleton<RadioOrdersController>.Instance.IsRadioOrderOnCurrentPreset(item))
                {
                    var ROListItem = Instantiate(itemPrefab);
                    ROListItem.setROListItemROG(item);
                    ROListItem.transform.SetParent(_ownedROs, false);
                    ROListItem.name = "RO_" + availROList.Id;
                    ROListItem.setROListItemLock(false);
                }
            }
        }
    }

    public void Back()
    {
        CloseOverlay();
    }
}
