/*
 * Builds a list of radio-order widgets by cloning a hidden template.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PrineFen.Shop;

public class UIRadioOrders : MonoBehaviour
{
	public UIRadioItem radioPrefab;
	
	private List<RadioOrderItem> _radioOrders;
	
	public List<RadioOrderItem> radioOrders
	{
		get
		{
			return _radioOrders;
		}
		set
		{
			_radioOrders = value;
			// Each order gets one active clone placed under the template's parent with the
			// template's local scale; the template itself is hidden in Awake, so only clones show.
			foreach (RadioOrderItem radio in _radioOrders)
			{
                UIRadioItem radioItem = UnityEngine.Object.Instantiate(radioPrefab);
				radioItem.radioItem = radio;
				
				radioItem.transform.SetParent(radioPrefab.transform.parent);
				radioItem.transform.localScale = radioPrefab.transform.localScale;
				
				radioItem.gameObject.SetActive(true);
			}
		}
	}
	
	void Awake()
	{
		radioPrefab.gameObject.SetActive(false);
	}
	
}
