/*
 * Drives a row of preset tabs where at most one is shown active per shared preset index. Each tab
 * listens to the static OnSelect event. When any tab calls Select, every live tab hears it: tabs
 * with a different index unselect, and tabs with the same index soft-select. The initial state is
 * set in Start by comparing the user's stored SelectedPresetInd with this tab's index. That work
 * is deferred through Utils.CallWaitFrameCoroutine with an argument of 2.
 */
using IxvoZo;
using UnityEngine;
using UnityEngine.UI;

public class ROBtnPresetTab : FinderBaseClass
{
    public static event System.Action<ROBtnPresetTab> OnSelect;

    public bool IsActive
    {
        get { return _isActive; }
    }

    private Image _bg;
    [SerializeField] private Text _txt;
    [SerializeField] private Color _inactiveTextColor;
    [SerializeField] private Color _activeTextColor;
    [SerializeField] private int _presetIndex;
    public bool activeOnStart;

    private bool _isActive;

    void Awake() 
    {
        _bg = getGO("Bg").GetComponent<Image>();
        // Removing before adding keeps this instance subscribed at most once to the static event.
        OnSelect -= ROBtnPresetTab_OnSelect;
        OnSelect += ROBtnPresetTab_OnSelect;
    }

    void ROBtnPresetTab_OnSelect(ROBtnPresetTab btn) 
    {
        // The tab that raised the event also receives it and runs _SoftSelect a second time, which
        // only rewrites the same values.
        if (_presetIndex != btn._presetIndex)
            Unselect();
        else _SoftSelect();
    }

    void Start()
    {
        Utils.CallWaitFrameCoroutine(() =>
        {
            if (IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.SelectedPresetInd == _presetIndex)
                Select();
            else Unselect();
        },2);
    }

    private void Update () 
    {
    }

    void OnDestroy()
    {
        // Unsubscribing matters because the event is static; without it, later selections would
        // call Unselect on components of a destroyed object.
        OnSelect -= ROBtnPresetTab_OnSelect;
    }

    /// <summary>
    /// Select this button and notify all others, which gets triggered
    /// in start and onclick
    /// </summary>
    public void Select() 
    {
        // Soft selection runs before the event, so the user state already holds this index when
        // the other tabs react.
        _SoftSelect();
        if (OnSelect != null)
            OnSelect(this);
    }

    
    /// <summary>
    /// Simple selection and fiddling with static, without triggering the OnSelect event
    /// </summary>
    void _SoftSelect() 
    {
        _bg.enabled = true;
        _isActive = true;
        _txt.color = _activeTextColor;
        // The selection is stored on the current user, so other screens reading SelectedPresetInd
        // see the change.
        IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.SelectedPresetInd = this._presetIndex;
    }

    /// <summary>
    /// Unselect this tab
    /// </summary>
    public void Unselect() 
    {
        _bg.enabled = false;
        _isActive = false;
        _txt.color = _inactiveTextColor;
    }

    public void OnClick() 
    {
        // Clicking a tab that is already active neither re-raises OnSelect nor changes state.
        if (!_isActive) 
        {
            Select();
        }
    }
}
