/*
 * Turns AssetBundlesManager.GetAssetBundleRef's callbacks into a coroutine. Load requests one
 * bundle and yields each frame until either callback sets m_IsDone. An error leaves the refs
 * unset, so GetAssetBundle then returns null.
 */
using System.Collections;

/// <summary>
/// AssetBundlesManagerからアセットバンドルの参照を取得する
/// </summary>
public class AssetBundlesLoader
{
    private string m_BundleName;
    private AssetBundlesManager.ErrorDelegete m_OnError;
    private AssetBundleRef[] m_AssetBundleRefs = null;
    private bool m_IsDone = false;

    public AssetBundlesLoader(string bundleName, AssetBundlesManager.ErrorDelegete onError = null)
    {
        m_BundleName = bundleName;
        m_OnError = onError;
    }

    public IEnumerator Load()
    {
        m_IsDone = false;
        AssetBundlesManager.Instance.GetAssetBundleRef(new string[] { m_BundleName }, OnComplete, OnError);
        while (!m_IsDone)
        {
            yield return null;
        }
    }

    public AssetBundleRef GetAssetBundle(int index)
    {
        // index is not checked against the length of the returned array.
        return m_AssetBundleRefs != null ? m_AssetBundleRefs[index] : null;
    }

    private void OnComplete(AssetBundleRef[] assetBundleRefs)
    {
        m_AssetBundleRefs = assetBundleRefs;
        m_IsDone = true;
    }

    private void OnError(string error)
    {
        // The flag is set before the optional callback, so Load's loop ends even when no error
        // callback was given.
        m_IsDone = true;
        if (m_OnError != null)
        {
            m_OnError(error);
        }
    }
}
