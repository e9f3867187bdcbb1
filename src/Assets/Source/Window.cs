/*
 * Base for UI windows: it keeps every awake instance in a static registry and animates showing and
 * hiding with one iTween value that runs from the current visibility to 1 or 0. Awake records the
 * panel's design alpha and the base object's position, then leaves the window inactive and
 * transparent. OnShowUpdateTween scales the alpha and slides the base object between that recorded
 * position and the position plus ShowOffset. m_IsShowed is true only from a finished show until a
 * hide starts, and the close and back handlers check it first. OpLockPanel.Process is called when
 * a show starts and after each show or hide finishes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ウィンドウ
/// </summary>
public abstract class Window : MonoBehaviour
{
    /// <summary>
    /// ウィンドウのパネル
    /// </summary>
    [SerializeField] private UIPanel m_WindowPanel;

    /// <summary>
    /// ウィンドウの開始・終了時に移動させるオブジェクト
    /// </summary>
    [SerializeField] private GameObject m_WindowBaseObject;

    /// <summary>
    /// 表示・非表示に使っている Coroutine 
    /// </summary>
    private Coroutine m_ShowHideCoroutine;

    /// <summary>
    /// 実態
    /// </summary>
    private static List<Window> s_Windows = new List<Window>();

    /// <summary>
    /// 表示され切っているかどうか
    /// </summary>
    private bool m_IsShowed;

    /// <summary>
    /// 次に表示させるウィンドウ
    /// </summary>
    private Window m_NextWindow;

    /// <summary>
    /// 表示時のウィンドウの明度
    /// </summary>
    private float m_WindowAlpha = 1.0f;

    /// <summary>
    /// 表示時のウィンドウのポジション
    /// </summary>
    private Vector3 m_WindowPos = Vector3.zero;

    /// <summary>
    /// 表示・非表示にかかる時間
    /// </summary>
    private float m_ShowTime = 0.15f;

    /// <summary>
    /// 表示・非表示時に、下に移動する量
    /// </summary>
    private Vector3 m_ShowOffset = new Vector3(0.0f, -50.0f, 0.0f);

    /// <summary>
    /// ウィンドウを検索します
    /// </summary>
    /// <typeparam name="T">検索対象の型</typeparam>
    /// <returns></returns>
    public static T FindWindow<T>() where T : Window
    {
        // Uses is, so a subclass of T also matches. Returns the first match in registration
        // (Awake) order, or null when none matches.
        for (int i = 0; i < s_Windows.Count; i++)
        {
            if (s_Windows[i] is T)
            {
                return (T)s_Windows[i];
            }
        }

        return null;
    }

    /// <summary>
    /// ウィンドウを検索します
    /// </summary>
    /// <typeparam name="T">検索対象の型</typeparam>
    /// <returns></returns>
    public static T[] FindWindows<T>() where T : Window
    {
        // Collects every registered window assignable to T, whether shown or hidden.
        List<T> list = new List<T>();
        for (int i = 0; i < s_Windows.Count; i++)
        {
            if (s_Windows[i] is T)
            {
                list.Add((T)s_Windows[i]);
            }
        }

        return list.ToArray();
    }

    /// <summary>
    /// ウィンドウを検索します
    /// </summary>
    /// <param name="type">検索対象の型</param>
    /// <returns></returns>
    public static Window FindWindow(System.Type type)
    {
        for (int i = 0; i < s_Windows.Count; i++)
        {
            // Compares exact runtime types, so unlike the generic form, a subclass of type does
            // not match.
            if (s_Windows[i].GetType() == type)
            {
                return s_Windows[i];
            }
        }

        return null;
    }

    /// <summary>
    /// ウィンドウを検索します
    /// </summary>
    /// <param name="type">検索対象の型</param>
    /// <returns></returns>
    public static Window[] FindWindows(System.Type type)
    {
        List<Window> list = new List<Window>();
        for (int i = 0; i < s_Windows.Count; i++)
        {
            if (s_Windows[i].GetType() == type)
            {
                list.Add(s_Windows[i]);
            }
        }

        return list.ToArray();
    }

    /// <summary>
    /// すべてのウィンドウを消す
    /// </summary>
    public static void HideAll()
    {
        // Hide itself does not change s_Windows, so the index loop visits each registered window;
        // windows already inactive return at once.
        for (int i = 0; i < s_Windows.Count; i++)
        {
            s_Windows[i].Hide();
        }
    }

    /// <summary>
    /// すべてのウィンドウを取得します
    /// </summary>
    /// <returns></returns>
    public static Window[] GetAllWindows()
    {
        // Returns a copy, so callers can iterate it while windows are added or removed.
        return s_Windows.ToArray();
    }

    /// <summary>
    /// Update処理前に呼び出される処理
    /// </summary>
    protected virtual void Awake()
    {
        // The alpha and position set in the scene are stored as the fully shown state that every
        // animation returns to.
        m_WindowAlpha = m_WindowPanel.alpha;
        m_WindowPos = m_WindowBaseObject.transform.localPosition;

        // The panel is made transparent and active while the root is deactivated, so Show only has
        // to activate the root and raise the alpha.
        m_WindowPanel.alpha = 0.0f;
        m_WindowPanel.gameObject.SetActive(true);
        gameObject.SetActive(false);

        // Registered while still inactive, so the Find methods and HideAll also see hidden
        // windows.
        s_Windows.Add(this);
        m_IsShowed = false;
    }

    /// <summary>
    /// GameObject破棄時に呼び出される処理
    /// </summary>
    protected virtual void OnDestroy()
    {
        m_NextWindow = null;

        // Removing on destroy keeps the Find methods from returning destroyed windows.
        s_Windows.Remove(this);
    }

    /// <summary>
    /// アクティブ時
    /// </summary>
    protected virtual void OnEnable()
    {
    }

    /// <summary>
    /// 非アクティブ時
    /// </summary>
    protected virtual void OnDisable()
    {
    }

    /// <summary>
    /// 最初のフレーム更新前に呼ばれる処理
    /// </summary>
    protected virtual void Start()
    {
    }

    /// <summary>
    /// フレーム更新時に呼ばれる処理
    /// </summary>
    protected virtual void Update()
    {
    }

    /// <summary>
    /// 更新します、呼ぶたびに中の情報が変わります
    /// </summary>
    public virtual void Refresh()
    {
    }

    #region Show/Hide
    /// <summary>
    /// 表示・非表示にかかる時間
    /// </summary>
    protected float ShowTime
    {
        get
        {
            return m_ShowTime;
        }

        set
        {
            m_ShowTime = value;
        }
    }

    /// <summary>
    /// 表示・非表示時に、下に移動する量
    /// </summary>
    protected Vector3 ShowOffset
    {
        get
        {
            return m_ShowOffset;
        }

        set
        {
            m_ShowOffset = value;
        }
    }

    /// <summary>
    /// ウィンドウを表示する
    /// </summary>
    public virtual void Show()
    {
        // A fully shown window needs nothing more. A window that is mid-hide is active but not
        // shown, so Show cancels the hide and fades back in from its current Alpha.
        if (gameObject.activeSelf && m_IsShowed) { return; }

        // Destroying the iTween components cancels any running show or hide tween, so its
        // oncomplete handler cannot fire later and undo this call.
        iTween[] tweens = GetComponentsInChildren<iTween>();
        for (int i = 0; i < tweens.Length; i++)
        {
            Destroy(tweens[i]);
        }

        // An inactive window starts just above zero; with m_WindowAlpha 1, Alpha then reads 0.001
        // and the tween runs from there to 1.
        if (!gameObject.activeSelf) { m_WindowPanel.alpha = 0.001f; }
        gameObject.SetActive(true);

        OpLockPanel.Process();

        // With a zero ShowTime, or a zero Time.deltaTime as while Time.timeScale is 0, the window
        // jumps straight to its shown state.
        if (m_ShowTime > 0.0f && Time.deltaTime > 0.0f)
        {
            // iTween calls OnShowUpdateTween and OnShowed by name, so renaming either method
            // silently stops the animation or its completion.
            iTween.ValueTo(
                gameObject,
                iTween.Hash(
                    "from", Alpha,
                    "to", 1,
                    "time", m_ShowTime,
                    "onupdate", "OnShowUpdateTween",
                    "oncomplete", "OnShowed"
                )
            );
        }
        else
        {
            OnShowed();
        }
    }

    /// <summary>
    /// 表示しているか
    /// </summary>
    public bool IsShowed
    {
        get { return m_IsShowed; }
    }

    /// <summary>
    /// ウィンドウを隠す
    /// </summary>
    public virtual void Hide()
    {
        // An inactive window is already hidden. Hiding mid-show cancels the show and fades out
        // from the current Alpha.
        if (!gameObject.activeSelf) { return; }

        iTween[] tweens = GetComponentsInChildren<iTween>();
        for (int i = 0; i < tweens.Length; i++)
        {
            Destroy(tweens[i]);
        }

        // Cleared before the fade starts, so the close and back handlers ignore clicks while the
        // window is hiding.
        m_IsShowed = false;

        if (m_ShowTime > 0.0f && Time.deltaTime > 0.0f)
        {
            iTween.ValueTo(
                gameObject,
                iTween.Hash(
                    "from", Alpha,
                    "to", 0,
                    "time", m_ShowTime,
                    "onupdate", "OnShowUpdateTween",
                    "oncomplete", "OnHided"
                )
            );
        }
        else
        {
            OnHided();
        }
    }

    /// <summary>
    /// 表示・非表示のアニメーションで呼ばれる
    /// </summary>
    /// <param name="value">イージング</param>
    private void OnShowUpdateTween(float value)
    {
        // value 0 means hidden and 1 fully shown. With m_WindowAlpha 1 and ShowOffset (0,-50,0),
        // value 0.5 gives alpha 0.5 and puts the base object 25 units below its resting position.
        m_WindowPanel.alpha = m_WindowAlpha * value;

        Vector3 to = m_WindowPos + m_ShowOffset;
        m_WindowBaseObject.transform.localPosition = Vector3.Lerp(to, m_WindowPos, value);
    }

    /// <summary>
    /// 表示し終わった後に呼ばれる処理
    /// </summary>
    protected virtual void OnShowed()
    {
        // Snaps to the recorded values, so the shown state is exact whether it was reached by
        // tween or directly.
        m_WindowPanel.alpha = m_WindowAlpha;
        m_WindowBaseObject.transform.localPosition = m_WindowPos;

        m_IsShowed = true;
        OpLockPanel.Process();
    }

    /// <summary>
    /// 非表示になった後に呼ばれる処理
    /// </summary>
    protected virtual void OnHided()
    {
        // Deactivating the root ends the hide; Show later reactivates it from alpha 0.001.
        gameObject.SetActive(false);
        m_IsShowed = false;

        OpLockPanel.Process();
    }

    /// <summary>
    /// 次に表示するウィンドウ
    /// </summary>
    public Window NextWindow
    {
        get
        {
            return m_NextWindow;
        }

        set
        {
            m_NextWindow = value;
        }
    }

    /// <summary>
    /// どれくらい明るいか
    /// </summary>
    public float Alpha
    {
        // Visibility relative to the recorded alpha: a panel at 0.4 with m_WindowAlpha 0.8 gives
        // 0.5. Show and Hide start their tweens from this value.
        get { return m_WindowPanel.alpha / m_WindowAlpha; }
    }
    #endregion

    #region UI Events
    /// <summary>
    /// 閉じるボタンを押すと呼ばれる処理
    /// </summary>
    public virtual void OnClickCloseButton()
    {
        // Ignores clicks during a show or hide animation and while hidden.
        if (!m_IsShowed) { return; }
        Hide();
    }

    /// <summary>
    /// 戻るボタンを押すと呼ばれる処理
    /// </summary>
    public virtual void OnClickBackButton()
    {
        if (!m_IsShowed) { return; }

        // The next window starts showing before this one starts hiding, so both animate at the
        // same time.
        if (NextWindow != null)
        {
            NextWindow.Show();
        }

        Hide();
    }
    #endregion
}
