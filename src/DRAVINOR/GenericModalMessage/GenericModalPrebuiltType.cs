/*
 * Lists the prebuilt variants of a generic modal: None, HC, SC, ShopError.
 */
using UnityEngine;

namespace DRAVINOR.GenericModalMessage{
	public enum GenericModalPrebuiltType{
		None, HC, SC, ShopError
	}
	
}
