/*
 * Builds, updates, shows, hides and destroys the pairs of plane objects (a main object and its
 * "response" object) that each GameObjectInfo describes, and caches scene objects and a default
 * shader in static fields. InstantGameObjects chooses an atlas material and rect index for each
 * info and passes them to CreatePrimitive, which builds both planes, maps their UVs into the atlas
 * and links each plane's CSAbstractInterface back to the shared info. UpdateGameObjectInfo
 * rebuilds an existing pair from that info while keeping its material, UVs, color and visibility.
 * The SetActive and ActiveSelf overloads accept either an object or a callback, and the object
 * form also switches the response object. The delete methods destroy both planes and null their
 * fields in the info, so a later CreatePrimitive call builds them again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///
/// GameObject拡張クラス
///
/// @version 1.0.0
/// @data 2013/05/01
///
/// </summary>

public class CSGameObject
{
	private static Action<GameObject>[] mGameObjectName;
	private static int[] mGameObjectID;
	private static int mCount;

	public static float mDefaultDiffResponsePosZ = 0.001f;
	public static int mAtlasPadding = 1;

	/// <summary>
	/// These static initializers run GameObject.Find once, on first use of the class, so each field
	/// keeps whatever was in the scene at that moment.
	/// </summary>
	public static GameObject mMainCameraGameObject = GameObject.Find("Main Camera");
	public static GameObject mFrameCameraGameObject = GameObject.Find("Frame Camera");
	public static GameObject mDDCameraGameObject = GameObject.Find("DD Camera");
	public static GameObject mBackgroundQuadCameraGameObject = GameObject.Find("BackgroundQuad");

	/// <summary>
	/// Takes the first child of the object found by this name; if no such object exists when the
	/// class initializes, reading .transform throws.
	/// </summary>
	public static GameObject mSoomlaGameObject = GameObject.Find("Soomla").transform.GetChild(0).gameObject;
	public static Shader mDefaultShader = Shader.Find("Legacy Shaders/Transparent/Diffuse");

	// 指定したオブジェクトのメモリーを開放して、画像を非表示にしてから削除
	public static void DeleteGameObject(GameObject deleteGameObject)
	{
		// 指定オブジェクトがnullの時はエラー
		if(deleteGameObject == null)
		{
			CSBaseParam.mCSError.ErrorMessage("argument is null.");
			return;
		}

		// シェアマテリアルを外してから削除
		if(deleteGameObject.GetComponent<CSAbstractInterface>().mGameObjectInfo.mGameObject.GetComponent<Renderer>() != null)
		{
			deleteGameObject.GetComponent<CSAbstractInterface>().mGameObjectInfo.mGameObject.GetComponent<Renderer>().sharedMaterial = null;
		}

		// シェアマテリアルを外してから削除
		if(deleteGameObject.GetComponent<CSAbstractInterface>().mGameObjectInfo.mResponseGameObject != null)
		{
			deleteGameObject.GetComponent<CSAbstractInterface>().mGameObjectInfo.mResponseGameObject.GetComponent<Renderer>().sharedMaterial = null;
		}

		// GameObject.Destroy is deferred to the end of the frame, so the objects still exist until
		// then; nulling the fields below lets a later CreatePrimitive call for the same info build
		// a new pair.
		GameObject.Destroy(deleteGameObject.GetComponent<CSAbstractInterface>().mGameObjectInfo.mGameObject);
		GameObject.Destroy(deleteGameObject.GetComponent<CSAbstractInterface>().mGameObjectInfo.mResponseGameObject);

		// null確認
		deleteGameObject.GetComponent<CSAbstractInterface>().mGameObjectInfo.mGameObject = null;
		deleteGameObject.GetComponent<CSAbstractInterface>().mGameObjectInfo.mResponseGameObject = null;
	}

	// 画像を非表示にしてから、すべてのオブジェクトメモリーを開放
	public static void DeleteAllGameObject()
	{
		int count;
		int i;

		// メインに存在するGameObjectの画像を非表示処理
		count = CSBaseParam.mGameObjectInfoBase.Count;
		for(i=0; i<count; i++)
		{
			if(CSBaseParam.mGameObjectInfoBase[i].mGameObject != null)
			{
				GameObject.Destroy(CSBaseParam.mGameObjectInfoBase[i].mGameObject);
				CSBaseParam.mGameObjectInfoBase[i].mGameObject = null;
			}
			if(CSBaseParam.mGameObjectInfoBase[i].mResponseGameObject != null)
			{
				GameObject.Destroy(CSBaseParam.mGameObjectInfoBase[i].mResponseGameObject);
				CSBaseParam.mGameObjectInfoBase[i].mResponseGameObject = null;
			}
		}

		// 使用されていないアセットを削除
		Resources.UnloadUnusedAssets();

		// GCではメモリーを完全に解放しない
		GC.Collect();
	}

	// 主に編集時に使用しているもの。
	// パラメーターだけをとりあえず新しいオブジェクトとしてつくる。もとのオブジェクトはけす
	public static GameObject UpdateGameObjectInfo(GameObject gameObject)
	{
		UnityEngine.Material material;
		UnityEngine.Material responseMaterial;

		Vector2[] vctors;
		Vector2[] responseVctors;

		bool active;

		UnityEngine.MaterialPropertyBlock propBlock = new UnityEngine.MaterialPropertyBlock();

		GameObjectInfo GOI = GameObjectInfo.GetGameObjectInfo(gameObject);

		// 対象となるオブジェクトがなかったらここで抜ける。
		if(GOI.mGameObject == null)
		{
			CSBaseParam.mCSError.ErrorMessage("対象が見つからない.");
			return null;
		}

		// 以下は消す前に保存しておかないとデフォに戻ってしまう。
		material = GOI.mGameObject.GetComponent<Renderer>().sharedMaterial;
		responseMaterial = GOI.mResponseGameObject.GetComponent<Renderer>().sharedMaterial;

		vctors = GOI.mGameObject.GetComponent<MeshFilter>().mesh.uv;
		responseVctors = GOI.mResponseGameObject.GetComponent<MeshFilter>().mesh.uv;

		// 表示されているか調べる。
		active = CSGameObject.ActiveSelf(GOI.mGameObject);

		GameObject.Destroy(GOI.mGameObject);
		GameObject.Destroy(GOI.mResponseGameObject);

		GOI.mGameObject = null;
		GOI.mResponseGameObject = null;

		GOI.mGameObject = GameObject.CreatePrimitive (PrimitiveType.Plane);
		GOI.mResponseGameObject = GameObject.CreatePrimitive (PrimitiveType.Plane);

		GimmickParamInfo GPI = CSBaseParam.mGimmickParamInfo[GOI.mType];
		GOI.mGameObject.AddComponent(GPI.mScript);

		GPI = CSBaseParam.mGimmickParamInfo[GOI.mResponseType];
		GOI.mResponseGameObject.AddComponent(GPI.mScript);

		// 色だけ前のカラーを適用させる
		propBlock.Clear();
		// Color priority is the animation's initial color first, then the stored mColor; when
		// neither is set, the gimmick type's default color is used and stored.
		if(GOI.mExpandedAnimationInfo != null)
		{
			propBlock.AddColor("_Color", GOI.mExpandedAnimationInfo.mInitColor);
		}
		else if(!GOI.mColor.HasValue)
		{
			propBlock.AddColor("_Color", CSBaseParam.mGimmickParamInfo[GOI.mType].mColor);
			GOI.mColor = CSBaseParam.mGimmickParamInfo[GOI.mType].mColor;
		}
		else
		{
			Debug.Log(GOI.mColor.Value.r);
			propBlock.AddColor("_Color", GOI.mColor.Value);
		}

		// The property block is applied only when the color is not exactly (1,1,1,1); pure white
		// objects render with the shared material alone.
		if(GOI.mColor.Value.r != 1 ||
		   GOI.mColor.Value.g != 1 ||
		   GOI.mColor.Value.b != 1 ||
		   GOI.mColor.Value.a != 1)
		{
			GOI.mGameObject.GetComponent<Renderer>().SetPropertyBlock (propBlock);
		}

		// 他の機能
		GOI.mResponseGameObject.AddComponent(typeof(AudioSource));

		GOI.mResponsePosX = GOI.mPosX;
		GOI.mResponsePosY = GOI.mPosY;
		// Keeps the response plane at or in front of the main plane on z; for example, a main z of
		// 5 and a response z of 5.2 become 4.999 with the 0.001 default difference.
		if(GOI.mResponsePosZ>GOI.mPosZ)
		{
			GOI.mResponsePosZ = GOI.mPosZ - mDefaultDiffResponsePosZ;
		}
		GOI.mGameObject.transform.position = new Vector3(GOI.mPosX, GOI.mPosY, GOI.mPosZ);
		GOI.mResponseGameObject.transform.position = new Vector3(GOI.mResponsePosX, GOI.mResponsePosY, GOI.mResponsePosZ);

		GOI.mGameObject.transform.localScale = new Vector3(GOI.mWidth, GOI.mHeight, GOI.mDepth);
		GOI.mResponseGameObject.transform.localScale = new Vector3(GOI.mResponseWidth, GOI.mResponseHeight, GOI.mResponseDepth);

		GOI.mGameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, GOI.mAngle));
		GOI.mResponseGameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, GOI.mResponseAngle));

		// Both new planes point back to the same info, which is what SetActive and
		// DeleteGameObject use to find the partner object.
		GOI.mGameObject.GetComponent<CSAbstractInterface>().mGameObjectInfo = GOI;
		GOI.mResponseGameObject.GetComponent<CSAbstractInterface>().mGameObjectInfo = GOI;

		// 保存しておいたマテリアルとuvを新しい表示オブジェクトに戻す。
		GOI.mGameObject.GetComponent<Renderer>().sharedMaterial = material;
		GOI.mResponseGameObject.GetComponent<Renderer>().sharedMaterial = responseMaterial;

		GOI.mGameObject.GetComponent<MeshFilter>().mesh.uv = vctors;
		GOI.mResponseGameObject.GetComponent<MeshFilter>().mesh.uv = responseVctors;

		SetActive(GOI.mGameObject, active);
		SetActive(GOI.mResponseGameObject, active);

		return GOI.mGameObject;
	}

	// GameObjectとそのレスポンスの表示状態を切り替える
	public static bool SetActive(GameObject gameObject, bool active)
	{
		// 指定オブジェクトがnullの時はエラー
		if(gameObject == null)
		{
			CSBaseParam.mCSError.ErrorMessage("argument is null.");
			return false;
		}

		// 一応ngかぶりを避けれるように
		if(gameObject != null)
		{
			gameObject.SetActive(active);
		}

		// レスポンスがあればそちらも切り替える
		if(gameObject.GetComponent<CSAbstractInterface>() != null &&
		   gameObject.GetComponent<CSAbstractInterface>().mGameObjectInfo.mResponseGameObject != null)
		{
			gameObject.GetComponent<CSAbstractInterface>().mGameObjectInfo.mResponseGameObject.SetActive(active);
		}

		return true;
	}

	// コールバックでも受け取れるように
	public static bool SetActive(Action<GameObject> callback, bool active)
	{
		// 指定オブジェクトがnullの時はエラー
		if(callback == null)
		{
			CSBaseParam.mCSError.ErrorMessage("argument is null.");
			return false;
		}

		// callbackは場所指定ができないから回りくどい方法になってしまう。
		GameObjectInfo GOI = GameObjectInfo.GetGameObjectInfo(callback);

		if(GOI.mGameObject != null)
		{
			SetActive(GOI.mGameObject, active);

			return true;
		}
		else if(GOI.mResponseGameObject != null)
		{
			SetActive(GOI.mResponseGameObject, active);

			return true;
		}

		CSBaseParam.mCSError.ErrorMessage("対象が見つからない.");
		return false;
	}


	// SetActiveの拡張すべてに伝搬する
	public static bool SetActiveAll(GameObject gameObject, bool active)
	{
		// 指定オブジェクトがnullの時はエラー
		if(gameObject == null)
		{
			CSBaseParam.mCSError.ErrorMessage("argument is null.");
			return false;
		}

		int childCount = gameObject.transform.childCount;
		for(int i=0; i<childCount; ++i)
		{
			Transform child = gameObject.transform.GetChild(i);
			SetActiveAll(child.gameObject, active);
		}

		// 一応ngかぶりを避けれるように
		if(gameObject != null)
		{
			gameObject.SetActive(active);
		}

		// レスポンスがあればそちらも切り替える
		if(gameObject.GetComponent<CSAbstractInterface>() != null &&
		   gameObject.GetComponent<CSAbstractInterface>().mGameObjectInfo.mResponseGameObject != null)
		{
			gameObject.GetComponent<CSAbstractInterface>().mGameObjectInfo.mResponseGameObject.SetActive(active);
		}

		return true;
	}

	// GameObjectの表示状態をbool値で返す
	public static bool ActiveSelf(GameObject gameObject)
	{
		// 指定オブジェクトがnullの時はエラー
		if(gameObject == null)
		{
			CSBaseParam.mCSError.ErrorMessage("argument is null.");
			return false;
		}

		return gameObject.activeSelf;
	}

	// コールバックでも受け取れるように
	public static bool ActiveSelf(Action<GameObject> callback)
	{
		// 指定オブジェクトがnullの時はエラー
		if(callback == null)
		{
			CSBaseParam.mCSError.ErrorMessage("argument is null.");
			return false;
		}

		// callbackは場所指定ができないから回りくどい方法になってしまう。
		GameObjectInfo GOI = GameObjectInfo.GetGameObjectInfo(callback);

		if(GOI.mGameObject != null)
		{
			return ActiveSelf(GOI.mGameObject);
		}
		else if(GOI.mResponseGameObject != null)
		{
			return ActiveSelf(GOI.mResponseGameObject);
		}

		CSBaseParam.mCSError.ErrorMessage("対象が見つからない.");
		return false;
	}

	/// <summary>
	/// Font entries and entries without a file name get no planes. A texture registered in
	/// mTextureInfo uses its own atlas, and that atlas's material is created with the default
	/// shader the first time it is needed; any other name falls back to the system atlas at index
	/// 0, whose material is used as it stands.
	/// </summary>
	public static void InstantGameObjects(List<GameObjectInfo> gameObjectInfoList)
	{
		var count = 0;

		foreach(GameObjectInfo gameObjectInfo in gameObjectInfoList)
		{
			string name = gameObjectInfo.mFileName;

			if(gameObjectInfo.mType == GT.font)
			{
				continue;
			}

			if(name == null)
			{
				continue;
			}

			UnityEngine.Material atlasMaterial;
			Rect[] rects;

			if(CSBaseParam.mTextureInfo.ContainsKey(name))
			{
				AtlasType atlasType = CSBaseParam.mTextureInfo[name].mAtlasType;

				if(CSBaseParam.mAtlasList[atlasType].mMaterial == null)
				{
					CSBaseParam.mAtlasList[atlasType].mMaterial = new UnityEngine.Material(mDefaultShader);
				}

				atlasMaterial = CSBaseParam.mAtlasList[atlasType].mMaterial;
				atlasMaterial.mainTexture = CSBaseParam.mAtlasList[atlasType].mAtlasTexture;
				rects = CSBaseParam.mAtlasList[atlasType].mUVS;
				count = CSBaseParam.mTextureInfo[name].mAtlasIndex;
			}
			else
			{
				atlasMaterial = CSBaseParam.mAtlasList[AtlasType.system].mMaterial;
				atlasMaterial.mainTexture = CSBaseParam.mAtlasList[AtlasType.system].mAtlasTexture;
				rects = CSBaseParam.mAtlasList[AtlasType.system].mUVS;
				count = 0;
			}

			CreatePrimitive(atlasMaterial, gameObjectInfo, rects, count);
		}
	}

	// 基礎GameObjectを生成する
	public static void CreatePrimitive(UnityEngine.Material atlasMaterial, GameObjectInfo gameObjectInfo, Rect[] uvs, int textureCount)
	{
		var propBlock = new UnityEngine.MaterialPropertyBlock();

		// fontは例外
		if(gameObjectInfo.mType == GT.font)
		{
			return;
		}

		// GameObjectInfoにGameObjectがすでに登録されてたら作成しない
		if(gameObjectInfo.mGameObject != null)
		{
			return;
		}

		// 自分
		gameObjectInfo.mGameObject = GameObject.CreatePrimitive (PrimitiveType.Plane);
		// レスポンス
		gameObjectInfo.mResponseGameObject = GameObject.CreatePrimitive (PrimitiveType.Plane);

		// 座標
		gameObjectInfo.mGameObject.transform.position = new Vector3(gameObjectInfo.mPosX, gameObjectInfo.mPosY, gameObjectInfo.mPosZ);
		gameObjectInfo.mResponseGameObject.transform.position = new Vector3(gameObjectInfo.mResponsePosX, gameObjectInfo.mResponsePosY, gameObjectInfo.mResponsePosZ);

		// サイズ
		gameObjectInfo.mGameObject.transform.localScale = new Vector3(gameObjectInfo.mWidth, gameObjectInfo.mHeight, gameObjectInfo.mDepth);
		gameObjectInfo.mResponseGameObject.transform.localScale = new Vector3(gameObjectInfo.mResponseWidth, gameObjectInfo.mResponseHeight, gameObjectInfo.mResponseDepth);

		// 角度
		gameObjectInfo.mGameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, gameObjectInfo.mAngle));
		gameObjectInfo.mResponseGameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, gameObjectInfo.mResponseAngle));

		// アトラステクスチャ反映
		gameObjectInfo.mGameObject.GetComponent<Renderer>().sharedMaterial = atlasMaterial;
		gameObjectInfo.mResponseGameObject.GetComponent<Renderer>().sharedMaterial = atlasMaterial;

		// uvを入れる
		if(uvs != null)
		{
			var vertices = gameObjectInfo.mGameObject.GetComponent<MeshFilter>().mesh.uv;
			var responseVectors = gameObjectInfo.mResponseGameObject.GetComponent<MeshFilter>().mesh.uv;

			Vector2[] replaceVertecies = new Vector2[vertices.Length];
			Vector2[] responseReplaceVertecies = new Vector2[responseVectors.Length];
			for(int i=0; i<vertices.Length; i++)
			{
				// Scales each unit UV into the atlas rect; a vertex UV of (1,0) with a rect at x
				// 0.25, y 0.5 and size 0.25 by 0.25 maps to (0.5,0.5).
				replaceVertecies[i] = new Vector2(vertices[i].x*uvs[textureCount].width+uvs[textureCount].x, vertices[i].y*uvs[textureCount].height+uvs[textureCount].y);
				responseReplaceVertecies[i] = new Vector2(responseVectors[i].x*uvs[textureCount+1].width+uvs[textureCount+1].x, responseVectors[i].y*uvs[textureCount+1].height+uvs[textureCount+1].y);
			}

			gameObjectInfo.mGameObject.GetComponent<MeshFilter>().mesh.uv = replaceVertecies;
			gameObjectInfo.mResponseGameObject.GetComponent<MeshFilter>().mesh.uv = responseReplaceVertecies;

			// offset用
			gameObjectInfo.mSize = new Vector2((replaceVertecies[2].x-replaceVertecies[0].x) / gameObjectInfo.mAnimationTileX, (replaceVertecies[3].y-replaceVertecies[0].y) / gameObjectInfo.mAnimationTileY);
			gameObjectInfo.mOffset = new Vector2(replaceVertecies[0].x, replaceVertecies[0].y + gameObjectInfo.mSize.y*(gameObjectInfo.mAnimationTileY-1));
		}

		// 種類を取得して自分にスクリプトをくっつける
		GimmickParamInfo GPI = CSBaseParam.mGimmickParamInfo[gameObjectInfo.mType];
		gameObjectInfo.mGameObject.AddComponent(GPI.mScript);

		// response用も同じ事を
		GPI = CSBaseParam.mGimmickParamInfo[gameObjectInfo.mResponseType];
		gameObjectInfo.mResponseGameObject.AddComponent(GPI.mScript);

		// 色
		propBlock.Clear();
		if(gameObjectInfo.mExpandedAnimationInfo != null)
		{
			propBlock.AddColor("_Color", gameObjectInfo.mExpandedAnimationInfo.mInitColor);
			gameObjectInfo.mColor = gameObjectInfo.mExpandedAnimationInfo.mInitColor;
		}
		else if(!gameObjectInfo.mColor.HasValue)
		{
			propBlock.AddColor("_Color", CSBaseParam.mGimmickParamInfo[gameObjectInfo.mType].mColor);
			gameObjectInfo.mColor = CSBaseParam.mGimmickParamInfo[gameObjectInfo.mType].mColor;
		}
		if(gameObjectInfo.mColor.Value.r != 1 ||
		   gameObjectInfo.mColor.Value.g != 1 ||
		   gameObjectInfo.mColor.Value.b != 1 ||
		   gameObjectInfo.mColor.Value.a != 1)
		{
			gameObjectInfo.mGameObject.GetComponent<Renderer>().SetPropertyBlock (propBlock);
		}

		// 他の機能
		gameObjectInfo.mResponseGameObject.AddComponent(typeof(AudioSource));

		// 画像を更新した際に古いGameObjectnullにして新しいGameObject入れるためにGameObject格納
		gameObjectInfo.mGameObject.GetComponent<CSAbstractInterface>().mGameObjectInfo = gameObjectInfo;
		gameObjectInfo.mResponseGameObject.GetComponent<CSAbstractInterface>().mGameObjectInfo = gameObjectInfo;

		// プレハブファイル名
		gameObjectInfo.mGameObject.name = "Texture(" + gameObjectInfo.mFileName + ")";
		gameObjectInfo.mResponseGameObject.name = "Texture(Res:" + gameObjectInfo.mFileName + ")";

		// 画像は非表示から始める
		CSGameObject.SetActive(gameObjectInfo.mGameObject, false);
	}

	/// <summary>
	/// Builds a screen rect for the object using Camera.main. The corner is the world point shifted
	/// left by half the x scale, with y negated after adding half the y scale. The size is the
	/// lossy scale times the current screen dimension, divided by the constants shown and
	/// multiplied by 100; for example, an x scale of 1 on a 1920-wide screen gives about 100.
	/// </summary>
	public static Rect WorldToScreenPointRect(GameObject gameObject)
	{
		Vector3 min = Camera.main.WorldToScreenPoint(new Vector3(gameObject.transform.position.x-(gameObject.transform.lossyScale.x/2),
									 					-(gameObject.transform.position.y+(gameObject.transform.lossyScale.y/2)),
									 					gameObject.transform.position.z));
		Vector3 rectSize = new Vector3((gameObject.transform.lossyScale.x*Screen.width/1920.0001f)*100,
									   (gameObject.transform.lossyScale.y*Screen.height/1080.0f)*100,
									   gameObject.transform.lossyScale.z);

		Rect rect = new Rect(min.x, min.y, rectSize.x, rectSize.y);

		return rect;
    }
}
