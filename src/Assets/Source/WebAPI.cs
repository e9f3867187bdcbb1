/*
 * Runs each server call as a coroutine on one shared component. Every public static method starts
 * a coroutine on s_Instance. That coroutine builds a WWWApi request from a category, an action and
 * a positional string array, then polls it once per frame until it is done or errored. It copies
 * the reply's key/value fields into a result object and hands that to the callback; if the request
 * failed, the callback gets the defaults (status -1, message "connection error"). Saving and
 * loading also pass play data through zip files in a temporary cache folder, which is wiped on
 * every pause, resume and quit. A WebAPI component must have run Awake before any call, because
 * the static methods use s_Instance directly.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VOCADOL;
using Ionic.Zip;

/// <summary>
/// Web通信
/// </summary>
public class WebAPI : MonoBehaviour
{
    /// <summary>
    /// 実態
    /// </summary>
    private static WebAPI s_Instance;

    /// <summary>
    /// 実態
    /// </summary>
    public static WebAPI Instance
    {
        // Null until a WebAPI component runs Awake, and null again after that component is
        // destroyed; every static method below dereferences it.
        get { return s_Instance; }
    }

    /// <summary>
    /// 一時保存場所
    /// </summary>
    private string TempDir { get { return Application.temporaryCachePath + "/WebApiTemp/"; } }

    /// <summary>
    /// Update処理前に呼び出される処理
    /// </summary>
    private void Awake()
    {
        // The first instance to wake becomes the shared one, and any later instance removes
        // itself, so the static API is served by that first component.
        if (s_Instance == null)
        {
            s_Instance = this;
        }
        else
        {
            // Destroy(this) removes only this component; its GameObject and any other components
            // on it stay alive.
            Destroy(this);
            return;
        }
    }

    /// <summary>
    /// GameObject破棄時に呼び出される処理
    /// </summary>
    private void OnDestroy()
    {
        // Clears the shared reference only when the destroyed component is the registered one, so
        // destroying a duplicate leaves the live instance in place.
        if (s_Instance == this)
        {
            s_Instance = null;
        }
    }

    /// <summary>
    /// 最初のフレーム更新前に呼ばれる処理
    /// </summary>
    private void Start()
    {
    }

    #region API
    /// <summary>
    /// API結果
    /// </summary>
    public class ApiResult
    {
        /// <summary>
        /// メンテナンス中か
        /// </summary>
        public int maintenance;

        /// <summary>
        /// API成功フラグ
        /// </summary>
        public int status = -1;

        /// <summary>
        /// API結果
        /// </summary>
        public string message = "connection error";
    }

    /// <summary>
    /// バージョン確認API結果
    /// </summary>
    public class ApiVersionResult : ApiResult
    {
        /// <summary>
        /// アプリバージョン
        /// </summary>
        public string version;

        /// <summary>
        /// マスターのリビジョン
        /// </summary>
        public int revision;

        /// <summary>
        /// アップデートが必要か
        /// </summary>
        public bool update;
    }

    /// <summary>
    /// バージョン確認APIを呼びます
    /// </summary>
    /// <param name="resultCallback">結果が帰ってきた際に呼ばれるコールバック</param>
    public static void GetVersion(System.Action<ApiVersionResult> resultCallback)
    {
        // The coroutine belongs to s_Instance. If that component is destroyed, or its GameObject
        // is deactivated, before the reply arrives, the coroutine stops and the callback never
        // runs.
        s_Instance.StartCoroutine(s_Instance.VersionCoroutine(resultCallback));
    }

    /// <summary>
    /// バージョン確認APIを呼ぶコルーチン
    /// </summary>
    /// <param name="resultCallback">API結果が帰ってきた際に呼ぶコールバック</param>
    /// <returns></returns>
    IEnumerator VersionCoroutine(System.Action<ApiVersionResult> resultCallback)
    {
        // Starts from the ApiResult defaults (status -1, message "connection error", maintenance
        // 0); these reach the callback unchanged when the request errors.
        ApiVersionResult res = new ApiVersionResult();
        string os = "android";

        // Arguments are positional: app version, platform string, then the local time with its UTC
        // offset, which the zzzz specifier writes in a form such as +09:00.
        WWWApi api = new WWWApi("version", "version", new string[] { GameSettings.Instance.Version, os, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:sszzzz") }, null);
        // yield return null resumes the coroutine on the next frame, so the request's two flags
        // are checked once per frame until one of them turns true.
        while (!api.IsDone && !api.IsError)
        {
            yield return null;
        }

        // Fields are copied only when the request finished without error. Each key is optional, so
        // a key missing from the reply leaves its default value.
        if (api.IsDone && !api.IsError)
        {
            Dictionary<string, string> ret = api.RecieveData;
            if (ret.ContainsKey("status"))
            {
                // int.TryParse writes 0 when parsing fails, so a status key holding non-numeric
                // text such as "ok" replaces the default -1 with 0.
                int.TryParse(ret["status"], out res.status);
            }
            if (ret.ContainsKey("mes"))
            {
                res.message = ret["mes"];
            }
            if (ret.ContainsKey("maintenance"))
            {
                int.TryParse(ret["maintenance"], out res.maintenance);
            }
            if (ret.ContainsKey("version"))
            {
                res.version = ret["version"];
            }
            if (ret.ContainsKey("revision"))
            {
                // The revision is parsed the same way: if the text is missing it stays 0, and if
                // it is unparsable it becomes 0.
                int.TryParse(ret["revision"], out res.revision);
            }
            if (ret.ContainsKey("update"))
            {
                // bool.TryParse accepts only "true" or "false" text (in any case, with surrounding
                // spaces allowed); a value such as "1" leaves update false.
                bool.TryParse(ret["update"], out res.update);
            }
        }

        // The callback runs on both the success and the failure path. It runs inside the coroutine
        // on Unity's main thread, so it may touch scene objects.
        if (resultCallback != null)
        {
            resultCallback(res);
        }
    }

    /// <summary>
    /// ユーザー登録API結果
    /// </summary>
    public class ApiUserRegistResult : ApiResult
    {
        /// <summary>
        /// ユーザーID
        /// </summary>
        public string userId;

        /// <summary>
        /// パスワード
        /// </summary>
        public string password;
    }

    /// <summary>
    /// ユーザー登録APIを呼びます
    /// </summary>
    /// <param name="resultCallback">API結果が帰ってきた際に呼ぶコールバック</param>
    public static void RegistUser(System.Action<ApiUserRegistResult> resultCallback)
    {
        // Same fire-and-forget pattern: the result arrives only through the callback, on a later
        // frame.
        s_Instance.StartCoroutine(s_Instance.RegistUserCoroutine(resultCallback));
    }

    /// <summary>
    /// ユーザー登録APIを呼ぶコルーチン
    /// </summary>
    /// <param name="resultCallback">API結果が帰ってきた際に呼ぶコールバック</param>
    /// <returns></returns>
    IEnumerator RegistUserCoroutine(System.Action<ApiUserRegistResult> resultCallback)
    {
        ApiUserRegistResult res = new ApiUserRegistResult();

        // SystemInfo.deviceUniqueIdentifier is read at call time and sent as the second positional
        // value of the registration request.
        string key = SystemInfo.deviceUniqueIdentifier;

        // The request carries two positional values: a fixed string first, then the device
        // identifier.
        WWWApi api = new WWWApi("user", "regist", new string[] { "YOUR_APP_KEY", key }, null);
        while (!api.IsDone && !api.IsError)
        {
            yield return null;
        }

        // Only the common fields plus uid and pass are read; userId and password stay null if the
        // server omits them or the request fails.
        if (api.IsDone && !api.IsError)
        {
            Dictionary<string, string> ret = api.RecieveData;
            if (ret.ContainsKey("status"))
            {
                int.TryParse(ret["status"], out res.status);
            }
            if (ret.ContainsKey("mes"))
            {
                res.message = ret["mes"];
            }
            if (ret.ContainsKey("maintenance"))
            {
                int.TryParse(ret["maintenance"], out res.maintenance);
            }
            // The server's "uid" key maps to userId, and "pass" (below) maps to password.
            if (ret.ContainsKey("uid"))
            {
                res.userId = ret["uid"];
            }
            if (ret.ContainsKey("pass"))
            {
                res.password = ret["pass"];
            }
        }

        if (resultCallback != null)
        {
            resultCallback(res);
        }
    }
    
    /// <summary>
    /// メール情報の登録・更新・削除API結果
    /// </summary>
    public class ApiUserEmailResult : ApiResult
    {
        /// <summary>
        /// 本登録か
        /// </summary>
        public int preRegist;
    }

    /// <summary>
    /// メールアドレスを登録する
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="password"></param>
    /// <param name="email">メールアドレス</param>
    /// <param name="regist">仮登録(false:削除、true:登録)</param>
    /// <param name="ptype">引き継ぎコード種類(0:携帯機種変更、1:携帯本体修通、2：携帯修通変更、3～9：予備)</param>
    public static void UserEmail(string uid, string password, string email, bool regist, int ptype, System.Action<ApiUserEmailResult> resultCallback)
    {
        // The caller's arguments pass straight through to the coroutine; nothing is validated
        // here.
        s_Instance.StartCoroutine(s_Instance.UserEmailCoroutine(uid, password, email, regist, ptype, resultCallback));
    }

    /// <summary>
    /// メール情報の登録・更新・削除APIを呼ぶコルーチン
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="password"></param>
    /// <param name="email">メールアドレス</param>
    /// <param name="regist">仮登録(false:削除、true:登録)</param>
    /// <param name="ptype">引き継ぎコード種類(0:携帯機種変更、1:携帯本体修通、2：携帯修通変更、3～9：予備)</param>
    /// <returns></returns>
    IEnumerator UserEmailCoroutine(string uid, string password, string email, bool regist, int ptype, System.Action<ApiUserEmailResult> resultCallback)
    {
        ApiUserEmailResult res = new ApiUserEmailResult();

        // regist is sent as "1" or "0", and ptype as its decimal text, so ptype 2 travels as "2";
        // an email with regist false is still sent as given.
        WWWApi api = new WWWApi("user", "email", new string[] { uid, password, email, regist ? "1" : "0", ptype.ToString() }, null);
        while (!api.IsDone && !api.IsError)
        {
            yield return null;
        }

        if (api.IsDone && !api.IsError)
        {
            Dictionary<string, string> ret = api.RecieveData;
            if (ret.ContainsKey("status"))
            {
                int.TryParse(ret["status"], out res.status);
            }
            if (ret.ContainsKey("mes"))
            {
                res.message = ret["mes"];
            }
            if (ret.ContainsKey("maintenance"))
            {
                int.TryParse(ret["maintenance"], out res.maintenance);
            }
            if (ret.ContainsKey("preregist"))
            {
                // "preregist" is parsed as an integer; if the key is missing or unparsable,
                // preRegist stays or becomes 0.
                int.TryParse(ret["preregist"], out res.preRegist);
            }
        }

        if (resultCallback != null)
        {
            resultCallback(res);
        }
    }

    /// <summary>
    /// ユーザーの現在状況取得API結果
    /// </summary>
    public class ApiUserActiveStatusResult : ApiResult
    {
        /// <summary>
        /// アクティブ状態
        /// </summary>
        public int activeStatus;

        /// <summary>
        /// hash値
        /// </summary>
        public string hash;
    }

    /// <summary>
    /// ユーザーの現在状況取得API
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="password"></param>
    /// <param name="resultCallback"></param>
    public static void GetUserActiveStatus(string uid, string password, System.Action<ApiUserActiveStatusResult> resultCallback)
    {
        // Credentials are passed as given; the reply is read through ApiUserActiveStatusResult.
        s_Instance.StartCoroutine(s_Instance.GetUserActiveStatusCoroutine(uid, password, resultCallback));
    }

    /// <summary>
    /// ユーザーの現在状況取得APIを読びます
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="password"></param>
    /// <param name="resultCallback"></param>
    /// <returns></returns>
    IEnumerator GetUserActiveStatusCoroutine(string uid, string password, System.Action<ApiUserActiveStatusResult> resultCallback)
    {
        ApiUserActiveStatusResult res = new ApiUserActiveStatusResult();

        // Only uid and password are sent, in that order.
        WWWApi api = new WWWApi("user", "get_active_status", new string[] { uid, password }, null);
        while (!api.IsDone && !api.IsError)
        {
            yield return null;
        }

        if (api.IsDone && !api.IsError)
        {
            Dictionary<string, string> ret = api.RecieveData;
            if (ret.ContainsKey("status"))
            {
                int.TryParse(ret["status"], out res.status);
            }
            if (ret.ContainsKey("mes"))
            {
                res.message = ret["mes"];
            }
            if (ret.ContainsKey("maintenance"))
            {
                int.TryParse(ret["maintenance"], out res.maintenance);
            }
            // active_status and hash are copied only when present; otherwise activeStatus stays 0
            // and hash stays null.
            if (ret.ContainsKey("active_status"))
            {
                int.TryParse(ret["active_status"], out res.activeStatus);
            }
            if (ret.ContainsKey("hash"))
            {
                res.hash = ret["hash"];
            }
        }

        if (resultCallback != null)
        {
            resultCallback(res);
        }
    }

    /// <summary>
    /// 機種変更キャンセル登録・更新・削除API
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="password"></param>
    /// <param name="resultCallback"></param>
    public static void CancelChangeTerminal(string uid, string password, System.Action<ApiResult> resultCallback)
    {
        // The callback receives a plain ApiResult, so only status, message and maintenance carry
        // information.
        s_Instance.StartCoroutine(s_Instance.CancelChangeTerminalCoroutine(uid, password, resultCallback));
    }

    /// <summary>
    /// 機種変更キャンセル登録・更新・削除APIを呼ぶコルーチン
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="password"></param>
    /// <param name="resultCallback"></param>
    /// <returns></returns>
    IEnumerator CancelChangeTerminalCoroutine(string uid, string password, System.Action<ApiResult> resultCallback)
    {
        ApiResult res = new ApiResult();

        // Same two positional credentials as the status call, with the action
        // "cancel_change_terminal".
        WWWApi api = new WWWApi("user", "cancel_change_terminal", new string[] { uid, password }, null);
        while (!api.IsDone && !api.IsError)
        {
            yield return null;
        }

        // Only the three common fields are read from the reply.
        if (api.IsDone && !api.IsError)
        {
            Dictionary<string, string> ret = api.RecieveData;
            if (ret.ContainsKey("status"))
            {
                int.TryParse(ret["status"], out res.status);
            }
            if (ret.ContainsKey("mes"))
            {
                res.message = ret["mes"];
            }
            if (ret.ContainsKey("maintenance"))
            {
                int.TryParse(ret["maintenance"], out res.maintenance);
            }
        }

        if (resultCallback != null)
        {
            resultCallback(res);
        }
    }

    /// <summary>
    /// 機種変更完了登録・更新・削除API
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="password"></param>
    /// <param name="resultCallback"></param>
    public static void CompleteChangeTerminal(string uid, string password, System.Action<ApiResult> resultCallback)
    {
        // Like the cancel call, it returns only the common ApiResult fields.
        s_Instance.StartCoroutine(s_Instance.CompleteChangeTerminalCoroutine(uid, password, resultCallback));
    }

    /// <summary>
    /// 機種変更完了登録・更新・削除APIを呼ぶコルーチン
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="password"></param>
    /// <param name="resultCallback"></param>
    /// <returns></returns>
    IEnumerator CompleteChangeTerminalCoroutine(string uid, string password, System.Action<ApiResult> resultCallback)
    {
        ApiResult res = new ApiResult();

        // The action "complete_change_terminal" takes the same uid and password pair.
        WWWApi api = new WWWApi("user", "complete_change_terminal", new string[] { uid, password }, null);
        while (!api.IsDone && !api.IsError)
        {
            yield return null;
        }

        if (api.IsDone && !api.IsError)
        {
            Dictionary<string, string> ret = api.RecieveData;
            if (ret.ContainsKey("status"))
            {
                int.TryParse(ret["status"], out res.status);
            }
            if (ret.ContainsKey("mes"))
            {
                res.message = ret["mes"];
            }
            if (ret.ContainsKey("maintenance"))
            {
                int.TryParse(ret["maintenance"], out res.maintenance);
            }
        }

        if (resultCallback != null)
        {
            resultCallback(res);
        }
    }

    /// <summary>
    /// 課金履歴API結果
    /// </summary>
    public class ApiBillingPaidResult : ApiResult
    {
        /// <summary>
        /// 課金ID
        /// </summary>
        public int bid;
    }

    /// <summary>
    /// 課金履歴APIを呼びます
    /// </summary>
    /// <param name="uid">ユーザーID</param>
    /// <param name="password">パスワード</param>
    /// <param name="itemId">アイテムID</param>
    /// <param name="itemCount">アイテム数</param>
    /// <param name="price">支払金額</param>
    /// <param name="coinCount">支払いコイン数</param>
    /// <param name="resultCallback">API結果が帰ってきた際に呼ばれるコールバック</param>
    public static void Paid(string uid, string password, int itemId, int itemCount, int price, int coinCount, System.Action<ApiBillingPaidResult> resultCallback)
    {
        // All six values and the callback are captured by the coroutine when this method is
        // called.
        s_Instance.StartCoroutine(s_Instance.PaidCoroutine(uid, password, itemId, itemCount, price, coinCount, resultCallback));
    }

    /// <summary>
    /// 課金履歴APIを呼ぶコルーチン
    /// </summary>
    /// <param name="uid">ユーザーID</param>
    /// <param name="password">パスワード</param>
    /// <param name="itemId">アイテムID</param>
    /// <param name="itemCount">アイテム数</param>
    /// <param name="price">支払金額</param>
    /// <param name="coinCount">支払いコイン数</param>
    /// <param name="resultCallback">API結果が帰ってきた際に呼ぶコールバック</param>
    /// <returns></returns>
    IEnumerator PaidCoroutine(string uid, string password, int itemId, int itemCount, int price, int coinCount, System.Action<ApiBillingPaidResult> resultCallback)
    {
        ApiBillingPaidResult res = new ApiBillingPaidResult();
        
        // Seven positional values: the credentials, item id, item count, price, coin count and the
        // app version. For example, itemId 3, itemCount 1, price 120 and coinCount 0 are sent as
        // "3", "1", "120", "0".
        WWWApi api = new WWWApi("billing", "paid", new string[] { uid, password, itemId.ToString(), itemCount.ToString(), price.ToString(), coinCount.ToString(), GameSettings.Instance.Version }, null);
        while (!api.IsDone && !api.IsError)
        {
            yield return null;
        }

        if (api.IsDone && !api.IsError)
        {
            Dictionary<string, string> ret = api.RecieveData;
            if (ret.ContainsKey("status"))
            {
                int.TryParse(ret["status"], out res.status);
            }
            if (ret.ContainsKey("mes"))
            {
                res.message = ret["mes"];
            }
            if (ret.ContainsKey("maintenance"))
            {
                int.TryParse(ret["maintenance"], out res.maintenance);
            }
            if (ret.ContainsKey("bid"))
            {
                // bid stays 0 when the reply has no "bid" key or its value is not an integer.
                int.TryParse(ret["bid"], out res.bid);
            }
        }

        if (resultCallback != null)
        {
            resultCallback(res);
        }
    }

    /// <summary>
    /// プレイ状況の反映API引数
    /// </summary>
    public class ApiPlaydataUpdateParam
    {
        /// <summary>
        /// ユーザーID
        /// </summary>
        public string userID;

        /// <summary>
        /// パスワード
        /// </summary>
        public string password;

        /// <summary>
        /// プレイヤー用ユーザーID
        /// </summary>
        public string oldUserID;

        /// <summary>
        /// プレイヤー名
        /// </summary>
        public string nickName;

        /// <summary>
        /// プレイヤーレベル
        /// </summary>
        public int level;

        /// <summary>
        /// ユニット所持数
        /// </summary>
        public int unitCount;

        /// <summary>
        /// 武器所持数
        /// </summary>
        public int weponCount;

        /// <summary>
        /// エレメント所持数
        /// </summary>
        public int elementCount;

        /// <summary>
        /// 所持ゴールド
        /// </summary>
        public int gold;

        /// <summary>
        /// 現在クリア済みストーリー
        /// </summary>
        public string currentStage;

        /// <summary>
        /// プライイ時間（秒）
        /// </summary>
        public float playTime;

        /// <summary>
        /// ストーリー実施回数
        /// </summary>
        public int storyCount;

        /// <summary>
        /// 探索実施回数
        /// </summary>
        public int searchCount;

        /// <summary>
        /// バトル実施回数
        /// </summary>
        public int battleCount;

        /// <summary>
        /// 通常ガチャ実施回数
        /// </summary>
        public int normalGachaCount;

        /// <summary>
        /// レアガチャ実施回数
        /// </summary>
        public int rareGachaCount;

        /// <summary>
        /// イベントガチャ実施回数
        /// </summary>
        public int eventGachaCount;

        /// <summary>
        /// ユニット強化実施回数
        /// </summary>
        public int unitPowerUpCount;

        /// <summary>
        /// ユニット進化実施回数
        /// </summary>
        public int unitEvolutionCount;

        /// <summary>
        /// 武器製作実施回数
        /// </summary>
        public int weponCreationCount;

        /// <summary>
        /// ユニット分解実施回数
        /// </summary>
        public int unitDestructCount;

        /// <summary>
        /// 武器分解実施回数
        /// </summary>
        public int weponDestructCount;
    }

    /// <summary>
    /// プレイ状況の反映APIを呼びます
    /// </summary>
    /// <param name="param">プレイ状況</param>
    /// <param name="resultCallback">API結果が帰ってきた際に呼ばれるコールバック</param>
    public static void UpdatePlayData(ApiPlaydataUpdateParam param, System.Action<ApiResult> resultCallback)
    {
        // param is read when the coroutine's first step runs, which starts immediately inside
        // StartCoroutine; later changes to param do not affect this request.
        s_Instance.StartCoroutine(s_Instance.UpdatePlayDataCoroutine(param, resultCallback));
    }

    /// <summary>
    /// プレイ状況の反映APIを呼ぶコルーチン
    /// </summary>
    /// <param name="param">プレイ状況</param>
    /// <param name="resultCallback">API結果が帰ってきた際に呼ぶコールバック</param>
    /// <returns></returns>
    IEnumerator UpdatePlayDataCoroutine(ApiPlaydataUpdateParam param, System.Action<ApiResult> resultCallback)
    {
        ApiResult res = new ApiResult();

        // The array order is the order sent and differs from the field order in
        // ApiPlaydataUpdateParam: playTime comes before currentStage. Reordering these entries
        // changes which value lands in each position. The array ends with the app version and the
        // local time with its UTC offset.
        string[] p = new string[]{
            param.userID,
            param.password,
            param.oldUserID,
            param.nickName,
            param.level.ToString(),
            param.unitCount.ToString(),
            param.weponCount.ToString(),
            param.elementCount.ToString(),
            param.gold.ToString(),
            param.playTime.ToString(),
            param.currentStage,
            param.storyCount.ToString(),
            param.searchCount.ToString(),
            param.battleCount.ToString(),
            param.normalGachaCount.ToString(),
            param.rareGachaCount.ToString(),
            param.eventGachaCount.ToString(),
            param.unitPowerUpCount.ToString(),
            param.unitEvolutionCount.ToString(),
            param.weponCreationCount.ToString(),
            param.unitDestructCount.ToString(),
            param.weponDestructCount.ToString(),
            GameSettings.Instance.Version,
            System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:sszzzz"),
        };
        // The last constructor argument is null because this call attaches no file.
        WWWApi api = new WWWApi("playdata", "update", p, null);
        while (!api.IsDone && !api.IsError)
        {
            yield return null;
        }

        // Only the common fields are read; the call has no data of its own to return.
        if (api.IsDone && !api.IsError)
        {
            Dictionary<string, string> ret = api.RecieveData;
            if (ret.ContainsKey("status"))
            {
                int.TryParse(ret["status"], out res.status);
            }
            if (ret.ContainsKey("mes"))
            {
                res.message = ret["mes"];
            }
            if (ret.ContainsKey("maintenance"))
            {
                int.TryParse(ret["maintenance"], out res.maintenance);
            }
        }

        if (resultCallback != null)
        {
            resultCallback(res);
        }
    }

    /// <summary>
    /// プレイ状況保存APIの結果
    /// </summary>
    public class ApiPlaydataSaveResult : ApiResult
    {
        /// <summary>
        /// hash値
        /// </summary>
        public string hash;
    }

    /// <summary>
    /// プレイ状況保存APIを呼びます
    /// </summary>
    /// <param name="userID">ユーザーID</param>
    /// <param name="password">パスワード</param>
    /// <param name="translation">引き継ぎコードを書き出すか</param>
    /// <param name="resultCallback">API結果が帰ってきた際に呼ばれるコールバック</param>
    public static void SavePlayData(string userID, string password, bool translation, string path, System.Action<ApiPlaydataSaveResult> resultCallback)
    {
    	Debug.Log("Test Path:"+path);
        // path is the folder to upload, not a file; SavePlayDataCoroutine zips its contents first.
        s_Instance.StartCoroutine(s_Instance.SavePlayDataCoroutine(userID, password, translation, path, resultCallback));
    }

    /// <summary>
    /// プレイ状況保存APIを呼ぶコルーチン
    /// </summary>
    /// <param name="userID">ユーザーID</param>
    /// <param name="password">パスワード</param>
    /// <param name="translation">引き継ぎコードを書き出すか</param>
    /// <param name="resultCallback">API結果が帰ってきた際に呼ぶコールバック</param>
    /// <returns></returns>
    IEnumerator SavePlayDataCoroutine(string userID, string password, bool translation, string path, System.Action<ApiPlaydataSaveResult> resultCallback)
    {
        // hash stays null unless the server returns one.
        ApiPlaydataSaveResult res = new ApiPlaydataSaveResult();

		// The cache folder must exist before the zip can be written into it, because a pause or
		// quit wipe, or a first run, may leave it missing.
		if(!System.IO.Directory.Exists(TempDir)){
			System.IO.Directory.CreateDirectory(TempDir);
			Debug.Log(TempDir);
		}
        // gameData を zip 圧縮する
        string zipFile = TempDir + "/User.zip";
        // path is resolved to an absolute folder and its files are packed into User.zip. An
        // exception here ends the coroutine before any request is made or callback is called.
        CreateZipFile(System.IO.Path.GetFullPath(path),zipFile);
        Debug.Log("web start");
        // Unlike the other calls, the last argument is a file path: the zip sent with this
        // request. translation is sent as "1" or "0".
        WWWApi api = new WWWApi("playdata", "save", new string[] { userID, password, translation ? "1" : "0", GameSettings.Instance.Version }, zipFile);
        while (!api.IsDone && !api.IsError)
        {
            yield return null;
        }

        // The reply is read like the other calls, adding an optional "hash" key.
        if (api.IsDone && !api.IsError)
        {
            Dictionary<string, string> ret = api.RecieveData;
            if (ret.ContainsKey("status"))
            {
                int.TryParse(ret["status"], out res.status);
            }
            if (ret.ContainsKey("mes"))
            {
                res.message = ret["mes"];
            }
            if (ret.ContainsKey("maintenance"))
            {
                int.TryParse(ret["maintenance"], out res.maintenance);
            }
            if (ret.ContainsKey("hash"))
            {
                res.hash = ret["hash"];
            }
        }
        Debug.Log("web end");
        // The callback runs while User.zip still exists; the file is removed only after the
        // callback returns.
        if (resultCallback != null)
        {
            resultCallback(res);
        }
		// Deleting by the fixed name removes the zip made at the start of this coroutine, unless a
		// later save has since rewritten the same path.
		System.IO.File.Delete(zipFile);
        Debug.Log("all end");
    }

    /// <summary>
	/// Zip圧縮する.
	/// </summary>
	/// <param name='dirName'>
	///圧縮するディレクトリ
	/// </param>
	/// <param name='zipFileName'>
	///新規作成するZipファイル
	/// </param>
	public void CreateZipFile(string dirName, string zipFileName){
			Debug.Log ("dirName:"+dirName);
			Debug.Log ("zipFileName:"+zipFileName);
			// Zipファイルを新規作成する
		Debug.Log("zip:1");
        // Entry names are written as UTF-8, the same encoding UnZipFile reads with.
        System.Text.Encoding enc = System.Text.Encoding.GetEncoding("UTF-8");
		Debug.Log("enc" + enc.ToString());
        Debug.Log("zip:1.5");
        ZipFile zip = new ZipFile(enc);
        Debug.Log("zip:2");
        // With Skip, a file that cannot be read is left out instead of throwing, so the archive
        // may hold fewer files than the folder.
        zip.ZipErrorAction = ZipErrorAction.Skip;            // エラー時スキップ

        // The call below adds files matching *.* from dirName at the archive root (empty archive
        // path). Its final false argument turns off recursion into subfolders, so only the
        // top-level files are added.
        Debug.Log("zip:3");
        // 取得したディレクトリを再帰的に圧縮する
        zip.AddSelectedFiles("name = *.*", dirName+"/", string.Empty, false);
		Debug.Log ("zip:4");
        // Nothing is written to disk until Save; the archive goes to zipFileName.
        zip.Save(zipFileName);
		Debug.Log("zip:end");
	}

	/// <summary>
	/// Extracts each entry of the zip into exportDirectoryName, overwriting existing files. Entries
	/// that fail, or whose resolved target lies outside that folder, are skipped.
	/// </summary>
	public static void UnZipFile(string zipFileName, string exportDirectoryName){
		ZipFile zip = new ZipFile(zipFileName, System.Text.Encoding.GetEncoding("utf-8"));
		zip.ZipErrorAction = ZipErrorAction.Skip;
		
		// baseDir is the absolute export folder, used as the prefix every extracted path must
		// begin with.
		string baseDir = System.IO.Path.GetFullPath(exportDirectoryName);
		string separator = System.IO.Path.DirectorySeparatorChar.ToString();
		// The trailing separator makes the prefix test exact. Without it, a base of /tmp/a would
		// also accept /tmp/ab/file.
		if (!baseDir.EndsWith(separator))
		{
			baseDir += separator;
		}
		
		foreach(ZipEntry entry in zip)
		{
			// Combine followed by GetFullPath resolves ".." segments, so an entry named ../x
			// resolves to the parent of baseDir and fails the check below.
			string targetPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(baseDir, entry.FileName));
			if (!targetPath.StartsWith(baseDir, System.StringComparison.Ordinal))
			{
				continue;
			}
			// Set per entry so that files left by an earlier extraction into the same folder are
			// replaced without an exception.
			entry.ExtractExistingFile = ExtractExistingFileAction.OverwriteSilently;
			// Extract recreates the entry's stored subfolders beneath exportDirectoryName.
			entry.Extract(exportDirectoryName);
		}
    }

    /// <summary>
    /// プレイ状況取得APIの結果
    /// </summary>
    public class ApiPlaydataLoadResult : ApiResult
    {
        /// <summary>
        /// 取得したファイル名
        /// </summary>
        public string[] files;
    }

    /// <summary>
    /// プレイ状況取得APIを呼びます
    /// </summary>
    /// <param name="hash">hash値</param>
    /// <param name="translation">引き継ぎコードか</param>
    /// <param name="resultCallback">API結果が帰ってきた際に呼ばれるコールバック</param>
    public static void LoadPlayData(string hash, bool translation, System.Action<ApiPlaydataLoadResult> resultCallback)
    {
        // hash identifies the stored play data to fetch; translation is sent as "1" or "0".
        s_Instance.StartCoroutine(s_Instance.LoadPlayDataCoroutine(hash, translation, resultCallback));
    }

    /// <summary>
    /// プレイ状況取得APIを呼ぶコルーチン
    /// </summary>
    /// <param name="hash">hash値</param>
    /// <param name="translation">引き継ぎコードか</param>
    /// <param name="resultCallback">API結果が帰ってきた際に呼ぶコールバック</param>
    /// <returns></returns>
    IEnumerator LoadPlayDataCoroutine(string hash, bool translation, System.Action<ApiPlaydataLoadResult> resultCallback)
    {
        ApiPlaydataLoadResult res = new ApiPlaydataLoadResult();

        // Two positional values: the hash, then the translation flag.
        WWWApi api = new WWWApi("playdata", "load", new string[] { hash, translation ? "1" : "0"}, null);

        // Each load uses its own zip, named by the local time to the second as a 14-digit stamp,
        // for example TempDir plus that stamp plus ".zip".
        string zipFile = TempDir + System.DateTime.Now.ToString("yyyyMMddHHmmss")+".zip";
        // dirName is a folder next to the zip with the same stem and a trailing slash; the archive
        // is unpacked there.
        string dirName = System.IO.Path.GetDirectoryName(zipFile) + "/" + System.IO.Path.GetFileNameWithoutExtension(zipFile) + "/";
        while (!api.IsDone && !api.IsError)
        {
            yield return null;
        }

        if (api.IsDone && !api.IsError)
        {
            // A reply under 256 bytes is read as key/value status fields. Anything larger is
            // treated as the zip payload, and its status is set locally instead of parsed.
            if (api.Size < 256)
            {
                Dictionary<string, string> ret = api.RecieveData;
                if (ret.ContainsKey("status"))
                {
                    int.TryParse(ret["status"], out res.status);
                }
                if (ret.ContainsKey("mes"))
                {
                    res.message = ret["mes"];
                }
                if (ret.ContainsKey("maintenance"))
                {
                    int.TryParse(ret["maintenance"], out res.maintenance);
                }
            }
            else
            {
                // Both folders are created only on the zip path, so the cleanup below finds them
                // only when a payload arrived.
                if (!System.IO.Directory.Exists(TempDir))
                {
                    System.IO.Directory.CreateDirectory(TempDir);
                }
                if (!System.IO.Directory.Exists(dirName))
                {
                    System.IO.Directory.CreateDirectory(dirName);
                }
                try
                {
					// The raw reply bytes become the zip file and are unpacked into dirName.
					// GetFiles then lists the full paths of every extracted file, subfolders
					// included.
					System.IO.File.WriteAllBytes(zipFile, api.RawData);
					UnZipFile(zipFile, dirName);
	                string[] files = System.IO.Directory.GetFiles(dirName, "*", System.IO.SearchOption.AllDirectories);
	                // A successful unpack reports status 0, "ok" and no maintenance, since no
	                // server fields were parsed.
	                res.status = 0;
	                res.message = "ok";
	                res.maintenance = 0;
	                res.files = files;
				}
                catch
                {
                    // Any write, unpack or listing exception becomes status 1 and "ng", and files
                    // stays null.
                    res.status = 1;
                    res.message = "ng";
                    res.maintenance = 0;
                }
            }
        }

        // On the zip path the callback gets res.files; on every other path files is null.
        if (resultCallback != null)
        {
            resultCallback(res);
        }

        // The extracted folder and the zip are deleted right after the callback returns, so the
        // paths in res.files are usable only inside the callback; read or copy them there.
        try
        {
            // On the small-reply or error path dirName was never created, so Delete throws and the
            // empty catch absorbs it; the zip delete is then skipped.
            System.IO.Directory.Delete(dirName, true);
            System.IO.File.Delete(zipFile);
        }
        catch
        {
        }
    }
    #endregion

    #region TempDir
    /// <summary>
    /// アプリのSUSPENDでTempさくじょ
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        // pauseStatus is ignored, so the folder is wiped both when the app is paused and when it
        // resumes. This includes any zip or extraction folder a running save or load is still
        // using.
        ClearTempDir();
    }

    /// <summary>
    /// アプリ終了時にTempさくじょ
    /// </summary>
    private void OnApplicationQuit()
    {
        // Same wipe on quit, so no temporary zip or extracted data outlives the session.
        ClearTempDir();
    }

    /// <summary>
    /// Tempフォルダを空っぽにして消す
    /// </summary>
    private void ClearTempDir()
    {
        // Deletes the whole cache folder with its contents, then recreates it empty. Exceptions,
        // such as a file still open, are swallowed, and the recreate step is then skipped.
        try
        {
            if (System.IO.Directory.Exists(TempDir))
            {
                System.IO.Directory.Delete(TempDir, true);
            }
            System.IO.Directory.CreateDirectory(TempDir);
        }
        catch
        {
        }
    }
    #endregion

    #region プレゼント
    /// <summary>
    /// プレゼントAPIのデータ型
    /// </summary>
    public class PresentData
    {
        /// <summary>
        /// プレゼントid
        /// </summary>
        public int pid;

        /// <summary>
        /// プレゼントidに結び付くアイテム
        /// </summary>
        public int item_id;

        /// <summary>
        /// アイテムの数
        /// </summary>
        public int item_count;

        /// <summary>
        /// プレゼントタイトル(50文字制限あり)
        /// </summary>
        public string title;

        /// <summary>
        /// プレゼント内容(メッセージ)(255文字制限あり)
        /// </summary>
        public string message;
    }

    /// <summary>
    /// プレゼントID確認APIの結果
    /// </summary>
    public class ApiCheckPresentResult : ApiResult
    {
        /// <summary>
        /// プレゼント情報
        /// </summary>
        public PresentData[] presents = new PresentData[0];
    }

    /// <summary>
    /// プレゼントID確認APIを呼びます
    /// </summary>
    /// <param name="uid">ユーザーID</param>
    /// <param name="password">パスワード</param>
    /// <param name="gotPresents">所持しているプレゼントid</param>
    /// <param name="resultCallback">API結果が帰ってきた際に呼ばれるコールバック</param>
    public static void CheckPresent(string uid, string password, int[] gotPresents, System.Action<ApiCheckPresentResult> resultCallback)
    {
        // gotPresents must be non-null, because the coroutine reads its Length.
        s_Instance.StartCoroutine(s_Instance.CheckPresentCoroutine(uid, password, gotPresents, resultCallback));
    }

    /// <summary>
    /// プレゼントID確認APIを呼ぶコルーチン
    /// </summary>
    /// <param name="uid">ユーザーID</param>
    /// <param name="password">パスワード</param>
    /// <param name="gotPresents">所持しているプレゼントid</param>
    /// <param name="resultCallback">API結果が帰ってきた際に呼ぶコールバック</param>
    /// <returns></returns>
    IEnumerator CheckPresentCoroutine(string uid, string password, int[] gotPresents, System.Action<ApiCheckPresentResult> resultCallback)
    {
        // presents starts as an empty array, so callers can loop over it even when the request
        // failed or the reply had no "presents" key.
        ApiCheckPresentResult res = new ApiCheckPresentResult();

        // Owned present ids are sent as one comma-joined string led by "0": {5, 8} becomes
        // "0,5,8", and an empty array sends "0".
        string presents = "0";
        for (int i = 0; i < gotPresents.Length; i++)
        {
            presents = presents + "," + gotPresents[i];
        }

        // The platform string is fixed and sent as the fourth positional value.
        string os = "android";

        WWWApi api = new WWWApi("present", "check", new string[] { uid, password, presents, os, GameSettings.Instance.Version }, null);
        while (!api.IsDone && !api.IsError)
        {
            yield return null;
        }

        if (api.IsDone && !api.IsError)
        {
            // This call reads RecieveStringData, where every other call in this class reads
            // RecieveData.
            Dictionary<string, string> ret = api.RecieveStringData;
            if (ret.ContainsKey("status"))
            {
                int.TryParse(ret["status"], out res.status);
            }
            if (ret.ContainsKey("mes"))
            {
                res.message = ret["mes"];
            }
            if (ret.ContainsKey("presents"))
            {
                List<PresentData> pres = new List<PresentData>();
                // ToCharArray turns ";;" into a set of separator characters, so the text splits at
                // every ';'. For example, "1|10|2|T|M;;2|11|1|T|M" yields the first record, an
                // empty string, then the second record.
                string[] ss = ret["presents"].Split(";;".ToCharArray());
                for (int i = 0; i < ss.Length; i++)
                {
                    // Each record is pid|item_id|item_count|title|message. A piece that does not
                    // split into exactly five parts is dropped: the empty strings from the double
                    // separator, and any record whose title or message contains '|'.
                    string[] sp = ss[i].Split("|".ToCharArray());
                    if (sp.Length == 5)
                    {
                        PresentData p = new PresentData();
                        // Unparsable numeric parts become 0 instead of dropping the record.
                        int.TryParse(sp[0], out p.pid);
                        int.TryParse(sp[1], out p.item_id);
                        int.TryParse(sp[2], out p.item_count);
                        p.title = sp[3];
                        p.message = sp[4];
                        pres.Add(p);
                    }
                }
                // Replaces the empty default only when the key exists, even if every record was
                // dropped.
                res.presents = pres.ToArray();
            }
            if (ret.ContainsKey("maintenance"))
            {
                int.TryParse(ret["maintenance"], out res.maintenance);
            }
        }

        if (resultCallback != null)
        {
            resultCallback(res);
        }
    }
    #endregion
}
