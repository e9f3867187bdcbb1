//サーバーから受け取ったタイトル画面の部品情報を、ゲーム本編の画面の部品に繁栄するファイル。
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

//タイトル画面生成スクリプト
public class CSObject
{
	// 初期サイズ・大きさ。
	public static Vector3 mDefaultParentSize = new Vector3 (0.001f, 0.001f, 1.0f);

	// GameObjectInfoのリスト。
	public List<GameObjectInfo> mGameObjectInfoList {
		get;
		set;
	}

	// GameObjectInfoのディクショナリ。
	public Dictionary<int, GameObjectInfo> mGameObjectInfoDic {
		get;
		set;
	}

	/// <summary>
	/// Builds one info entry per ID, or a single placeholder entry when there is no usable ID. It
	/// then creates the Unity objects for the whole list, resets every entry's input handlers, and
	/// indexes the entries by mGameObjectID. The other methods of this class only change objects
	/// the caller passes in; CreateParentChildRelationship is the one that uses the dictionary
	/// built here.
	/// </summary>
	public CSObject (List<int> gameObjectIDList)
	{
		// Only the first ID is checked. For example, a null list, an empty list or [0, 7] gives
		// the placeholder, while [7, 0] takes the other branch and looks up both IDs.
		if (gameObjectIDList == null || gameObjectIDList.Count <= 0 || gameObjectIDList [0] <= 0) {
			//GameObjectデータがない場合、表示可能なGameObjectを入れておく（なくてもいい）。
			mGameObjectInfoList = new List<GameObjectInfo> (1);
			// The placeholder uses the texture name "nullTexture" and the type GT.general, with
			// mDefaultParentSize x and y (0.001 each) passed in the size slots and zeros or empty
			// strings in the other slots.
			GameObjectInfo tGameObjectInfo = new GameObjectInfo (
				                                 new Action<GameObject> (GameObjectInfo.NullAction),
				                                 new Action<GameObject> (GameObjectInfo.NullAction),
				                                 new Action<GameObject> (GameObjectInfo.NullAction),
				                                 new Action<GameObject> (GameObjectInfo.NullAction),
				                                 "nullTexture",
				                                 GT.general,
				                                 0.0f,
				                                 0.0f,
				                                 0.0f,
				                                 mDefaultParentSize.x,
				                                 mDefaultParentSize.y,
				                                 0.0f,
				                                 0.0f,
				                                 0.0f,
				                                 0.0f,
				                                 0,
				                                 0,
				                                 0,
				                                 0,
				                                 0,
				                                 string.Empty,
				                                 string.Empty,
				                                 string.Empty,
				                                 string.Empty,
				                                 null,
				                                 TextAnchor.UpperLeft);
			// Setting the ID to 0 makes the placeholder's dictionary key 0.
			tGameObjectInfo.mGameObjectID = 0;
			mGameObjectInfoList.Add (tGameObjectInfo);
		} else {
			//GameObjectデータがある場合、渡されたGameObjectをコンテンツに入れる。
			mGameObjectInfoList = new List<GameObjectInfo> (gameObjectIDList.Count);
			int count = gameObjectIDList.Count;
			for (int i = 0; i < count; i++) {
				// Each new entry is added first, so index i exists when CopyGameObjectInfo fills
				// it from the entry returned by GetGameObjectInfo for gameObjectIDList[i].
				mGameObjectInfoList.Add (new GameObjectInfo ());
				GameObjectInfo.CopyGameObjectInfo (mGameObjectInfoList [i], GameObjectInfo.GetGameObjectInfo (gameObjectIDList [i]));
			}
		}

		//GameObject(UnityEngine.GameObject)生成。
		CSGameObject.InstantGameObjects (mGameObjectInfoList);

		// 変数初期化。
		mGameObjectInfoDic = new Dictionary<int, GameObjectInfo> (mGameObjectInfoList.Count);

		// Entries are indexed by ID with the indexer. If an ID appears twice, the dictionary keeps
		// the later entry but the list still holds both.
		foreach (GameObjectInfo item in mGameObjectInfoList) {

			// Font entries get a second, text-specific instantiation after the general
			// InstantGameObjects pass has run for the whole list.
			if (item.mType == GT.font) {
				CSTextGameObject.InstantGameObject (item);
			}

			// 初期化。
			item.mTapAction = new Action<GameObject> (GameObjectInfo.NullAction);
			// All four handlers (tap, long tap, flick and waiting) are replaced with NullAction,
			// including any copied from the source info. Callers must therefore assign real
			// handlers after construction.
			item.mLongTapAction = new Action<GameObject> (GameObjectInfo.NullAction);
			item.mFlickAction = new Action<GameObject> (GameObjectInfo.NullAction);
			item.mWaitingAction = new Action<GameObject> (GameObjectInfo.NullAction);

			// コンテンツ辞書に登録。
			mGameObjectInfoDic [item.mGameObjectID] = item;
		}
	}

	//親子関係構築
	//	・第一引数
	//			親GameObjectINfo
	public void CreateParentChildRelationship (GameObjectInfo parentGameObjectInfo)
	{
		// Passes the dictionary, so every entry built by the constructor is parented, the
		// placeholder included.
		CSParentChildRelationship.CreateParentChildRelationship (parentGameObjectInfo, mGameObjectInfoDic);
	}

	//レスポンス位置の更新
	//	・第一引数
	//			GameObjectINfo
	public void UpdateGameObjectInfoPosition (GameObjectInfo gameObjectInfo)
	{
		// Writes the current world position of the main object back into the info.
		gameObjectInfo.mPosX = gameObjectInfo.mGameObject.transform.position.x;
		gameObjectInfo.mPosY = gameObjectInfo.mGameObject.transform.position.y;
		gameObjectInfo.mPosZ = gameObjectInfo.mGameObject.transform.position.z;
		// When there is a response object, its own world position is recorded.
		if (gameObjectInfo.mResponseGameObject != null) {
			gameObjectInfo.mResponsePosX = gameObjectInfo.mResponseGameObject.transform.position.x;
			gameObjectInfo.mResponsePosY = gameObjectInfo.mResponseGameObject.transform.position.y;
			gameObjectInfo.mResponsePosZ = gameObjectInfo.mResponseGameObject.transform.position.z;
		} else {
			// Without a response object, the response position copies the main position with z
			// reduced by 0.0001. For example, a main z of 1.0 gives a response z of 0.9999.
			gameObjectInfo.mResponsePosX = gameObjectInfo.mPosX;
			gameObjectInfo.mResponsePosY = gameObjectInfo.mPosY;
			gameObjectInfo.mResponsePosZ = gameObjectInfo.mPosZ - 0.0001f;
		}
	}

	//位置移動
	//	・第一引数
	//			対象のgameObjectInfo
	//	・第二引数
	//			新しい位置
	public void TranslatePosition (GameObjectInfo gameObjectInfo, Vector3 vector3)
	{
		// Both objects move by the same world-space delta, so the offset between them is
		// unchanged.
		gameObjectInfo.mGameObject.transform.Translate (vector3, Space.World);
		if (gameObjectInfo.mResponseGameObject != null) {
			gameObjectInfo.mResponseGameObject.transform.Translate (vector3, Space.World);
		}
	}

	//位置変更
	//	・第一引数
	//			対象のgameObjectInfo
	//	・第二引数
	//			新しい位置
	public void UpdatePosition (GameObjectInfo gameObjectInfo, Vector3 vector3)
	{
		// The z value is read before moving so that the response object's z offset from the main
		// object can be kept.
		float beforeZ = gameObjectInfo.mGameObject.transform.position.z;

		gameObjectInfo.mGameObject.transform.position = new Vector3 (vector3.x, vector3.y, vector3.z);
		if (gameObjectInfo.mResponseGameObject != null) {
			// x and y match the target, and z keeps the old offset. For example, main z 1.0,
			// response z 0.9 and target z 2.0 give the response z 1.9.
			gameObjectInfo.mResponseGameObject.transform.position = new Vector3 (vector3.x, vector3.y, vector3.z + (gameObjectInfo.mResponseGameObject.transform.position.z - beforeZ));
		}
	}

	//位置変更（Local）
	//	・第一引数
	//			対象のgameObjectInfo
	//	・第二引数
	//			新しい位置
	public void UpdateLocalPosition (GameObjectInfo gameObjectInfo, Vector3 vector3)
	{
		// This is the same offset rule as UpdatePosition, but applied to local positions.
		float beforeZ = gameObjectInfo.mGameObject.transform.localPosition.z;

		gameObjectInfo.mGameObject.transform.localPosition = new Vector3 (vector3.x, vector3.y, vector3.z);
		if (gameObjectInfo.mResponseGameObject != null) {
			gameObjectInfo.mResponseGameObject.transform.localPosition = new Vector3 (vector3.x, vector3.y, vector3.z + (gameObjectInfo.mResponseGameObject.transform.localPosition.z - beforeZ));
		}
	}

	//大きさ変更（相対）
	//	・第一引数
	//			対象のgameObjectInfo
	//	・第二引数
	//			新しい大きさ
	public void TranslateLocalScale (GameObjectInfo gameObjectInfo, Vector3 vector3)
	{
		// Multiplies each component. For example, a scale of (2,3,1) with vector3 (0.5,2,1)
		// becomes (1,6,1), and the response object is multiplied by the same factors.
		gameObjectInfo.mGameObject.transform.localScale = new Vector3 (gameObjectInfo.mGameObject.transform.localScale.x * vector3.x, 
			gameObjectInfo.mGameObject.transform.localScale.y * vector3.y, 
			gameObjectInfo.mGameObject.transform.localScale.z * vector3.z);
		if (gameObjectInfo.mResponseGameObject != null) {
			gameObjectInfo.mResponseGameObject.transform.localScale = new Vector3 (gameObjectInfo.mResponseGameObject.transform.localScale.x * vector3.x,
				gameObjectInfo.mResponseGameObject.transform.localScale.y * vector3.y,
				gameObjectInfo.mResponseGameObject.transform.localScale.z * vector3.z);
		}
	}

	//大きさ変更
	//	・第一引数
	//			対象のgameObjectInfo
	//	・第二引数
	//			新しい大きさ
	public void UpdateLocalScale (GameObjectInfo gameObjectInfo, Vector3 vector3)
	{
		// Sets the absolute scale. Unlike the position methods, the response object gets exactly
		// the same value.
		gameObjectInfo.mGameObject.transform.localScale = new Vector3 (vector3.x, vector3.y, vector3.z); 
		if (gameObjectInfo.mResponseGameObject != null) {
			gameObjectInfo.mResponseGameObject.transform.localScale = new Vector3 (vector3.x, vector3.y, vector3.z);
		}
	}


	//移動アニメーション
	//	・第一引数
	//			対象のgameObjectInfo
	//	・第二引数
	//			移動位置
	//	・第三引数
	//			移動後に実行するコールバック
	public void MoveAnimation (GameObjectInfo gameObjectInfo, Vector3 movePosition, Action<GameObject> moveCallback)
	{
		//動向する位置を記録する引数を作って、詳細設定を行っておく。
		gameObjectInfo.mExpandedAnimationInfo = 
			new ExpandedAnimationInfo (gameObjectInfo, 
				false, 
				MoveFlag.stop, 
				0, 
				new Vector3[]{ 
					new Vector3 (gameObjectInfo.mGameObject.transform.position.x + movePosition.x, 
						gameObjectInfo.mGameObject.transform.position.y + movePosition.y, 
						gameObjectInfo.mGameObject.transform.position.z + movePosition.z)}, 
				new MoveDirectionFlag[]{MoveDirectionFlag.continuation},
				2.0f,
				moveCallback,
				new Color (0.0f, 0.0f, 0.0f, 0.0f), 
				new Color (1.0f, 1.0f, 1.0f, 1.0f), 
				null, 
				ResizeFlag.invalid, 
				0, 
				null, 
				0.0f, 
				null,
				-1,
				null);
	}

	//シェイクアニメーション（画像の位置を左右に動かす・地震の演出）
	//	・第一引数
	//			対象のgameObjectInfo
	//	・第二引数
	//			シェイク後に実行するコールバック
	public void ShakeAnimation (GameObjectInfo gameObjectInfo, Action<GameObject> shakeCallback)
	{
		// 数ミリメートルガランダムで画像を移動させる。
		List<Vector3> numberList = new List<Vector3> (15);
		// The loop runs Capacity − 1 = 14 times, giving random x and y offsets in [-0.01, 0.01]
		// with z unchanged.
		for (int i = 0; i < numberList.Capacity - 1; i++) {
			numberList.Add (new Vector3 (UnityEngine.Random.Range (-0.01f, 0.01f), UnityEngine.Random.Range (-0.01f, 0.01f), 0.0f));
		}
		// The fifteenth and last offset is zero, so the final target is the starting local
		// position.
		numberList.Add (new Vector3 (0.0f, 0.0f, 0.0f));

		// アニメーション移動先位置配列生成。
		Vector3[] vecor3Doubles = new Vector3 [numberList.Count];
		// アニメーション移動経路位置配列生成。
		MoveDirectionFlag[] moveDirectionFlags = new MoveDirectionFlag[numberList.Count];
	
		// 上記で生成した変数に値を設定。
		for (int i = 0; i < vecor3Doubles.Length; i++) {
			// Targets are computed from the local position at call time. Each one is that position
			// plus its offset.
			vecor3Doubles [i] = new Vector3 (gameObjectInfo.mGameObject.transform.localPosition.x + numberList [i].x, 
				gameObjectInfo.mGameObject.transform.localPosition.y + numberList [i].y, 
				gameObjectInfo.mGameObject.transform.localPosition.z + numberList [i].z);
			moveDirectionFlags [i] = MoveDirectionFlag.continuation;
		}

		// 引数（拡張アニメーション構造体）を生成し、詳細設定を行う。
		gameObjectInfo.mExpandedAnimationInfo = 
			new ExpandedAnimationInfo (gameObjectInfo, 
				true, 
				MoveFlag.stop, 
				0, 
				vecor3Doubles, 
				moveDirectionFlags,
				60.0f,
				shakeCallback,
				new Color (0.0f, 0.0f, 0.0f, 0.0f), 
				new Color (1.0f, 1.0f, 1.0f, 1.0f),
				null, 
				ResizeFlag.invalid, 
				0, 
				null, 
				0.0f, 
				null,
				-1,
				null);
	}

	//リサイズアニメーション
	//	・第一引数
	//			対象のgameObjectInfo
	//	・第二引数
	//			新しい大きさ
	//	・第三引数
	//			大きさ変更後に実行するコールバック
	public void ReScaleAnimation (GameObjectInfo gameObjectInfo, Vector3 reScale, Action<GameObject> reScaleCallback)
	{
		// 引数（拡張アニメーション構造体）を生成し、詳細設定を行う。
		gameObjectInfo.mExpandedAnimationInfo = 
			new ExpandedAnimationInfo (gameObjectInfo, 
				false, 
				MoveFlag.invalid, 
				0, 
				null, 
				null, 
				0.0f, 
				null, 
				new Color (0.0f, 0.0f, 0.0f, 0.0f), 
				new Color (1.0f, 1.0f, 1.0f, 1.0f), 
				null, 
				ResizeFlag.stop, 
				0, 
				new Vector3[]{ 
					new Vector3 (reScale.x, 
						reScale.y, 
						reScale.z)
				},
				2.0f,
				reScaleCallback,
				-1,
				null);
	}

	//キャラクター立ち絵画像の調整。
	//	・第一引数
	//			位置を調整するゲームオブジェクト
	//	・第二引数
	//			獲得したキャラクターuid
	public void ImageCorrection (GameObjectInfo gameObjectInfo, int uid)
	{
		//キャラクター定形5桁の作成。
		string tUnitUidPack = uid.ToString ("D5");

		//画像情報がない場合はテクスチャの更新のみ行う。
		if (!CSBaseParam.mUnitDetailImageInfo.ContainsKey (uid + "_1_1")) {
			// The dictionary key uses the unpadded uid, while the path uses the 5-digit form. For
			// example, uid 42 checks "42_1_1" and loads "unit/00042/00042_1_1".
			CSAtlas.UpdateUnitPackTexture (gameObjectInfo, "unit/" + tUnitUidPack + "/" + tUnitUidPack + "_1_1");
			return;
		}

		// The scale factor is divided by the parent scale further down, so it defaults to 1 when
		// there is no parent.
		Vector3 tParentScale = new Vector3 (1.0f, 1.0f, 1.0f);

		// The scale set below is width (or height) × 1080 / 700 / 100 ÷ parent scale, so a width
		// of 700 gives 10.8 before that division. Resizing comes before positioning because the
		// position uses lossyScale: the center is placed half the lossy x scale to the right of
		// −9.6 and half the lossy y scale below 5.4, with z unchanged.
		if (gameObjectInfo.mGameObject.transform.parent != null) {
			//親オブジェクトの大きさ取得。
			tParentScale = new Vector3 (gameObjectInfo.mGameObject.transform.parent.transform.localScale.x,
				gameObjectInfo.mGameObject.transform.parent.transform.localScale.y,
				gameObjectInfo.mGameObject.transform.parent.transform.localScale.z);
		}

		//サイズの設定
		UpdateLocalScale (gameObjectInfo,
			new Vector3 (CSBaseParam.mUnitDetailImageInfo [uid + "_1_1"].mWidth * 1080.0f / 700.0f / 100.0f * (1.0f / tParentScale.x),
				CSBaseParam.mUnitDetailImageInfo [uid + "_1_1"].mHeight * 1080.0f / 700.0f / 100.0f * (1.0f / tParentScale.y),
				//Atlasから生成した画像の規模が小さくて苦肉の策として実際の拡大率を掛け算する。
				gameObjectInfo.mGameObject.transform.localScale.z));
		//位置の補正
		UpdatePosition (gameObjectInfo,
			new Vector3 (-9.6f + gameObjectInfo.mGameObject.transform.lossyScale.x / 2.0f,
				5.4f - gameObjectInfo.mGameObject.transform.lossyScale.y / 2.0f,
				gameObjectInfo.mGameObject.transform.position.z)
		);
		
		//キャラクター画像を拡大して下辺にあわせる
		CSAtlas.UpdateUnitPackTexture (gameObjectInfo, "unit/" + tUnitUidPack + "/" + tUnitUidPack + "_1_1");
	}
}
