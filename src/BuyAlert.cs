using MellaNo;
using IxvoZo;
using PrineFen.Shop;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks the player to confirm a shop purchase. ShopController.ShowPurchaseAlert opens it by type
/// name (prefab "ModalScreens/BuyAlert") and then hands it the item.
/// </summary>
public class BuyAlert : ModalScreen
{
    [SerializeField]
    private Text _title;
    [SerializeField]
    private Text _description;
    [SerializeField]
    private UICurrency _price;

    private ShopItem _item;

    public override void EnterScreen()
    {
        screenType = ModalScreens.BuyAlert;
    }

    public override void LeaveScreen()
    {
    }

    /// <summary>
    /// OpenModal&lt;T&gt; runs EnterScreen before the item arrives, so the texts are written here.
    /// </summary>
    public override void SetObjectData(object data)
    {
        _item = data as ShopItem;
        _title.text = Translate.l(_item.title);
        _description.text = Translate.l(_item.description);
        _price.currency = _item.price;
    }

    /// <summary>
    /// Buys the item as UIPurchaseButton does: a completed purchase is then confirmed (charged and
    /// granted). The alert closes either way.
    /// </summary>
    public void OkClick()
    {
        InstantiatedSingleton<ShopController>.Instance.Purchase(_item,
            item => InstantiatedSingleton<ShopController>.Instance.ConfirmPurchase(item),
            error => Debug.LogError("[ERROR] => Error on purchase item " + error.ToString()));
        DismissModal();
    }

    public void CancelClick()
    {
        DismissModal();
    }
}
