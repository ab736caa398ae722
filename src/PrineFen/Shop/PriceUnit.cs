/*
 * Unit a shop price is expressed in, or undefined.
 */
using UnityEngine;

namespace PrineFen.Shop
{
	public enum  PriceUnit{
		realCurrency,
		hardCurrency,
		softCurrency,
		undefined
	}
}
