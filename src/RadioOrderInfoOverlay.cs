/*
 * Shows the details of one radio order in an overlay and lets the user buy it with hard or soft
 * currency. SetObjectData swaps the passed order for the controller's instance with the same Id
 * and brings its quantity in line with the passed one. EnterScreen then fills the texts, skill
 * rows and currency visuals, and feeds the RoInfoItem. A purchase checks the balance, deducts the
 * price, adds the order to the user and replaces _radioorder with the returned object. If the
 * balance is too low, it offers a modal that leads to the shop instead.
 */
using DradeVio;
using DradeVio.Finance;
using MellaNo;
using DRAVINOR.GenericModalMessage;
using IxvoZo;
using UnityEngine;
using UnityEngine.UI;

public class RadioOrderInfoOverlay : OverlayScreen, IBackable
{
    //Injected in editor
    public ARadioOrder _radioorder;
    [SerializeField] Text _roInfoItemDescription = null;
    [SerializeField] Text _roInfoItemName = null;
    [SerializeField] Text _roInfoItemPrice = null;
    [SerializeField] Image _roInfoItemCurrency = null;
    [SerializeField] Sprite _HCSprite = null;
    [SerializeField] Sprite _SCSprite = null;
    [SerializeField] Sprite _HCButton = null;
    [SerializeField] Sprite _SCButton = null;
    [SerializeField] Text _purchaseQnt = null;
    [SerializeField] Image _purchaseButton = null;
    [SerializeField] RoInfoItem _roInfo = null;    
    [Space(10)]
    [SerializeField][Header("Skills Section")]
    Text _roInfoItemDuration = null;
    [SerializeField] Text _skill1Name = null;
    [SerializeField] Text _skill1Improve = null;
    [SerializeField] Text _skill2Name = null;
    [SerializeField] Text _skill2Improve = null;
    [SerializeField] Image _skill1Logo = null;
    [SerializeField] Image _skill2Logo = null;

    void Awake()
    {

    }

    void LoadROInfoItem()
    {
        _roInfo.SetROInfoItem(_radioorder);
        // This runs after SetROInfoItem, so the translated name overwrites the first Text found
        // under the info item.
        _roInfo.GetComponentInChildren<Text>().text = Translate.l(_radioorder.Name);
    }

    public override void SetObjectData(object data)
    {
        ARadioOrder RO = data as ARadioOrder;
        // The passed object must be an ARadioOrder; otherwise RO is null and reading its Id
        // throws.
        _radioorder = IxvoZo.InstantiatedSingleton<RadioOrdersController>.Instance.GetRadioOrderById(RO.Id);
        // The difference is passed, so with 3 stored and 5 passed the call gets 2 and the stored
        // instance ends at 5; a smaller passed quantity gives a negative argument.
        _radioorder.AddQuantity(RO.Quantity - _radioorder.Quantity);
    }

    public override void EnterScreen()
    {
        // The screen type is assigned before populating, so it is set even if filling the screen
        // throws.
        screenType = OverlayScreens.RadioOrderInfoOverlay;
        PopulateScreen();
        LoadROInfoItem();
    }

    public override void LeaveScreen()
    {
        // do nothing
    }

    void PopulateScreen()
    {
        _roInfoItemDescription.text = Translate.l(_radioorder.Description);
        // The price is shown through KiloFormat, while the purchase checks below use the raw Price
        // value.
        _roInfoItemPrice.text = IxvoZo.Formatters.KiloFormat(_radioorder.Price);
        _purchaseQnt.text = Translate.lf("Ro.PurchaseQnt", _radioorder.PurchaseQuantity);
        _roInfoItemDuration.text = _radioorder.Duration.ToString() + "s";

        //if item has skill in first slot
        if (_radioorder.Skill1Map != PrineFen.Garage.CarSkillMap.NONE)
        {
            // The name text's parent is treated as the whole skill row, so hiding it hides the
            // logo and percentage too when the slot is NONE.
            _skill1Name.transform.parent.gameObject.SetActive(true);
            _skill1Logo.sprite = AppConfiguration.instance.GetCarSkillIcon(_radioorder.Skill1Map);
            _skill1Name.text = Translate.l("garage." + _radioorder.Skill1Map.ToString());
            _skill1Improve.text = "+" + _radioorder.Skill1Improve + "%";

            // These are separate ifs, so a class other than BRONZE, SILVER or GOLD keeps the
            // text's previous colour.
            if (_radioorder.RadioOrderClass == LevelClass.BRONZE)
                _skill1Improve.color = new Color32(209, 130, 15, 255);
            if (_radioorder.RadioOrderClass == LevelClass.SILVER)
                _skill1Improve.color = new Color32(236, 236, 242, 255);
            if (_radioorder.RadioOrderClass == LevelClass.GOLD)
                _skill1Improve.color = new Color32(255, 241, 24, 255);
        }
        //if item has no skill
        else _skill1Name.transform.parent.gameObject.SetActive(false);

        //if item has skill in second slot
        if (_radioorder.Skill2Map != PrineFen.Garage.CarSkillMap.NONE)
        {
            _skill2Name.transform.parent.gameObject.SetActive(true);
            _skill2Logo.sprite = AppConfiguration.instance.GetCarSkillIcon(_radioorder.Skill2Map);
            _skill2Name.text = Translate.l("garage." + _radioorder.Skill2Map.ToString());
            _skill2Improve.text = "+" + _radioorder.Skill2Improve + "%";

            // Unlike the first slot, any class other than BRONZE or SILVER falls to the gold
            // colour here.
            if (_radioorder.RadioOrderClass == LevelClass.BRONZE)
                _skill2Improve.color = new Color32(209, 130, 15, 255);
            else if (_radioorder.RadioOrderClass == LevelClass.SILVER)
                _skill2Improve.color = new Color32(236, 236, 242, 255);
            else _skill2Improve.color = new Color32(255, 241, 24, 255);
        }
        //if item has no skill
        else _skill2Name.transform.parent.gameObject.SetActive(false);

        // set currency element on screen
        if (_radioorder.Currency == "HC")
        {
            // Only the exact string "HC" picks the hard-currency visuals; any other value gets the
            // soft-currency look.
            _roInfoItemCurrency.sprite = _HCSprite;
            _purchaseButton.sprite = _HCButton;
            _purchaseButton.color = Color.white;
            _roInfoItemPrice.color = Color.black;
        }
        else
        {
            _roInfoItemCurrency.sprite = _SCSprite;
            _purchaseButton.sprite = _SCButton;
            _purchaseButton.color = AppConfiguration.instance.baseUIColor;
            _roInfoItemPrice.color = Color.white;
        }
    }

    /// <summary>
    /// buy the actual ro info item, or call shop overlay if currency is insufficient
    /// </summary>
    public void RadioOrderOverlayBuy()
    {
        // The purchase branch uses the same exact "HC" test as the visuals, so the buy path always
        // matches what is shown.
        if (_radioorder.Currency == "HC")
        {
             // The test uses >=, so a balance exactly equal to the price still buys; for example,
             // 100 against a price of 100 leaves 0.
             if (IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.HardCurrency >= _radioorder.Price)
             {
                 IxvoZo.InstantiatedSingleton<UserState>.Instance.AddHardCurrency(-1 * _radioorder.Price);
                 // The object returned by AddRadioOrder replaces the local reference, so the info
                 // item and later purchases use the user's own instance.
                 var roToReturn = IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.AddRadioOrder(_radioorder);
                 _radioorder = roToReturn;
                 _roInfo.SetROInfoItem(_radioorder);
             }
             else
             {
                 // The first callback runs on confirm and opens the shop; the second is an empty
                 // handler for the other choice.
                 ScreenManager.Instance.OpenModal(ModalScreens.GenericMessageModal, new GenericModalMessageVO(GenericModalPrebuiltType.HC),
                     () =>
                     {
                         ScreenManager.Instance.OpenOverlay(OverlayScreens.Shop);
                     }, () => { });
 
             }
        }
        else
        {
            // The soft-currency balance is read from the user's Team, not the user directly as in
            // the hard-currency branch.
            if (IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.SoftCurrency >= _radioorder.Price)
            {
                IxvoZo.InstantiatedSingleton<UserState>.Instance.AddSoftCurrency(-1 * _radioorder.Price);
                // Only soft-currency purchases log an outgoing cash movement with
                // FinanceController.
                IxvoZo.InstantiatedSingleton<FinanceController>.Instance.AddCashMovement(CashMovementAction.OtherOut(_radioorder.Price));
                var roToReturn = IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.AddRadioOrder(_radioorder);
                _radioorder = roToReturn;
                _roInfo.SetROInfoItem(_radioorder);
            }
            else
            {
                ScreenManager.Instance.OpenModal(ModalScreens.GenericMessageModal, new GenericModalMessageVO(GenericModalPrebuiltType.SC),
                        () =>
                        {
                            ScreenManager.Instance.OpenOverlay(OverlayScreens.Shop);
                        }, () => { });
            }
        }
    }

    public void Back()
    {
        // The current screen is refreshed before closing so it reflects any purchase made here.
        ScreenManager.Instance.CurrentScreen.Refresh();
        CloseOverlay();
    }
}
