/*
 * Classifies shop items as either Store or Local.
 */
using UnityEngine;

namespace PrineFen.Shop
{
	public enum  ItemType{
		Store,
		Local
	}

}
