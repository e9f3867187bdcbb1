/*
 * Holds one bundle's name, its loaded AssetBundle and a reference count. Assets come from the
 * bundle when one is loaded and from Resources otherwise, and UnloadBundle unloads the bundle only
 * once the count reaches zero.
 */
using UnityEngine;

/// <summary>
/// AssetBundlesManagerが管理するアセットバンドルの参照
/// </summary>
public class AssetBundleRef
{
    public string bundleName;
    public string[] assetNames;
    public AssetBundle bundle;
    public ulong crc;
    public int refCount;

    public AssetBundleRef(string bundleName)
    {
        this.bundleName = bundleName;
    }

    /// <summary>
    /// アセットを読み込む（バンドルがなければResources/AssetBundles/<バンドル名>/から）
    /// </summary>
    /// <param name="name">アセット名</param>
    /// <param name="isUnload">読み込み後にバンドルを解放するか</param>
    public T LoadAsset<T>(string name, bool isUnload = false) where T : Object
    {
        T asset;
        if (bundle != null)
        {
            asset = bundle.LoadAsset(name, typeof(T)) as T;
        }
        else
        {
            // ChangeExtension(name, null) strips the extension because Resources.Load paths take
            // none; for example, "adv/a.txt" becomes AssetBundles/<bundleName>/adv/a.
            asset = Resources.Load("AssetBundles/" + bundleName + "/" + System.IO.Path.ChangeExtension(name, null), typeof(T)) as T;
        }

        if (isUnload)
        {
            UnloadBundle();
        }
        return asset;
    }

    /// <summary>
    /// 参照を解放し、参照がなくなったらバンドルをアンロードする
    /// </summary>
    public void UnloadBundle()
    {
        // The count never goes below zero, so if it is already 0 a loaded bundle is unloaded on
        // the first call.
        if (refCount > 0)
        {
            refCount--;
        }
        if (refCount == 0 && bundle != null)
        {
            // Unload(false) keeps assets already loaded from the bundle alive while the bundle
            // itself is freed.
            bundle.Unload(false);
            bundle = null;
        }
    }
}
