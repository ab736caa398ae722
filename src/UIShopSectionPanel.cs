/*
 * Builds one shop section: setting section writes the title, then clones the hidden banner and
 * item templates once per entry.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using PrineFen.Shop;

public class UIShopSectionPanel : MonoBehaviour
{
	
	public Text title;
	public UIShopBannerItem bannerPrefab;
	public UIShopItem itemPrefab;
	
	private ShopSection _section;
	
	public ShopSection section
	{
		get
		{
			return _section;
		}
		set
		{
			_section = value;
			
			title.text = _section.title;
			
			// Banners are inserted from the template's sibling index onward, keeping their order;
			// with the template at index 2 and three banners, they take 2, 3 and 4 and the
			// template moves to 5.
			Int32 siblingIndex = bannerPrefab.transform.GetSiblingIndex();
			
			foreach (ShopItem banner in _section.banners)
			{
				UIShopBannerItem bannerItem = UnityEngine.Object.Instantiate(bannerPrefab);
				bannerItem.item = banner;
				bannerItem.transform.localScale = bannerPrefab.transform.localScale; 
				
				bannerItem.transform.SetParent(bannerPrefab.transform.parent, false);
				bannerItem.gameObject.SetActive(true);
				bannerItem.transform.SetSiblingIndex(siblingIndex);
				siblingIndex = siblingIndex + 1;
			}
			
			foreach (ShopItem item in _section.items)
			{
				UIShopItem itemItem = UnityEngine.Object.Instantiate(itemPrefab);
				// Item is assigned while the clone is still inactive, so its Start finds the item
				// set.
				itemItem.item = item;
				itemItem.transform.localScale = itemPrefab.transform.localScale;
				
				itemItem.transform.SetParent(itemPrefab.transform.parent, false);
				itemItem.gameObject.SetActive(true);
			}
		}
	}
	
	void Awake()
	{
		bannerPrefab.gameObject.SetActive(false);
		itemPrefab.gameObject.SetActive(false);
	}
}
