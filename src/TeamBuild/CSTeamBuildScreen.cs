/*
 * Team formation screen that switches between investigation and expedition team lists. View picks
 * the mode from CSExpedition.mLastSelectedExpeditionID and toggles the mode-specific objects. It
 * then stores the matching team list in the shared static
 * CSVerticalTeamBuildListScreen.mSelectedTeamInfoList before refreshing the vertical list.
 * UpdateParameter compares that shared field by reference to choose the team counter text and to
 * swap each tab's texture between its _a and _b names. The two tab handlers set the field and
 * rerun UpdateParameter and the list view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 画面：BackGroundを配置
/// </summary>
public class CSTeamBuildScreen : CSCommonScreen {
	//選択されているチームのid
	public static int mSelectedTeamID {get; set;}
	
	/// <summary>
	/// Object keys 108004 and 108005 are the investigation and expedition tabs that UpdateParameter
	/// recolors.
	/// </summary>
	public CSTeamBuildScreen() : base (CSBaseParam.mGameObjectIDDic[TransitionID.teamBuild], "TeamBuildScreen") {
		//BaseObject-Tap処理
		mGameObjectInfoDic[108004].mTapAction = InvestigateButonTapActiton;
		mGameObjectInfoDic[108005].mTapAction = ExpeditionButonTapActiton;
		
		//画像の親子情報をシーンに反映
		CreateParentChildRelationship(mGameObjectInfo);
		
		//全オブジェクトアクティブ化
		SetActiveAll(true);
		//初回は画面を非表示
		SetActive(false);
	}
	
	public override void View(bool viewFlag) {
		//画面の見える、見えないを切り替える
		SetActive(viewFlag);
		//非表示化なら抜ける
		if(!viewFlag) { return; }
		
		//遠征時はTreatment 解析時は合戦状況のステータス表示
		CSTreatmentScreen.UpdateSTText();
		
		//遠征時であるか判断
		if(CSExpedition.mLastSelectedExpeditionID != -1) {	//遠征
			// A value other than -1 selects expedition mode: the investigate tab and objects
			// 108001 and 108008 are hidden, 105029 and 105030 shown, and the list gets the
			// expedition teams.
			CSGameObject.SetActive(mGameObjectInfoDic[108004].mGameObject, false);
			CSGameObject.SetActive(mGameObjectInfoDic[108001].mGameObject, false);
			CSGameObject.SetActive(mGameObjectInfoDic[108008].mGameObject, false);
			CSGameObject.SetActive(mGameObjectInfoDic[105029].mGameObject, true);
			CSGameObject.SetActive(mGameObjectInfoDic[105030].mGameObject, true);
			//遠征チーム情報を反映
			CSVerticalTeamBuildListScreen.mSelectedTeamInfoList = CSBaseParam.mExpeditionTeamInfo;
		} else {	//遠征とは無関係
			// Non-expedition mode reverses every visibility above and shows the investigation
			// teams.
			CSGameObject.SetActive(mGameObjectInfoDic[108004].mGameObject, true);
			CSGameObject.SetActive(mGameObjectInfoDic[108001].mGameObject, true);
			CSGameObject.SetActive(mGameObjectInfoDic[108008].mGameObject, true);
			CSGameObject.SetActive(mGameObjectInfoDic[105029].mGameObject, false);
			CSGameObject.SetActive(mGameObjectInfoDic[105030].mGameObject, false);
			//調査チーム情報を反映
			CSVerticalTeamBuildListScreen.mSelectedTeamInfoList = CSBaseParam.mInvestigateTeamInfo;
		}
		
		//ListView表示切り替え
		CSListView.mScrollListDic[ListViewID.verticalTeamBuildListScreen].View(viewFlag);
		
		//メインヘッダ　ユーザーヘッダ コインヘッダ 左メニュー表示
		CSSystemMenu.mSystemMenuDic[SystemMenuID.mainHeader].View(true);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.userHeader].View(viewFlag);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.coinsHeader].View(viewFlag);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.leftMenu].View(viewFlag);
		
		//サブメニュー　ソート　地名は非表示
		CSSystemMenu.mSystemMenuDic[SystemMenuID.subMenu].View(false);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.sort].View(false);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.areaTitle].View(false);
		
		//ページ遷移時に行う処理（例：データベースから取得した情報をUI表示へ反映）
		UpdateParameter();
	}
	
	/// <summary>
	/// ページ切り替え毎に一意に呼び出す関数
	/// </summary>
	public void UpdateParameter() {
		string investigateText;
		// Comparison is by reference, so the field must hold one of the two CSBaseParam list
		// instances; any other list leaves the counter empty.
		if(CSVerticalTeamBuildListScreen.mSelectedTeamInfoList == CSBaseParam.mInvestigateTeamInfo) {
			// Example: if USR_TEAM1 holds 2 the text reads 2/4, the 4 being fixed here.
			investigateText = CSBaseParam.mUserConfigInfo[UserConfigType.USR_TEAM1] + "/" + 4;
		} else if(CSVerticalTeamBuildListScreen.mSelectedTeamInfoList == CSBaseParam.mExpeditionTeamInfo) {
			investigateText = CSBaseParam.mUserConfigInfo[UserConfigType.USR_TEAM2] + "/" + 4;
		} else {
			investigateText = String.Empty;
		}
		
		CSTextGameObject.UpdateText(mGameObjectInfoDic[108020], investigateText);
		// Owned unit count against the unit cap, for example 12/30.
		CSTextGameObject.UpdateText(mGameObjectInfoDic[108007], CSBaseParam.mUnitUserInfo.Count + "/" + CSBaseParam.mUserConfigInfo[UserConfigType.USR_UNIT_MAX]);
		
		//調査・遠征ボタンの文字色
		Dictionary<int, List<TeamInfo>> baseObjectIDDic = new Dictionary<int, List<TeamInfo>>{
			{108004, CSBaseParam.mInvestigateTeamInfo},
			{108005, CSBaseParam.mExpeditionTeamInfo},
		};
		// Example: with investigation selected, 108004 gets its file name with _b replaced by _a,
		// and 108005 gets _a replaced by _b.
		foreach(KeyValuePair<int, List<TeamInfo>> baseObjectIDPair in baseObjectIDDic) {
			int baseObjectID = baseObjectIDPair.Key;
			List<TeamInfo> teamInfoList = baseObjectIDPair.Value;
			
			if(CSVerticalTeamBuildListScreen.mSelectedTeamInfoList == teamInfoList) {
				CSAtlas.UpdateTexture(mGameObjectInfoDic[baseObjectID], mGameObjectInfoDic[baseObjectID].mFileName.Replace("_b", "_a"));
			} else {
				CSAtlas.UpdateTexture(mGameObjectInfoDic[baseObjectID], mGameObjectInfoDic[baseObjectID].mFileName.Replace("_a", "_b"));
			}
		}
	}
	
	/// <summary>
	/// Tab handlers only change which list is selected; the redraw reads the shared field
	/// afterwards.
	/// </summary>
	private void InvestigateButonTapActiton(GameObject gameObject) {
		CSVerticalTeamBuildListScreen.mSelectedTeamInfoList = CSBaseParam.mInvestigateTeamInfo;
		UpdateParameter();
		//ListView更新
		CSListView.mScrollListDic[ListViewID.verticalTeamBuildListScreen].View(true);
	}
	
	private void ExpeditionButonTapActiton(GameObject gameObject) {
		CSVerticalTeamBuildListScreen.mSelectedTeamInfoList = CSBaseParam.mExpeditionTeamInfo;
		UpdateParameter();
		//ListView更新
		CSListView.mScrollListDic[ListViewID.verticalTeamBuildListScreen].View(true);
	}
}
