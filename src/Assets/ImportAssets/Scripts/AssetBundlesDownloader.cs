using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// アセットバンドルをダウンロードしてキャッシュする
/// </summary>
public class AssetBundlesDownloader
{
    private string m_ServerPath;
    private string m_BundleName;
    private AssetBundlesManager.ErrorDelegete m_OnError;
    private AssetBundle m_AssetBundle;

    public Coroutine Coroutine { get; set; }
    public bool IsDone { get; private set; }
    public bool IsError { get; private set; }
    public string ErrorString { get; private set; }

    public AssetBundlesDownloader(string serverPath, string bundleName, AssetBundlesManager.ErrorDelegete onError)
    {
        m_ServerPath = serverPath;
        m_BundleName = bundleName;
        m_OnError = onError;
    }

    public IEnumerator Download()
    {
        // A time stamp down to the second is appended as a query, so calls made in different
        // seconds use different URLs; the cache version passed is always 1.
        using (WWW www = WWW.LoadFromCacheOrDownload(
            m_ServerPath + m_BundleName + "?dateTime=" + DateTime.Now.ToString("yyyyMMddHHmmss"), 1))
        {
            yield return www;

            // On error IsDone stays false and only IsError is set, so a caller waiting on IsDone
            // alone never finishes; the callback receives the same error text.
            if (www.error != null)
            {
                ErrorString = www.error;
                IsError = true;
                if (m_OnError != null)
                {
                    m_OnError(ErrorString);
                }
                yield break;
            }

            m_AssetBundle = www.assetBundle;
            IsDone = true;
        }
    }

    public AssetBundle GetAssetBundle(int index)
    {
        return m_AssetBundle;
    }

    public string GetAssetBundleName(int index)
    {
        return m_BundleName;
    }

    public void Unload()
    {
        // Only drops this reference; the bundle is not unloaded here.
        m_AssetBundle = null;
    }
}
