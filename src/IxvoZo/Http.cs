using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace IxvoZo
{
    /// <summary>
    /// REST calls through WWW, each run as a coroutine on this object. A reply without a WWW error
    /// goes to the success callback, anything else (an error status, no connection) to the error
    /// callback, which gets no ResponsePackage.
    /// </summary>
    public class Http : InstantiatedSingleton<Http>
    {
        /// <summary>
        /// POSTs the JSON body with the given headers plus Content-Type: application/json.
        /// </summary>
        public void RESTCallWWWPOST(string url, Dictionary<string, string> headers, string json, NetworkWWWCallback onSuccess, NetworkErrorCallback onError)
        {
            StartCoroutine(_RESTCallWWWPOST(url, headers, json, onSuccess, onError));
        }

        private IEnumerator _RESTCallWWWPOST(string url, Dictionary<string, string> headers, string json, NetworkWWWCallback onSuccess, NetworkErrorCallback onError)
        {
            Dictionary<string, string> allHeaders = new Dictionary<string, string>(headers);
            allHeaders["Content-Type"] = "application/json";
            WWW www = new WWW(url, Encoding.UTF8.GetBytes(json), allHeaders);
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                onSuccess(www);
            }
            else
            {
                onError(www);
            }
        }
    }
}
