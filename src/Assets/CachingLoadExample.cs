/*
 * Clears the Unity cache on start, then a coroutine waits for the cache to be ready, downloads or
 * reuses version 1 of an asset bundle, instantiates the named asset (or the main asset when the
 * name is empty), and logs whether that version is now cached.
 */
using UnityEngine;
using System;
using System.Collections;

public class CachingLoadExample : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		Caching.CleanCache();
		string prefabdlURL = "https://files.example/s/ASSET_PATH/Asset.unity3d.android.unity3d?dl=1&token_hash=YOUR_TOKEN_HASH";
		StartCoroutine(DownloadAndCache("Prefab/Detonator-Upwards", prefabdlURL, 1));
	}

	public IEnumerator DownloadAndCache(string assetName, string url, int version)
	{
		while (!Caching.ready)
			yield return null;

		using (WWW www = WWW.LoadFromCacheOrDownload(url, version))
		{
			yield return www;
			if (www.error != null)
			{
				throw new Exception("WWWダウンロードにエラーがありました:" + www.error);
			}

			AssetBundle bundle = www.assetBundle;
			if (assetName == string.Empty)
			{
				UnityEngine.Object.Instantiate(bundle.mainAsset);
			}
			else
			{
				UnityEngine.Object.Instantiate(bundle.LoadAsset(assetName));
			}
			// Passing false frees the bundle but keeps the objects loaded from it, so the instance
			// created above stays intact.
			bundle.Unload(false);
		}

		Debug.Log(Caching.IsVersionCached(url, version));
		Debug.Log("DownloadAndCache end");
	}
}
