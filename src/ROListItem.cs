/*
 * Represents one radio order in a list. It shows the order's name, a new badge and a locked panel,
 * and forwards the order and lock flag to a RadioOrderG graphic. That graphic arrives through the
 * placeholder's load event, so the order and lock may be set before or after it exists. A click on
 * an unlocked item toggles its selection and reports it to ancestor objects by method name through
 * SendMessageUpwards. A click on a locked item opens a modal naming the tier it needs.
 */
using MellaNo;
using DRAVINOR.GenericModalMessage;
using IxvoZo;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ROListItem : MonoBehaviour, ISelectable
{
    [SerializeField] ARadioOrder _radioOrderG;
    [SerializeField] GameObject _lockedPanel;
    [SerializeField] GameObject _newPanel;
    [SerializeField] Text _uiText;
    #region ISelectable

    bool _isSelected = false;

    #endregion

    RectTransform _t;
    RadioOrderG _roG;
    bool locked = false;
    bool _isNew = false;
    public PlaceHolderUI rog1;
    bool btnUse = false;

    void Awake() 
    {

        // The handler is attached in Awake so a placeholder load that happens any time after this
        // object wakes still reaches it.
        rog1.eventLoadPlaceHolder += Handle_eventLoadPlaceHolder_rog;
    }

    void Handle_eventLoadPlaceHolder_rog(RectTransform prefab)
    {
        _roG = prefab.GetComponent<RadioOrderG>();
        // The graphic gets the lock value current at load time, and setROListItemLock pushes later
        // changes, so either call order leaves it in sync.
        _roG.SetRO(_radioOrderG, locked);
    }

    void Start() 
    {
    }

    public void OnClick()
    {
        // The new flag is cleared before the lock check, so even a click on a locked item removes
        // the badge.
        _radioOrderG.IsNew = false;
        _newPanel.SetActive(false);
        if (locked)
        {
            ScreenManager.Instance.OpenModal(ModalScreens.GenericMessageModal, new GenericModalMessageVO(Translate.l("Dashboard.RadioOrders"), Translate.lf("Ro.lockedRO", Translate.l(_radioOrderG.Name), AppConfiguration.instance.GetTierName((PrineFen.Teams.ChampionshipLevel)_radioOrderG.TierUnlock)), Translate.l("Generic.OK"), null, AppConfiguration.instance.defaultDecisionTimeSprite, string.Empty));
            return;
        }

        if (!_isSelected)
        {
            _isSelected = true;
            // SendMessageUpwards calls a method with this name on this object and its ancestors;
            // RadioOrderQualifyOverlay receives it in its private ShowSelectedRO.
            SendMessageUpwards("ShowSelectedRO", new SelectedROWidgetData(_radioOrderG, this.GetComponent<RectTransform>(), this));
        }
        else
        {
            _isSelected = false;
            SendMessageUpwards("CloseSelectedRO");
        }
    }

    public void OnInfo()
    {
        ScreenManager.Instance.OpenOverlay(OverlayScreens.RadioOrderInfoOverlay, _radioOrderG);
    }

    public void OnUse()
    {   
        ScreenManager.Instance.OpenOverlay(OverlayScreens.RadioOrderSwapOverlay, _radioOrderG);
    }

    public void setROListItemROG(ARadioOrder rog)
    {
        // The view is rebuilt only on the first assignment or when the Id differs, so re-setting
        // the same order leaves the new badge and text as they are.
        if(_radioOrderG == null || _radioOrderG.Id != rog.Id)
        {
            _radioOrderG = rog as ARadioOrder;
            _newPanel.SetActive(rog.IsNew);
            _uiText.text = Translate.l(_radioOrderG.Name);
        }        
    }

    public void setROListItemLock(bool flag)
    {
        locked = flag;
        if (_roG != null)
        {
            _roG.SetRO(_radioOrderG, locked);
        }
        _lockedPanel.SetActive(locked);
    }

    #region ISelectable

    /// <summary>
    /// Select and Unselect only flip the flag used by OnClick's toggle; they change no visuals.
    /// </summary>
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

    #endregion
}
