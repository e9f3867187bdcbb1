/*
 * Runs scene switches from a single live instance. Every ChangeScene overload starts one coroutine
 * that hides the current scene and waits for it. The coroutine then fills a SceneParameter with
 * the previous scene's type and result, frees memory, and optionally releases other scenes. It
 * loads the target additively if it is not present, then calls Setup, runs Loading and shows it.
 * The current scene reference stays null from the moment the old scene finishes hiding until the
 * new one is ready.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneManager : MonoBehaviour{
	private static SceneManager s_Instance;
	public static SceneManager Instance { get{ return s_Instance; } }

	private Scene m_CurrentScene = null;
	public Scene CurrentScnene { get{ return m_CurrentScene; } }
	private Scene m_NextScene = null;

	private const int PREV_MAX = 5;
	void Awake(){
		if (s_Instance == null) {
			s_Instance = this;
		} else {
			Destroy (this);
			return;
		}
	}

	void OnDestroy(){
		if (s_Instance == this) {
			s_Instance = null;
		}
	}

	void Start(){
	}

	void Update(){
	}


	public void ChangeScene<T>(SceneParameter param = null,bool isReleaseOther=false) where T : Scene{
		StartCoroutine (_ChangeSceneCoroutine (typeof(T), param, isReleaseOther));
	}

	public void ChangeScene(Scene scene,SceneParameter param,bool isReleaseOther=false){
		StartCoroutine (_ChangeSceneCoroutine(scene.GetType() , param,isReleaseOther));
	}

	public void ChangeScene(System.Type scene,SceneParameter param = null,bool isReleaseOther=false){
		StartCoroutine (_ChangeSceneCoroutine (scene, param, isReleaseOther));
	}


	private IEnumerator _ChangeSceneCoroutine(System.Type type,SceneParameter param,bool isReleaseOther){

		// Requesting the scene that is already current does nothing. The fallback from a null type
		// to HomeScene only applies after this check.
		if (m_CurrentScene != null && m_CurrentScene.GetType () == type) {
			yield break;
		}

		if (type == null) {
			type = typeof(HomeScene);
		}

		//ローディング用シーンを取ってきておく
		LoadingScene loadingScene = null;
		loadingScene = Scene.FindScene<LoadingScene> ();

		//いまのシーンがあれば隠れる処理を開始
		if (m_CurrentScene != null) {
			if (m_CurrentScene.GetType () != type) {
				m_CurrentScene.Hide ();
			}
		}
		while (m_CurrentScene != null && m_CurrentScene.IsShowed) {
			yield return null;
		}
		//パラメータ設定する
		if (param == null) {
			param = new SceneParameter ();
		}
		if(m_CurrentScene!=null){
			param.PrevSceneType = m_CurrentScene.GetType ();
		}
		// A result the caller already put in the parameter is kept. Only when none is set is the
		// outgoing scene asked for its own.
		if (m_CurrentScene != null && param.PrevSceneResult == null) {
			param.PrevSceneResult = m_CurrentScene.GetSceneResult ();
		}

		//今のシーン記録ぬける
		m_CurrentScene = null;

		//なんにしてもメモリクリーニング
		Resources.UnloadUnusedAssets ();
		System.GC.Collect();

		//指定のシーン以外のシーンをすべて消す
		if (isReleaseOther) {
			for (int i = Scene.TotalSceneCount - 1; i >= 0; i--) {
				Scene s = Scene.GetScene (i);
				if (s is LoadingScene || s is DownloadingScene || s.GetType () == type) {
					continue;
				}
				Scene.ReleaseScene (s);
			}
		}
		//シーンに表示系かどうかの確認のために、ダミーのシーンを追加からの消して情報を取る
		GameObject o = new GameObject();
		// A throwaway instance of the target type is created only to read IsShowLoadingScene, then
		// destroyed. Its Awake runs on that temporary object.
		Scene dummyScene = o.gameObject.AddComponent (type) as Scene;
		if (dummyScene.IsShowLoadingScene) {
			loadingScene.Show ();
			yield return new WaitForSeconds (0.5f);
		}
		DestroyImmediate(o);

		Scene scene = Scene.FindScene (type);
		if (scene == null) {
			AsyncOperation async = null;

			try{
				// The scene asset must be named exactly like the scene class, because the class
				// name is passed as the level name.
				async = Application.LoadLevelAdditiveAsync (type.Name);
			}catch{
				yield break;
			}

			while (!async.isDone) {
				scene = Scene.FindScene (type); 
				if (scene != null) {
					break;
				}
				yield return null;
			}

			scene = Scene.FindScene (type); 
			// If loading finishes without the scene object appearing, the coroutine ends with no
			// current scene set.
			if (scene == null) {
				yield break;
			}

		}



		//いよいよ切り替え
		if (scene != null) {

			m_NextScene = scene;

		
			scene.Setup (param);
			StartCoroutine (scene.Loading (loadingScene));
			while (scene.IsLoaded == false) {
				yield return null;
			}
		

			if (scene.IsShowLoadingScene) {
				loadingScene.Hide ();
				while (loadingScene.IsShowed) {
					yield return null;
				}
			}
			m_CurrentScene = scene;
			scene.Show ();

		}

		m_NextScene = null;

	}

	/// <summary>
	/// The walk starts from the parent of type, so the result is true only for proper ancestors:
	/// passing T's own type returns false.
	/// </summary>
	private bool IsBaseType<T>(System.Type type) where T : class{

		System.Type test = type.BaseType,test2=typeof(T);

		while (test != null) {
			if (test2 == test) {
				return true;
			}
			test = test.BaseType;
		}
		return false;
	}


}
