/*
 * Abstract base for screens switched by SceneManager. Every instance adds itself to a static list
 * on Awake and starts inactive, and FindScene looks one up by its exact runtime type. Subclasses
 * hook into Setup, the Loading coroutine (whose default only marks IsLoaded), Show and Hide. Show
 * reactivates the object and any children hidden by HideChildren, then fades in before OnShowed;
 * Hide fades out, and OnHided deactivates it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// シーン（SceneManagerで切り替える画面の基底クラス）
/// </summary>
public abstract class Scene : MonoBehaviour
{
	/// <summary>
	/// 実態
	/// </summary>
	private static List<Scene> s_Scenes = new List<Scene>();

	/// <summary>
	/// 表示・非表示のフェード時間
	/// </summary>
	private const float FADE_TIME = 0.5f;

	private bool m_IsShowed = false;

	/// <summary>
	/// HideChildrenで隠した子
	/// </summary>
	private List<GameObject> m_HiddenChildren = new List<GameObject>();

	/// <summary>
	/// ロードが完了したか
	/// </summary>
	public bool IsLoaded { get; protected set; }

	/// <summary>
	/// 切り替え時にロードシーンを表示するか
	/// </summary>
	public bool IsShowLoadingScene { get; protected set; }

	/// <summary>
	/// 表示しているか（Showから非表示が完了するまでtrue）
	/// </summary>
	public bool IsShowed { get { return m_IsShowed; } }

	public static int TotalSceneCount { get { return s_Scenes.Count; } }

	public static Scene GetScene(int index)
	{
		return s_Scenes[index];
	}

	public static T FindScene<T>() where T : Scene
	{
		return FindScene(typeof(T)) as T;
	}

	public static Scene FindScene(System.Type type)
	{
		// The match is on the exact type, so a subclass of the requested type is not found; the
		// first registered match wins.
		return s_Scenes.Find(s => s.GetType() == type);
	}

	public static void ReleaseScene(Scene scene)
	{
		s_Scenes.Remove(scene);
		// Removal here is repeated by OnDestroy, and removing a missing entry is harmless.
		Destroy(scene.gameObject);
	}

	protected virtual void Awake()
	{
		s_Scenes.Add(this);
		// Deactivated at once so the scene stays hidden until Show.
		gameObject.SetActive(false);
	}

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
	}

	protected virtual void OnDestroy()
	{
		s_Scenes.Remove(this);
	}

	/// <summary>
	/// パラメータを受け取る
	/// </summary>
	public virtual void Setup(SceneParameter param)
	{
	}

	/// <summary>
	/// 表示前のロード処理
	/// </summary>
	public virtual IEnumerator Loading(LoadingScene loadingScene)
	{
		// Overrides that do not call base must set IsLoaded themselves.
		IsLoaded = true;
		yield break;
	}

	/// <summary>
	/// フェードインで表示する
	/// </summary>
	public virtual void Show()
	{
		ShowChildren();
		// OnShowed runs only when the fade-in completes.
		Fade.Instance.FadeIn(FADE_TIME, OnShowed);
	}

	/// <summary>
	/// フェードアウトで隠す
	/// </summary>
	public virtual void Hide()
	{
		// IsShowed stays true during the fade-out until OnHided runs.
		Fade.Instance.FadeOut(FADE_TIME, OnHided);
	}

	/// <summary>
	/// 即座に表示する（フェードインは行われない）
	/// </summary>
	protected void ShowImmediate()
	{
		ShowChildren();
		// A zero-length fade lifts the fade at once, and OnShowed is called directly instead of as
		// a callback.
		Fade.Instance.FadeIn(0.0f);
		OnShowed();
	}

	protected virtual void OnShowed()
	{
	}

	protected virtual void OnHided()
	{
		// Overrides must call base, or the object stays active and IsShowed stays true.
		gameObject.SetActive(false);
		m_IsShowed = false;
	}

	/// <summary>
	/// 子を隠す（次のShowで戻す）
	/// </summary>
	protected void HideChildren()
	{
		// Only children active now are recorded, so ones already off stay off after the next Show.
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject child = transform.GetChild(i).gameObject;
			if (child.activeSelf)
			{
				child.SetActive(false);
				m_HiddenChildren.Add(child);
			}
		}
	}

	private void ShowChildren()
	{
		m_IsShowed = true;
		gameObject.SetActive(true);
		for (int i = 0; i < m_HiddenChildren.Count; i++)
		{
			m_HiddenChildren[i].SetActive(true);
		}
		// Cleared so the next HideChildren starts from an empty record.
		m_HiddenChildren.Clear();
	}

	/// <summary>
	/// 次のシーンに渡す結果
	/// </summary>
	public virtual SceneResult GetSceneResult()
	{
		return null;
	}
}
