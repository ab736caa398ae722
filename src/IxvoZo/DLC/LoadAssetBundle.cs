using System.Collections;
using System;
using UnityEngine;

namespace IxvoZo.DLC
{
	class LoadAssetBundle : MonoBehaviour
	{
		public string	downloadBundleName;
		[HideInInspector]
		public AssetBundle	assetBundle = null;

		
		/// <summary>
		/// Clears assetBundle first so Update does not act on an earlier bundle during the
		/// download. A matching url and version can be served from the cache.
		/// </summary>
		public IEnumerator DownloadAssetBundle(string url, int version)
		{
			assetBundle = null;
			
			while (!Caching.ready)
				yield return null;
			
			// Start a download of the given URL
			using (var www = WWW.LoadFromCacheOrDownload(url, version))
			{
				// Wait for download to complete
				yield return www;
				
				// assetbundle handling
				if (www.error != null)
					throw new Exception("WWW download:" + www.error);
				
				assetBundle = www.assetBundle;
			}
		}

		// Use this for initialization
		void Start () {
			StartCoroutine(DownloadAssetBundle(downloadBundleName, 1));
		}
		
		// Update is called once per frame
		void Update () {
			if (assetBundle != null){
				GetComponent<MeshRenderer>().material.mainTexture = assetBundle.LoadAsset<Texture>("test1.jpg");
				// Cleared after use, so the texture is assigned once per download.
				assetBundle = null;
			}
		}
	}
}
