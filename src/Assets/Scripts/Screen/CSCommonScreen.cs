/*
 * Base for whole-screen UI panels: each instance builds a single root game object when it is
 * constructed and keeps its info for later visibility changes. A static coroutine builds one
 * instance per screen type and maps transition IDs to those instances. Because the constructors
 * create scene objects, filling the dictionary also instantiates every screen root.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class CSCommonScreen : CSObject {
	
	// 画面の有無
	public abstract void View(bool viewFlag);
	
	// 共通スクリーンディック
	public static Dictionary<TransitionID, CSCommonScreen> mCommonScreenDic { get; set; }
	
	public GameObjectInfo mGameObjectInfo { get; set; }
	
	public CSCommonScreen(List<int> gameObjectIDList, string objectName) : base(gameObjectIDList)
	{
		// The root has null actions on every slot and takes its width and height from
		// mDefaultParentSize; its ID is forced to 0 right after construction.
		mGameObjectInfo = new GameObjectInfo(GameObjectInfo.NullAction, GameObjectInfo.NullAction, GameObjectInfo.NullAction, GameObjectInfo.NullAction, "nullTexture", GT.general, 0.0f, 0.0f, 0.0f, mDefaultParentSize.x, mDefaultParentSize.y, 0.0f, 0.0f, 0.0f, 0.0f, 0, 0, 0, 0, 0, string.Empty, string.Empty, string.Empty, string.Empty, null, TextAnchor.UpperLeft);
		mGameObjectInfo.mGameObjectID = 0;
		var JSON_GameObjectInfo = new List<GameObjectInfo>();
		JSON_GameObjectInfo.Add(mGameObjectInfo);
		// The instancing helper takes a list, so the single info is wrapped. The lines below read
		// mGameObject and mResponseGameObject from this same info.
		CSGameObject.InstantGameObjects(JSON_GameObjectInfo);
		
		// レスポンスオブジェクトを破棄
		Object.Destroy(mGameObjectInfo.mResponseGameObject);
		// Unity's Destroy is deferred to the end of the frame, so the reference is cleared to stop
		// later code from reaching the dying object.
		mGameObjectInfo.mResponseGameObject = null;
		
		// 削除しやすくするためにオブジェクト名変更
		mGameObjectInfo.mGameObject.name = objectName;
	}
	
	// 共通スクリーンのディックを初期化
	public static IEnumerator CreateCommonScreenDic()
	{
		var commonScreenDic = new Dictionary<TransitionID, CSCommonScreen>();
		// Dictionary.Add throws on a duplicate key, so each TransitionID can be registered only
		// once.
		commonScreenDic.Add(TransitionID.title, new CSTitleScreen());
		commonScreenDic.Add(TransitionID.opening, new CSOpeningScreen());
		commonScreenDic.Add(TransitionID.characterSelect, new CSCharacterSelectScreen());
		commonScreenDic.Add(TransitionID.home, new CSHomeScreen());
		commonScreenDic.Add(TransitionID.equipmentList, new CSEquipmentListScreen());
		commonScreenDic.Add(TransitionID.chapterList, new CSChapterListScreen());
		commonScreenDic.Add(TransitionID.expedition, new CSExpeditionScreen());
		commonScreenDic.Add(TransitionID.missionList, new CSMissionListScreen());
		commonScreenDic.Add(TransitionID.teamBuild, new CSTeamBuildScreen());
		commonScreenDic.Add(TransitionID.treatment, new CSTreatmentScreen());
		commonScreenDic.Add(TransitionID.shop, new CSShopScreen());
		commonScreenDic.Add(TransitionID.composeEquipment, new CSComposeEquipmentScreen());
		commonScreenDic.Add(TransitionID.setting, new CSSettingScreen());
		commonScreenDic.Add(TransitionID.composeEquipmentConfirm, new CSComposeEquipmentConfirmScreen());
		commonScreenDic.Add(TransitionID.playerStatus, new CSPlayerStatusScreen());
		commonScreenDic.Add(TransitionID.customize, new CSCustomizeScreen());
		commonScreenDic.Add(TransitionID.album, new CSAlbumScreen());
		commonScreenDic.Add(TransitionID.help, new CSWebHelpScreen());
		commonScreenDic.Add(TransitionID.areaList, new CSAreaListScreen());
		commonScreenDic.Add(TransitionID.investigateMap, new CSInvestigateMapScreen());
		commonScreenDic.Add(TransitionID.teamUnitBuild, new CSTeamUnitBuildScreen());
		commonScreenDic.Add(TransitionID.battle, new CSBattleScreen());
		commonScreenDic.Add(TransitionID.battleResult, new CSBattleResultScreen());
		commonScreenDic.Add(TransitionID.adv, new CSADVScreen());		
		commonScreenDic.Add(TransitionID.unitList, new CSUnitListScreen());
		commonScreenDic.Add(TransitionID.scout, new CSScoutScreen());
		// Both sample03 and scout point to the same instance, so showing or hiding one also
		// affects the other.
		commonScreenDic.Add(TransitionID.sample03, commonScreenDic[TransitionID.scout]);
		
		// The static dictionary is assigned only after every entry has been added, so readers
		// never see a partly filled map.
		mCommonScreenDic = commonScreenDic;
		// All the work happens before this single yield, which lets the method run as a coroutine.
		yield return null;
	}
	
	// 表示フラグ
	public void SetActive(bool viewFlag)
	{
		mGameObjectInfo.mGameObject.SetActive(viewFlag);
	}
	
	// 子オブジェクトも表示切り替え
	public void SetActiveAll(bool viewFlag)
	{
		mGameObjectInfo.mGameObject.SetActive(viewFlag);
		// The root is switched first, then the same root and flag are passed to the helper for its
		// children.
		CSGameObject.SetActiveAll(mGameObjectInfo.mGameObject, viewFlag);
	}
}
