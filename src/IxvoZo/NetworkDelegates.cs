/*
 * Callback signatures for raw WWW results, errors with an optional ResponsePackage, and parsed
 * responses.
 */
using UnityEngine;

namespace IxvoZo {
	// Network Delegates
	public delegate void NetworkWWWCallback(WWW www);
	public delegate void NetworkErrorCallback(WWW www, ResponsePackage response = null);
	public delegate void NetworkCallback(object response, string json, ResponsePackage resp = null);
}
