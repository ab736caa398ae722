/*
 * Detail view for a shop item: setting item fills the price, the optional currency bonus and the
 * radio-order list. Start plays the open sound and reveals the product image once it has loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using IxvoZo;
using IxvoZo.Animations.UI;

using PrineFen.Shop;

public class UIShopItemDetail : MonoBehaviour
{
	public UICurrency buyButton;
	public Image imageProduct;
	public UICurrency currency;
	public UIRadioOrders radioOrders;
	public Text currencyLabel;
	
	protected ShopItem _item;
	
	public virtual ShopItem item
	{
		get
		{
			return _item;
		}
		set
		{
			_item = value;
			
			buyButton.currency = item.price;
			if(item.currencyToAdd != null && item.currencyToAdd.qta != 0)
			{
				currency.gameObject.SetActive(true);
				currency.currency = item.currencyToAdd;
				// The label reads the translated HC name for hard currency and the SC name for any
				// other unit, followed by a colon.
				currencyLabel.text = (item.currencyToAdd.unit == PriceUnit.hardCurrency ? Translate.l("Generic.HC") : Translate.l("Generic.SC")) + ":";
			}
			else
			{
				currency.gameObject.SetActive(false);
			}
			
			// An empty order list hides the widget; a non-empty one clones one radio item per
			// order.
			if(item.radioOrders.Count == 0)
			{
				radioOrders.gameObject.SetActive(false);
			}
			else
			{
				radioOrders.radioOrders = item.radioOrders;
			}
		}
	}
	
	protected virtual void Start()
	{
        AudioConfiguration.instance.toolboxOpen.Play();
		imageProduct.gameObject.SetActive(false);
		StartCoroutine(GetImage(_item));
	}
	
	IEnumerator GetImage(ShopItem _item)
	{
		yield return _item.WaitImageLoading();
		
		imageProduct.sprite = _item.image;
		imageProduct.gameObject.SetActive(true);
	}
}
