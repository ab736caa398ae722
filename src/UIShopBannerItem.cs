/*
 * Shop banner card: reuses the base item setup, then hides the currency widget and shows the
 * item's expiry text.
 */
using UnityEngine;
using UnityEngine.UI;

using PrineFen.Shop;
using IxvoZo;

public class UIShopBannerItem : UIShopItem
{
	[SerializeField]public Text expire;
	
	public override ShopItem item
	{
		get
		{
			return base.item;
		}
		set
		{
			base.item = value;
			
			currency.gameObject.SetActive(false);
			expire.text = item.expire;
		}
	}
}
