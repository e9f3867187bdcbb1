/*
 * Keeps a registry of asset bundle entries keyed by name and fills it in one of two ways, chosen
 * by a game setting: by syncing with a server-hosted list, or from lists stored under Resources.
 * On the server path, CheckUpdate compares the saved tab-separated list with the server's copy and
 * evicts changed bundles from the Unity cache. It then downloads changed bundles through up to 50
 * concurrent downloaders to record their asset names and checksums, and finally saves the new list
 * and version. GetAssetBundleRef later loads requested bundles, reference-counting each entry so
 * overlapping callers share one load. CheckUpdate sets the version and revision that every server
 * path is built from, so it must run before bundles are requested.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AssetBundlesManager : MonoBehaviour
{
    public class AssetBundles
    {
        public string name;
        public DateTime lastWriteTime;
    }

    /// <summary>
    /// Set by the first component to wake; any later instance destroys only its own component,
    /// leaving the first as Instance.
    /// </summary>
    static private AssetBundlesManager s_Instance;
    static public AssetBundlesManager Instance { get { return s_Instance; } }

    /// <summary>
    /// Base URL uses the production URL only when ServerType is PRODUCTION_SERVER; any other value
    /// selects the test URL.
    /// </summary>
    public string ASSETBUNDLES_SERVER_URL
    {
        get
        {
            if (VOCADOL.GameSettings.Instance.ServerType == VOCADOL.GameSettings.ASSETBUNDLES_SERVER.PRODUCTION_SERVER)
            {
                return VOCADOL.GameSettings.Instance.ProductionServerURL + "assetbundles/";
            }
            else
            {
                return VOCADOL.GameSettings.Instance.TestServerURL + "assetbundles/";
            }
        }
    }

	/// <summary>
	/// Set to true once either sync path has rebuilt m_AssetBundles and reached its completion
	/// step.
	/// </summary>
	private bool m_IsCached = false;
    public bool IsCached { get { return m_IsCached; } }

    /// <summary>
    /// Blocks overlapping CheckUpdate calls and doubles as the abort flag inside the download loop;
    /// only the server path sets it.
    /// </summary>
    private bool m_IsProcess = false;
    private string m_Version = string.Empty;
    private int m_Revision = 0;

    /// <summary>
    /// Rebuilt from scratch on every sync, so entries obtained earlier from GetAssetBundleRef
    /// belong to the old registry after a resync.
    /// </summary>
    private Dictionary<string, AssetBundleRef> m_AssetBundles = new Dictionary<string, AssetBundleRef>();

    /// <summary>
    /// Progress callbacks receive (items done, total items).
    /// </summary>
    public delegate void CheckUpdateDelegate(int count,int total);
    public delegate void ErrorDelegete(string error);
    public delegate void EventDelegate(AssetBundleRef[] assetBundleRefs);

    private void Awake()
    {
        if (s_Instance != null)
        {
            Destroy(this);
        }
        else
        {
            s_Instance = this;
        }
    }

    private void OnDestroy()
    {
        if (s_Instance == this)
        {
            s_Instance = null;
        }
    }

    void Start()
	{
	}

    /// <summary>
    /// If a server-path sync is still running, reports through onError and returns before touching
    /// the stored version. Otherwise it stores version and revision first, because GetServerPath
    /// reads them when the coroutine starts.
    /// </summary>
    public void CheckUpdate(string version, int revision,
      CheckUpdateDelegate onStart = null,
      CheckUpdateDelegate onProcess = null,
      CheckUpdateDelegate onComplete = null, ErrorDelegete onError = null)
    {
        if (m_IsProcess == true)
        {
            if (onError != null)
            {
                onError("すでにアップデートが起動しています");
            }
            return;
        }
        m_Version = version;
        m_Revision = revision;
        if (VOCADOL.GameSettings.Instance.IsUseResources == false)
        {
            m_IsProcess = true;
            StartCoroutine(DownloadAndCacheAllAssetBundles(onStart, onProcess, onComplete, onError));
        }
        else
        {
            StartCoroutine(DownloadAndCacheAllResources(onStart, onProcess, onComplete, onError));
        }
    }
    
    // 全バンドルのダウンロードとキャッシュ
    private IEnumerator DownloadAndCacheAllAssetBundles(CheckUpdateDelegate onStart,
      CheckUpdateDelegate onProcess, CheckUpdateDelegate onComplete, ErrorDelegete onError)
    {
        // ダウンロードの最大速度を引き上げます
        int targetFrameRate = Application.targetFrameRate;
        // The original rate is saved so it can be restored after the download loop, whether the
        // loop succeeds or a downloader fails.
        Application.targetFrameRate = 0;

        // The t1..t9 timestamps are logged as per-phase durations once the sync completes.
        float t1 = Time.realtimeSinceStartup;

        // キャッシュの初期化を待つ
        while (!Caching.ready)
            yield return null;

        float t2 = Time.realtimeSinceStartup;

        var platform = Application.platform;
        if (platform == RuntimePlatform.WindowsPlayer)
            platform = RuntimePlatform.Android;

        // 現時点のassetbundle.txtをロード
        string assetBundleText = string.Empty;
        // If the saved list is missing or fails to parse, the catch leaves bundlesDic empty, so
        // every server bundle counts as new and nothing is evicted.
        Dictionary<string, ulong> bundlesDic = new Dictionary<string, ulong>();
        Dictionary<string, ulong> newBundlesDic = new Dictionary<string, ulong>();
        try
        {
            assetBundleText = Define.ReadText(App.Instance.SAVEDATA_DIRECTORYNAME + "/assetbundles.txt");
            bundlesDic = ParseAssetBundlesList(assetBundleText);
        }
        catch { }
        
        float t3 = Time.realtimeSinceStartup;

        // Unload済みのアセットバンドルのAssetBundleRefを削除
        foreach (var v in m_AssetBundles)
        {
            // Every loaded bundle is unloaded before the registry is cleared, so no bundle from
            // the previous sync stays loaded.
            v.Value.UnloadBundle();
        }
        m_AssetBundles.Clear();
        
        float t4 = Time.realtimeSinceStartup;


        // 新assetbundle.txtのダウンロード
        string serverPath = GetServerPath();
        string[] clearList = null;
        string[] loadList = null;
        // The timestamp query gives each request a distinct URL, so an intermediate cached copy of
        // the list is not reused.
        using (WWW www = new WWW(serverPath + "assetbundles.txt?dateTime=" + DateTime.Now.ToString("yyyyMMddHHmmss")))
        {
            yield return www;

            // エラーチェック
            if (www.error != null)
            {
                if (onError != null)
                {
                    onError(www.error);
                }
                // The registry was already cleared above, so after this failure it stays empty
                // until a later sync succeeds.
                m_IsProcess = false;
                yield break;
            }

            // リストの比較
            string text = www.text;
            newBundlesDic = ParseAssetBundlesList(text);
            // Example: old {a:1, b:2} and new {a:1, b:3, c:0} give clearList [b] and loadList [b,
            // c]; a stays cached untouched.
            CompareAssetBundleList(bundlesDic, newBundlesDic, out loadList, out clearList);

            // AssetBundleRefの作成
            foreach (KeyValuePair<string, ulong> v in newBundlesDic)
            {
                // Entries are created for every server bundle, but only bundles in loadList get
                // assetNames and crc filled below; unchanged bundles keep null assetNames here.
                AssetBundleRef assetRef = new AssetBundleRef(v.Key);
                assetRef.assetNames = null;
                assetRef.bundle = null;
                m_AssetBundles.Add(v.Key, assetRef);
            }

            // The new list text is held back and written to disk only after every download
            // succeeds.
            assetBundleText = text;
        }

        float t5 = Time.realtimeSinceStartup;

        // キャッシュのクリア
        if (clearList.Length > 10)
        {
            // 削除が10個を超える時は全てクリアする
            ClearCache();
        }
        else
        {
            for (int i = 0; i < clearList.Length; i++)
            {
                // Each stale bundle is requested with fixed version and crc arguments of 1,
                // waiting for one request to finish before starting the next.
                using (WWW www = WWW.LoadFromCacheOrDownload(
                    serverPath + clearList[i] + "?dateTime=" + DateTime.Now.ToString("yyyyMMddMMmmss"),
                    1, 1))
                {
                    yield return www;
                }
            }
        }
        
        float t6 = Time.realtimeSinceStartup;

        // ダウンロードの実行
        if (onStart != null)
        {
            // onStart reports the number of bundles to download, while onProcess and onComplete
            // report against the size of the full server list.
            onStart(0, loadList.Length);
        }

        float t7 = Time.realtimeSinceStartup;

        int loadedCount = 0;
        // Fixed pool of 50 download slots; a null slot is free, so at most 50 downloads run at
        // once.
        AssetBundlesDownloader[] downloaders = new AssetBundlesDownloader[50];
        m_IsProcess = true;
        {
            // バンドルのダウンロードとキャッシュ
            int i = 0;
            // Each frame first collects finished or failed downloaders, then starts new ones in
            // free slots, then yields.
            while (loadedCount < loadList.Length)
            {
                // 終了チェック
                for (int j = 0; j < downloaders.Length; j++)
                {
                    if (downloaders[j] != null)
                    {
                        if (downloaders[j].IsDone == true)
                        {
                            // アセットバンドル名取得
                            AssetBundle bundle = downloaders[j].GetAssetBundle(0);
                            string bundleName = downloaders[j].GetAssetBundleName(0);
                            AssetBundleRef assetRef = null;
                            m_AssetBundles.TryGetValue(bundleName, out assetRef);
                            assetRef.assetNames = bundle.GetAllAssetNames();
                            assetRef.crc = newBundlesDic[bundleName];

                            // 使い終わったら破棄
                            bundle.Unload(false);
                            bundle = null;
                            downloaders[j].Unload();
                            downloaders[j] = null;
                            ++loadedCount;
                        }
                        else if (downloaders[j].IsError == true)
                        {
                            // 他が終わっていないかチェック	
                            for (int k = 0; k < downloaders.Length; k++)
                            {
                                if (downloaders[k] != null)
                                {
                                    if (downloaders[k].Coroutine != null)
                                    {
                                        StopCoroutine(downloaders[k].Coroutine);
                                        downloaders[k].Coroutine = null;
                                    }
                                    downloaders[k].Unload();
                                }
                            }

                            if (onError != null)
                            {
                                onError(downloaders[j].ErrorString);
                            }
                            m_IsProcess = false;
                            break;
                        }
                    }
                }

                // エラー処理
                if (!m_IsProcess)
                    break;

                if (onProcess != null)
                {
                    onProcess(loadedCount, newBundlesDic.Count);
                }

                // ダウンロードの開始
                if (i < loadList.Length)
                {
                    for (int j = 0; j < downloaders.Length; j++)
                    {
                        if (i >= loadList.Length)
                            break;

                        if (downloaders[j] == null)
                        {
                            downloaders[j] = new AssetBundlesDownloader(serverPath, loadList[i], null);
                            downloaders[j].Coroutine = StartCoroutine(downloaders[j].Download());
                            ++i;
                        }
                    }
                }

                yield return null;
            }
        }
        // After a failure the frame rate is restored, but the list and version are not saved, so
        // the next sync compares against the old list again.
        if (!m_IsProcess)
        {
            Application.targetFrameRate = targetFrameRate;
            yield break;
        }
        
        float t8 = Time.realtimeSinceStartup;

        // キャッシュ完了
        m_IsCached = true;

        if (onComplete != null)
        {
            onComplete(loadedCount, newBundlesDic.Count);
        }

        float t9 = Time.realtimeSinceStartup;

        Debug.Log("Downloading Time1 = " + (t2 - t1));
        Debug.Log("Downloading Time2 = " + (t3 - t2));
        Debug.Log("Downloading Time3 = " + (t4 - t3));
        Debug.Log("Downloading Time4 = " + (t5 - t4));
        Debug.Log("Downloading Time5 = " + (t6 - t5));
        Debug.Log("Downloading Time6 = " + (t7 - t6));
        Debug.Log("Downloading Time7 = " + (t8 - t7));
        Debug.Log("Downloading Time8 = " + (t9 - t8));
        Debug.Log("Downloading TotalTime = " + (t9 - t1));

        // ダウンロードの最大速度を元に戻す
        Application.targetFrameRate = targetFrameRate;

        // バージョンを保存する
        Define.WriteText(App.Instance.SAVEDATA_DIRECTORYNAME + "/assetbundles.txt", assetBundleText);
        App.Instance.SaveAsserBundleVersion(m_Version, m_Revision);
        
        m_IsProcess = false;
    }

    /// <summary>
    /// Builds the registry from lists bundled in Resources instead of downloading. Names and crcs
    /// come from one list, and each bundle's asset names come from a text asset with one name per
    /// line.
    /// </summary>
    private IEnumerator DownloadAndCacheAllResources(CheckUpdateDelegate onStart, CheckUpdateDelegate onProcess,
      CheckUpdateDelegate onComplete, ErrorDelegete onError)
    {
        float t = Time.realtimeSinceStartup;

        // バージョンファイルの取得
        Dictionary<string, ulong> bundlesDic = new Dictionary<string, ulong>();
        try
        {
            UnityEngine.Object o = Resources.Load("AssetBundles/assetbundles.txt");
            // If Load returns null, ToString throws and the catch leaves bundlesDic empty,
            // producing an empty registry that still counts as cached.
            string txt = o.ToString();
            bundlesDic = ParseAssetBundlesList(txt);
        }
        catch { }

        
        // Unload済みのアセットバンドルのAssetBundleRefを削除
        foreach (var v in m_AssetBundles)
        {
            v.Value.UnloadBundle();
        }
        m_AssetBundles.Clear();

        // AssetBundleRefの作成
        List<string> loadList = new List<string>();
        foreach (KeyValuePair<string, ulong> v in bundlesDic)
        {
            AssetBundleRef assetRef = new AssetBundleRef(v.Key);
            assetRef.assetNames = null;
            assetRef.bundle = null;
            m_AssetBundles.Add(v.Key, assetRef);
            loadList.Add(v.Key);
        }

        if (onStart != null)
        {
            onStart(0, loadList.Count);
        }

        // バンドルのダウンロードとキャッシュ
        int count = 0;
        for (int i = 0; i < loadList.Count; i++)
        {
            // assetNamesを取得
            AssetBundleRef assetRef = null;
            m_AssetBundles.TryGetValue(loadList[i], out assetRef);
            UnityEngine.Object o = Resources.Load("AssetBundles/" + loadList[i] + ".txt");
            // A bundle without its own text asset keeps null assetNames and no crc.
            if (o != null)
            {
                string txt = o.ToString().Trim();
                assetRef.assetNames = txt.Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
                assetRef.crc = bundlesDic[loadList[i]];
            }

            ++count;
            if (onProcess != null)
            {
                onProcess(count, loadList.Count);
            }

            // Yields at i = 0, 30, 60 and so on, spreading the work across frames.
            if (i % 30 == 0)
                yield return null;
        }

        // キャッシュ完了
        m_IsCached = true;

        if (onComplete != null)
        {
            onComplete(count, loadList.Count);
        }

        float t2 = Time.realtimeSinceStartup;
        Debug.Log("Downloading Time = " + (t2 - t));
    }


    void OnDisable()
    {
    }

    /// <summary>
    /// Every platform except iPhone uses the Android folder. Example: version "1.0", revision 3 on
    /// Android gives ASSETBUNDLES_SERVER_URL + "1.0/3/Android/".
    /// </summary>
    private string GetServerPath()
    {
        string platformName = string.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
            platformName = "Android";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            platformName = "iOS";
        }
        else
        {
            platformName = "Android";
        }

        string serverURL = ASSETBUNDLES_SERVER_URL + m_Version + "/" + m_Revision + "/" + platformName + "/";

        return serverURL;
    }

    /// <summary>
    /// The chosen coroutine calls onComplete with one entry per requested name, in request order.
    /// </summary>
    public void GetAssetBundleRef(string[] bundleNames, EventDelegate onComplete, ErrorDelegete onError)
    {
        if (VOCADOL.GameSettings.Instance.IsUseResources == false)
        {
            StartCoroutine(GetAssetBundleRefCoroutine(bundleNames, onComplete, onError));
        }
        else
        {
            StartCoroutine(GetResourceCoroutine(bundleNames, onComplete, onError));
        }
    }

    // AssetBundleの参照の取得
    public IEnumerator GetAssetBundleRefCoroutine(string[] bundleNames, EventDelegate onComplete, ErrorDelegete onError)
    {
        // The first requester of an entry (refCount 0) increments the count and loads the bundle.
        // A later requester increments and waits until the bundle appears or the count falls back
        // to 0, meaning the load failed, and then retries that name. An entry that is already
        // loaded is returned without incrementing refCount. Processing stops at the first name
        // missing from the registry.
        AssetBundleRef[] assetRefs = new AssetBundleRef[bundleNames.Length];

        while (!Caching.ready)
            yield return null;

        string serverPath = GetServerPath();

        for (int i = 0; i < bundleNames.Length; i++)
        {
            //	同じバンドルが参照中ならスキップ
            if (m_AssetBundles.TryGetValue(bundleNames[i], out assetRefs[i]))
            {
                if (assetRefs[i].refCount > 0 && assetRefs[i].bundle != null)
                    continue;
            }
            else
            {
                assetRefs[i] = null;
                if (onError != null)
                {
                    onError("could not found assetbundle " + bundleNames[i]);
                }
                yield break;
            }

            if (assetRefs[i].refCount == 0)
            {
                assetRefs[i].refCount++;

                using (WWW www = WWW.LoadFromCacheOrDownload(
                     serverPath + bundleNames[i] + "?dateTime=" + DateTime.Now.ToString("yyyyMMddMMmmss"),
                    1))
                {
                    yield return www;

                    // A download error aborts only if no bundle has been attached yet; the count
                    // is undone so waiting requesters see the failure.
                    if (www.error != null)
                    {
                        if (assetRefs[i] == null || assetRefs[i].bundle == null)
                        {
                            assetRefs[i].refCount--;
                            if (onError != null)
                            {
                                onError(www.error);
                            }
                            yield break;
                        }
                    }

                    // Any exception while reading the bundle leaves bundle null, which the check
                    // below turns into a decrement and an error.
                    try
                    {
                        AssetBundle bundle = www.assetBundle;
                        if (m_AssetBundles.TryGetValue(bundleNames[i], out assetRefs[i]))
                        {
                            assetRefs[i].assetNames = bundle.GetAllAssetNames();
                            assetRefs[i].bundle = bundle;
                        }
                    }
                    catch { }

                    if (assetRefs[i] != null && assetRefs[i].bundle == null)
                    {
                        assetRefs[i].refCount--;
                        if (onError != null)
                        {
                            onError("could not load assetbundle " + bundleNames[i]);
                        }
                        yield break;
                    }
                }
            }
            else
            {
                assetRefs[i].refCount++;
                // Polls each frame; i-- makes the loop retry the same name, so this requester
                // becomes the next loader.
                while (true)
                {
                    if (assetRefs[i].bundle != null)
                        break;

                    //	ダウンロードに失敗しているかチェック
                    if (assetRefs[i].refCount == 0)
                    {
                        i--;
                        break;
                    }
                    yield return null;
                }
            }
        }

        if (onComplete != null)
        {
            onComplete(assetRefs);
        }
    }

    // リソースフォルダからAssetBundle相当の情報を取得する
    public IEnumerator GetResourceCoroutine(string[] bundleNames, EventDelegate onComplete, ErrorDelegete onError)
    {
        // Returns the entries built by the Resources sync without loading anything; a name missing
        // from the registry leaves null in that slot of the array.
        AssetBundleRef[] assetRefs = new AssetBundleRef[bundleNames.Length];

        while (!Caching.ready)
            yield return null;

        string serverPath = GetServerPath();

        // リソースからアセットバンドル相当の情報を取得
        for (int i = 0; i < bundleNames.Length; i++)
        {
            //	同じバンドルが参照中ならスキップ
            if (m_AssetBundles.TryGetValue(bundleNames[i], out assetRefs[i]))
            {
                if (assetRefs[i].bundle != null)
                    continue;
            }
            else
            {
                //	アセットバンドルに含まれていない場合は処理しない
                continue;
            }
            if (m_AssetBundles.TryGetValue(bundleNames[i], out assetRefs[i]))
            {
            }
        }

        if (onComplete != null)
        {
            onComplete(assetRefs);
        }
    }

    // AssetBundleRef参照の開放
    private void UnloadAssetBundle(AssetBundleRef assetRef)
    {
        // Does nothing for a null entry or one whose bundle is not loaded.
        if ((assetRef == null) || (assetRef.bundle == null))
            return;

        assetRef.UnloadBundle();
    }

    // 全AssetBundle名の取得
    public string[] GetAllAssetBundleNames()
    {
        // Names come out in the dictionary's enumeration order.
        string[] output = new string[m_AssetBundles.Count];

        int i = 0;

        foreach (KeyValuePair<string, AssetBundleRef> iKey in m_AssetBundles)
        {
            output[i++] = iKey.Key;
        }

        return output;
    }

    /// <summary>
    /// Lines are split on newlines and fields on tabs, with empty fields dropped. A line with fewer
    /// than two fields is skipped, one with exactly two stores 0, and one with three or more stores
    /// the second field parsed as ulong. Example: "a\tb" gives a:0 and "a\t42\tx" gives a:42. A
    /// duplicate name or a non-numeric second field throws.
    /// </summary>
    private Dictionary<string, ulong> ParseAssetBundlesList(string txt)
    {
        string[] buf = txt.Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
        Dictionary<string, ulong> assetBundlesDic = new Dictionary<string, ulong>();
        for (int i = 0; i < buf.Length; i++)
        {
            string[] str = buf[i].Split("\t".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
            if (str.Length < 2)
                continue;

            if (str.Length == 2)
            {
                assetBundlesDic.Add(str[0], (ulong)0);
            }
            else
            {
                assetBundlesDic.Add(str[0], ulong.Parse(str[1]));
            }
        }
        return assetBundlesDic;
    }

    /// <summary>
    /// A bundle is cleared if it was dropped from the new list or its value changed, and loaded if
    /// it is new or its value changed; a changed bundle lands in both lists.
    /// </summary>
    private void CompareAssetBundleList(Dictionary<string, ulong> oldList, Dictionary<string, ulong> newList,
        out string[] loadList, out string[] clearList)
    {
        var loadListSet = new List<string>();
        var clearListSet = new List<string>();
        ulong value;

        foreach (KeyValuePair<string, ulong> bundle in oldList)
        {
            if (newList.TryGetValue(bundle.Key, out value) == false || value != bundle.Value)
            {
                clearListSet.Add(bundle.Key);
            }
        }

        foreach (KeyValuePair<string, ulong> bundle in newList)
        {
            if (oldList.TryGetValue(bundle.Key, out value) == false || value != bundle.Value)
            {
                loadListSet.Add(bundle.Key);
            }
        }

        loadList = loadListSet.ToArray();
        clearList = clearListSet.ToArray();
    }

    /// <summary>
    /// Deleting the saved list makes the next sync treat every bundle as new, matching the emptied
    /// cache; errors from the delete are ignored.
    /// </summary>
    public void ClearCache()
    {
        try
        {
            // assetbundle.txtを削除
            System.IO.File.Delete(App.Instance.SAVEDATA_DIRECTORYNAME + "/assetbundles.txt");
        }
        catch { }

        // キャッシュのクリア
        Caching.CleanCache();
    }
}
