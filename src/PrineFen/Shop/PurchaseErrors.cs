/*
 * Purchase failure codes, from unavailable purchasing and user cancellation to NoHC and
 * InvalidReceipt.
 */
using UnityEngine;

using UnityEngine.Purchasing;

namespace PrineFen.Shop
{
	public enum PurchaseErrors
	{
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		SignatureInvalid,
		UserCancelled,
		PaymentDeclined,
		Unknow,
		NoHC,
		InvalidReceipt
	}

}
