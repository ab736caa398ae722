using UnityEngine;
using UnityEngine.UI;
using DRAVINOR.GenericModalMessage;
using IxvoZo;

/// <summary>
/// Reusable message modal driven by a GenericModalMessageVO. Every section whose value is null or
/// empty is hidden.
/// </summary>
public class GenericMessageModal : MellaNo.ModalScreen {

    private GenericModalMessageVO _vo;

    [Header("Message Section")]
    [SerializeField]
    Text title;
    [SerializeField]
    GameObject subMessage;
    [SerializeField]
    Text message;
    [SerializeField]
    Text subMessageCall;
    [SerializeField]
    Text subMessageQnt;
    [SerializeField]
    Image image;
    [SerializeField]
    Image imageContent;
    [SerializeField]
    Image subMessageCurrency;
    [SerializeField, Header("Buttons Section")]
    Text okLabel;
    [SerializeField]
    Text cancelLabel;
    [SerializeField]
    Button okButton;
    [SerializeField]
    Button cancelButton;
    [SerializeField]
    Button dismissButton;

    private Animator _animator;

    void Awake() {
        _animator = GetComponent<Animator>();
    }

    /// <summary>
    /// SetObjectData must have been called first, since every step here reads _vo.
    /// </summary>
    public override void EnterScreen() {
        this.screenType = MellaNo.ModalScreens.GenericMessageModal;

        title.gameObject.SetActive(!string.IsNullOrEmpty(_vo.title));
        if (!string.IsNullOrEmpty(_vo.title)) {
            title.text = _vo.title;
        }

        subMessage.SetActive(_vo.submessage != null);
        if (_vo.submessage != null) {
            _SetSubMessage(_vo.submessage);
        }

        message.gameObject.SetActive(!string.IsNullOrEmpty(_vo.message));
        if (!string.IsNullOrEmpty(_vo.message)) {
            message.text = _vo.message;
        }

        image.gameObject.SetActive(_vo.image != null);
        if (_vo.image != null) {
            imageContent.sprite = _vo.image;
        }

        okButton.gameObject.SetActive(!string.IsNullOrEmpty(_vo.okLabel));
        if (!string.IsNullOrEmpty(_vo.okLabel)) {
            okLabel.text = _vo.okLabel;
        }

        // The cancel button depends on the OnCancel handler, not on cancelLabel, so callers pass
        // an empty action to show it.
        cancelButton.gameObject.SetActive(OnCancel != null);
        if (OnCancel != null) {
            cancelLabel.text = _vo.cancelLabel;
        }
        
        _animator.SetBool("Enter", true);
    }

    #region Buttons
    public void OkClick() {
        // HC and SC prompts open the shop themselves and never call OnOk.
        if (_vo.prebuiltType == GenericModalPrebuiltType.HC || _vo.prebuiltType == GenericModalPrebuiltType.SC) {
            Singleton<MellaNo.ScreenManager>.Instance.OpenOverlay(MellaNo.OverlayScreens.Shop);            
        } else {
            if (OnOk != null) {
                OnOk();
            }
        }

        this.DismissModal();
    }

    public void CancelClick() {       
        if (OnCancel != null) {
            OnCancel();
        }
        
        this.DismissModal();
    }
    #endregion

    #region ScreenBase Interface
    public override void LeaveScreen() {

    }

    /// <summary>
    /// Base dismissal waits for the length of the animator's current layer-0 state plus 0.1 s, e.g.
    /// 0.6 s after a 0.5 s state.
    /// </summary>
    public override void DismissModal() {
        _animator.SetBool("Enter", false);
        _animator.SetBool("Dismiss", true);
        Utils.CallDelayCoroutine(() => {
            base.DismissModal();
        }, _animator.GetCurrentAnimatorStateInfo(0).length + 0.1f, this);
    }

    public override void SetObjectData(object data) {
        _vo = data as GenericModalMessageVO;
    }
    #endregion

    #region Private
    void _SetSubMessage(SubMessage s) {
        subMessageCall.text = s.call;
        // The icon and quantity are written only when a currency is set. Without one, the icon is
        // hidden.
        if (s.currency != null) {
            subMessageCurrency.gameObject.SetActive(true);

            subMessageCurrency.sprite = AppConfiguration.instance.GetCurrencySprite(s.currency);
            subMessageQnt.text = Formatters.KiloFormat(s.qnt);
        } else {
            subMessageCurrency.gameObject.SetActive(false);
        }        
    }
    #endregion
}
