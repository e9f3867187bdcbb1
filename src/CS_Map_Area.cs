/*
 * Shows one map area tile. Its text is the area name when the area ID is positive, and it reacts
 * to taps. A tap on a real area plays a sound, records the area ID in CSBaseParam and opens the
 * shared message box built from message entry 21. The left button of that box runs
 * TapActionCallback. The callback sets the start spot and scenario for the area, resets the
 * investigate-map event state, scrolls the vertical spot list to the start spot and transitions to
 * the investigate map screen.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/*=========================================================================================*/
// CS_MapAreaクラス
/*=========================================================================================*/
public class CSMapArea : CSObject
{
	// MapAreaGameObjectIDリスト ============================================================
	public static List<int> mMapAreaGameObjectIDList =
		new List<int>{
			(int)GameObjectInfo.IdType.MapAreaImage,
			(int)GameObjectInfo.IdType.MapAreaText
		};

/*=========================================================================================*/
// インスタンス変数
/*=========================================================================================*/
	// MapAreaUserInfo プロパティ ===========================================================
	public MapAreaUserInfo mMapAreaUserInfo { get; set; }

	/*=========================================================================================*/
	// コンストラクタ
	/*=========================================================================================*/
	public CSMapArea( List<int> gameObjectIDList)
		: base( gameObjectIDList)
	{
		// Every game object of the area, image and text alike, routes taps to TapAction.
		foreach( int id in mGameObjectInfoDic.Keys) {
			mGameObjectInfoDic[id].mTapAction       = TapAction;
		}
	}

	/*=========================================================================================*/
	// MapAreaInfoの更新
	/*=========================================================================================*/
	public void UpdateMapAreaUserInfo()
	{
		// Rebuilds the info from the shared CSBaseParam.mMapAreaUserInfo data by the current area
		// ID. mMapAreaUserInfo must already be set, or reading its ID fails.
		MapAreaUserInfo mapAreaUserInfo = new MapAreaUserInfo();
		UpdateMapAreaUserInfo( mapAreaUserInfo.GetMapAreaUserInfo( CSBaseParam.mMapAreaUserInfo, mMapAreaUserInfo.mMapAreaID));
	}
	/// <summary>
	/// Stores the given info and picks the display path from its area ID.
	/// </summary>
	public void UpdateMapAreaUserInfo( MapAreaUserInfo MapAreaUserInfo)
	{
		mMapAreaUserInfo = MapAreaUserInfo;

		// Only positive IDs are real areas; 0 or below takes the empty path.
		if( mMapAreaUserInfo.mMapAreaID > 0) {
			// Requires MapAreaText among this area's game objects.
			UpdateAreaText();						// MAPエリア情報にもとづいて表示内容を変更
			DeleteAllEmptyFrame();					// 枠なし画像を非表示にする
		} else {
			// When the tile has no parent this returns at once; with a parent it also changes
			// nothing.
			SetEmptyFrame();						// アイコン枠の画像をON、アイコンイメージの画像をOFF
		}
	}

	/*=========================================================================================*/
	// エリアテキストを更新
	/*=========================================================================================*/
	public void UpdateAreaText()
	{
		// The name is written into the MapAreaText object.
		int id = (int)GameObjectInfo.IdType.MapAreaText;
		CSTextGameObject.UpdateText( mGameObjectInfoDic[id], mMapAreaUserInfo.mMapAreaName);
	}

	/*=========================================================================================*/
	// 空の枠組みを設定する
	/*=========================================================================================*/
	public void SetEmptyFrame()
	{
		// Returns early for an unparented tile.
		if( mGameObjectInfoList[0].mGameObject.transform.parent == null) {
			return;
		}
	}

	/*=========================================================================================*/
	// 全ての枠なし画像を削除
	/*=========================================================================================*/
	public void DeleteAllEmptyFrame()
	{
	}

/*=========================================================================================*/
// 入力系
/*=========================================================================================*/
	/*=========================================================================================*/
	// エリアをタップした時のコールバック
	/*=========================================================================================*/
	public void TapAction( GameObject gameObject)
	{
		// 自分自身が空だったら処理を行わない
		if( mMapAreaUserInfo.mMapAreaID <= 0) {
			// Empty tiles (ID 0 or below) ignore taps: no sound and no dialog.
			return;
		}

		// SE再生(選択音)
		CSSound.SEPlay( "done01.mp3");

		// Stored globally; TapActionCallback reads this value rather than the instance field.
		CSBaseParam.mMapAreaID = mMapAreaUserInfo.mMapAreaID;
		// Key into CSBaseParam.mMessageBoxInfo for the area-advance message.
		int messageID = 21;	// エリア進出
		// The shared message box registered under TransitionID.messageBox, cast to the general box
		// type.
		CSGeneralMessageBox messageBox = (CSGeneralMessageBox)CSMessageBox.mMessageBoxDic[TransitionID.messageBox];
		// Area name followed by the entry's message text, with no separator added.
		string message = mMapAreaUserInfo.mMapAreaName + CSBaseParam.mMessageBoxInfo[messageID].mMessage;

		// Three button images in left, center, right order, matching the callback list below.
		List<string> buttonImageNameList = new List<string>{
			CSBaseParam.mMessageBoxInfo[messageID].mLeftButtonImageName,
			CSBaseParam.mMessageBoxInfo[messageID].mCenterButtonImageName,
			CSBaseParam.mMessageBoxInfo[messageID].mRightButtonImageName
		};

		// Only the left button has an action; center and right get null callbacks.
		List<Action<GameObject>> buttonCallbackList = new List<Action<GameObject>>{
			TapActionCallback,
			null,
			null
		};

		// Shows the dialog; the transition happens only if the left button is pressed.
		messageBox.View( message, buttonImageNameList, buttonCallbackList);
	}

	/// <summary>
	/// Runs from the dialog's left button and uses CSBaseParam.mMapAreaID set in TapAction.
	/// </summary>
	public void TapActionCallback( GameObject gameObject)
	{
		/* スポットリスト初期化 */
		// 1つ目のスポットIDを取得

		MapSpotInfo mapSpotInfo = new MapSpotInfo();
		// Start spot of the chosen area, stored globally for the spot list.
		CSBaseParam.mMapSpotID = mapSpotInfo.GetMapSpotStartPos( CSBaseParam.mMapSpotInfo, CSBaseParam.mMapAreaID);

		/* シナリオセット */
		ScenarioInfo scenarioInfo = new ScenarioInfo();
		// Integer division picks the scenario: area 23 and area 27 both use scenario 2.
		string str = scenarioInfo.GetScenarioInfo( CSBaseParam.mScenarioInfo, CSBaseParam.mMapAreaID / 10).mScenario;
		CSBaseParam.mScenarioMessage = new CSMessage( str);

		// 閲覧イベント未リセット時にスポット遷移してくると特殊状態が残ってしまう対応
		CSInvestigateMapScreen.mEventCompleteFlag = false;
		// Cleared together with the event flag so the next map screen starts from a neutral state.
		CSInvestigateMapScreen.mSatelliteSelectSpotState = null;

		/* 遷移 */
		CSVerticalMapSpotListScreen spotList = (CSVerticalMapSpotListScreen)CSListView.mScrollListDic[ListViewID.verticalMapSpotListScreen];
		List<CSMapSpotContainer> mapSpotContainerList = spotList.mMapSpotSet.mMapSpotContainer;
		// The spot ID is split into two parts: for 305, h is 3.
		int h = CSBaseParam.mMapSpotID / 100;
		// For 305, v is 5.
		int v = CSBaseParam.mMapSpotID % 100;
		// Container index is h + v*7, so 305 maps to 3 + 35 = 38. The camera moves to that
		// container's first object's y position.
		spotList.UpdateCameraPosition( mapSpotContainerList[h + (v * 7)].mMapSpotObject.mGameObjectInfoList[0].mGameObject.transform.position.y);

		// Transition runs last, after spot, scenario and camera have been set.
		CSTransit.Transition(TransitionID.investigateMap);
	}
}
