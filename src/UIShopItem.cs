/*
 * Shop item card. Setting item fills the title, price, optional currency bonus and offer banner,
 * and passes the item to the child purchase button. Start waits for the image, then replaces the
 * loading spinner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using IxvoZo;

using PrineFen.Shop;

public class UIShopItem : MonoBehaviour
{
	
	public Text title;
	public Image banner;
	public UICurrency buyButton;
	public Image imageProduct;
	public UICurrency currency;
	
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
			
			title.text = Translate.l(_item.title);
			buyButton.currency = item.price;
			// The bonus widget shows only when a currency is present with a non-zero quantity.
			if(item.currencyToAdd != null && item.currencyToAdd.qta != 0)
			{
				currency.gameObject.SetActive(true);
				currency.currency = item.currencyToAdd;
			}
			else
			{
				currency.gameObject.SetActive(false);
			}
			banner.gameObject.SetActive(item.isOffer);
			
			GetComponentInChildren<UIPurchaseButton>().item = _item;
		}
	}
	
	protected virtual void Start()
	{
		// _item must be set before Start runs, as UIShopSectionPanel does by assigning it before
		// activating the clone.
		StartCoroutine(GetImage(_item));
	}
	
	IEnumerator GetImage(ShopItem _item)
	{
		yield return _item.WaitImageLoading();
		
		imageProduct.sprite = _item.image;
		imageProduct.enabled = true;

		Destroy(GetComponentInChildren<LoadingSpinner>().gameObject) ;
	}
}
