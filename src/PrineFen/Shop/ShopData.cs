/*
 * Shop catalog deserialized from JSON by Unity's JsonUtility: ShopData holds sections, each with
 * banner and item lists of ShopItem. ApplyItem charges an item's price to the user's hard or soft
 * currency and credits any currency it grants; WaitImageLoading is a coroutine that fills the
 * item's sprite from a URL or a Resources path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PrineFen.Shop
{
	[System.Serializable]
	public class RadioOrderItem
	{
		public string type;

		public string rarity;

		public int qta;
	}

	[System.Serializable]
	public class ShopItem
	{
		public string id;

		public bool isOffer;

		public string expire;

		public Money price;

		public string title;

		public string description;

		public string urlImage;

		public Money currencyToAdd;

		public List<RadioOrderItem> radioOrders;

		public ItemType type = ItemType.Local;

		public Sprite image;

		public void ApplyItem()
		{
			// A price is charged as a negative addition: a hard-currency price of 50 calls
			// AddHardCurrency(-50), and any other unit charges nothing.
			if (price.unit != PriceUnit.undefined)
			{
				switch (price.unit)
				{
				case PriceUnit.hardCurrency:
					IxvoZo.InstantiatedSingleton<UserState>.Instance.AddHardCurrency(-price.IntQta);
					break;
				case PriceUnit.softCurrency:
					IxvoZo.InstantiatedSingleton<UserState>.Instance.AddSoftCurrency(-price.IntQta);
					break;
                 }
			}
			// Credits only when a positive quantity is set; a null currencyToAdd or a qta of 0
			// grants nothing.
			if (currencyToAdd != null && currencyToAdd.qta > 0f)
			{
				switch (currencyToAdd.unit)
				{
				case PriceUnit.hardCurrency:
					IxvoZo.InstantiatedSingleton<UserState>.Instance.AddHardCurrency(currencyToAdd.IntQta);
					break;
				case PriceUnit.softCurrency:
					IxvoZo.InstantiatedSingleton<UserState>.Instance.AddSoftCurrency(currencyToAdd.IntQta);
					break;
				}

			}
			if (radioOrders != null && radioOrders.Count > 0)
			{
				foreach (RadioOrderItem roi in radioOrders)
				{
				}
			}
		}

		public IEnumerator WaitImageLoading()
		{
			if (image != null)
			{
				yield return null;
			}
			else
			{
				// Paths that start with http after trimming are downloaded; anything else is
				// loaded, untrimmed, as a Resources path.
				if (urlImage.Trim().StartsWith("http"))
				{
					WWW www = new WWW(urlImage);
					yield return www;
					if (www.texture != null)
					{
						// The sprite covers the whole texture, with its pivot at the centre.
						image = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
					}
				}
				else
				{
					image = Resources.Load<Sprite>(urlImage);
				}
			}
		}
	}

	[System.Serializable]
	public class ShopSection
	{
		public string title;

		public ItemType sectionType = ItemType.Local;

		public List<ShopItem> banners = new List<ShopItem>();

		public List<ShopItem> items = new List<ShopItem>();
	}

	[System.Serializable]
	public class ShopData
	{
		public static string localCurrency = "$";

		public List<ShopSection> sections = new List<ShopSection>();

		public ShopData()
		{
		}

		public ShopData(string jsonString)
		{
			UnityEngine.JsonUtility.FromJsonOverwrite(jsonString, this);
		}

		public ShopItem GetItemById(string id)
		{
			// Find the shop item in the loaded models could be more optimized with a dictionary.
			foreach (PrineFen.Shop.ShopSection section in sections)
			{
				// Only the items lists are searched, not banners; the first matching id wins, and
				// null is returned when none matches.
				foreach (PrineFen.Shop.ShopItem item in section.items)
				{
					if (item.id == id)
					{
						return item;
					}
				}
			}
			return null;
		}
	}

}
