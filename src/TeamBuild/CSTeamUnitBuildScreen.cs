/*
 * Team member editing screen driven by taps. UnitTapAction records up to two slot indexes in the
 * current team (CSTeamUnitBuildListScreen.mTeamInfo) or a unit UUID picked from the roster, then
 * calls UpdateTeamList to act on the selection. Two slots swap members, a slot plus a positive
 * UUID places that unit, and a slot plus UUID -99 removes the slot's member. After each change
 * NonSpace packs members to the front, the selection is cleared, the lists redraw and both team
 * files are saved.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSTeamUnitBuildScreen : CSCommonScreen {
	
	/// <summary>
	/// Its unit carries UUID -99, which UpdateTeamList treats as the request to remove the selected
	/// slot's member.
	/// </summary>
	private CSUnitContainer mNoChangeSpaceContainer;
	private UnitUserInfo mNoChangeSpaceInfo;
	
	// -------------------------------------------------------------------
	
	public List<int> mSelectedTeamIndex {get; set;}
	/// <summary>
	/// Roster unit chosen by tap: -1 when none, -99 for the removal placeholder.
	/// </summary>
	public int mSelectedUUID {get; set;}
	
	public CSTeamUnitBuildScreen() : base (CSBaseParam.mGameObjectIDDic[TransitionID.teamUnitBuild], "TeamUnitBuildScreen") {
		//間引きスペースMerge
		
		mNoChangeSpaceInfo = new UnitUserInfo();
		// -99 keeps the placeholder apart from the empty-slot value 0 and the -1 'none' value used
		// by the selection fields.
		mNoChangeSpaceInfo.mUUID = -99;
		mNoChangeSpaceInfo.mUID = -99;
		mNoChangeSpaceContainer = new CSUnitContainer(CSUnitContainer.mUnitContainerGameObjectIDList,  CSUnit.mUnitGameObjectIDList,  mNoChangeSpaceInfo);
		
		//コンテナの拡大縮小
		UpdateLocalScale(mNoChangeSpaceContainer.mGameObjectInfoList[0], new Vector3(CSBaseParam.mGameObjectInfoBase[10801013].mWidth, CSBaseParam.mGameObjectInfoBase[10801013].mHeight, CSBaseParam.mGameObjectInfoBase[10801013].mDepth));
		//コンテナをPos位置に移動
		UpdatePosition(mNoChangeSpaceContainer.mGameObjectInfoList[0], 
			new UnityEngine.Vector3(CSBaseParam.mGameObjectInfoBase[10801013].mPosX, CSBaseParam.mGameObjectInfoBase[10801013].mPosY, CSBaseParam.mGameObjectInfoBase[10801013].mPosZ)	//出力位置
		);
		// Parented under the screen root before the screen's own links are created and everything
		// is activated.
		mNoChangeSpaceContainer.CreateParentChildRelationship(mGameObjectInfo);
		
		// Two selected slot indexes, -1 meaning unset, filled in order by UnitTapAction.
		mSelectedTeamIndex = new List<int>(2){-1, -1};
		
		//画像の親子情報をシーンに反映
		CreateParentChildRelationship(mGameObjectInfo);
		
		//全オブジェクトアクティブ化
		SetActiveAll(true);
		//初回は画面を非表示
		SetActive(false);
	}
	
	/// <summary>
	/// Each show resets the horizontal roster to page 0, redraws both lists, rewires the page
	/// buttons and then clears the selection through UpdateParameter.
	/// </summary>
	public override void View(bool viewFlag) {
		//画面の見える、見えないを切り替える
		SetActive(viewFlag);
		//非表示化なら抜ける
		if(!viewFlag) { return; }
		
		//遠征時はTreatment 解析時は合戦状況のステータス表示
		CSTreatmentScreen.UpdateSTText();
		
		//横リストのページをリセット
		((CSHorizontalTeamUnitBuildListScreen)CSListView.mScrollListDic[ListViewID.horizontalTeamUnitBuildListScreen]).mPageIndex= 0;
		
		//ListView表示切り替え
		CSListView.mScrollListDic[ListViewID.teamUnitBuildListScreen].View(viewFlag);
		CSListView.mScrollListDic[ListViewID.horizontalTeamUnitBuildListScreen].View(viewFlag);
		
		//メインヘッダ　ユーザーヘッダ コインヘッダ 左メニュー表示
		CSSystemMenu.mSystemMenuDic[SystemMenuID.mainHeader].View(true);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.userHeader].View(viewFlag);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.coinsHeader].View(viewFlag);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.leftMenu].View(viewFlag);
		
		//サブメニュー 地名は非表示 ソートを表示
		CSSystemMenu.mSystemMenuDic[SystemMenuID.subMenu].View(false);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.sort].View(viewFlag);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.areaTitle].View(false);
		
		//ページ送りボタンをTap出来るように変更
		CSHorizontalTeamUnitBuildListScreen hListScreen = (CSHorizontalTeamUnitBuildListScreen)CSListView.mScrollListDic[ListViewID.horizontalTeamUnitBuildListScreen];
		// Rewired on every show so the page buttons call the horizontal list instance currently in
		// the registry.
		mGameObjectInfoDic[10801015].mTapAction = hListScreen.UnitListPrevButtonTapAction;
		mGameObjectInfoDic[10801016].mTapAction = hListScreen.UnitListNextButtonTapAction;
		
		//ページ遷移時に行う処理（例：データベースから取得した情報をUI表示へ反映）
		UpdateParameter();
	}
	
	/// <summary>
	/// ページ切り替え毎に一意に呼び出す関数
	/// </summary>
	public void UpdateParameter() {
		//保存場所のチーム
		mNoChangeSpaceContainer.mUnitObject.UpdateUnitUserInfo(mNoChangeSpaceInfo);
		
		//初期化
		mSelectedTeamIndex[0] = -1;
		// Clearing here drops any half-made selection when the screen is reopened.
		mSelectedTeamIndex[1] = -1;
		mSelectedUUID = -1;
		
		//編成中のチーム名を反映
		CSVerticalTeamBuildListScreen.UpdateTeamName(mGameObjectInfoDic[10801008], CSVerticalTeamBuildListScreen.mSelectedTeamInfoList, CSTeamBuildScreen.mSelectedTeamID);
		
		//ユニット保有数を反映
		CSTextGameObject.UpdateText(mGameObjectInfoDic[10801011], CSBaseParam.mUnitUserInfo.Count + "/" + CSBaseParam.mUserConfigInfo[UserConfigType.USR_UNIT_MAX]);	//0/30
	}
	
	/// <summary>
	/// チーム編成中リストを更新
	/// </summary>
	public void UpdateTeamList() {
		TeamInfo teamInfo = CSTeamUnitBuildListScreen.mTeamInfo;
		// Case 1, two slots and no roster unit: swaps their UUIDs. Example: [5,8,0,0] with slots 0
		// and 1 becomes [8,5,0,0]. Tapping one slot twice puts the same index in both places, so
		// the swap changes nothing and only the selection resets.
		if(mSelectedTeamIndex[0] >= 0 && mSelectedTeamIndex[1] >= 0 && mSelectedUUID == -1) {	//スワップ入れ替えのみ
			int temp = teamInfo.mUUIDList[mSelectedTeamIndex[0]];
			teamInfo.mUUIDList[mSelectedTeamIndex[0]] = teamInfo.mUUIDList[mSelectedTeamIndex[1]];
			teamInfo.mUUIDList[mSelectedTeamIndex[1]] = temp;
			//間引き処理
			NonSpace();
			//初期化
			mSelectedTeamIndex[0] = -1;
			mSelectedTeamIndex[1] = -1;
			mSelectedUUID = -1;
			//リストの更新
			CSListView.mScrollListDic[ListViewID.teamUnitBuildListScreen].View(true);
			//アウトゲーム反映
			(new TeamInfo()).SaveInvestigateTeam(CSBaseParam.mExpeditionTeamInfo, "DataFile/User/ExpeditionTeamInfo_txt.bytes");
			(new TeamInfo()).SaveInvestigateTeam(CSBaseParam.mInvestigateTeamInfo, "DataFile/User/InvestigateTeamInfo_txt.bytes");
		} else if(mSelectedTeamIndex[0] >= 0 && mSelectedUUID > 0) {	//DropResistの判定を行いつつ、入れ替え
			// Case 2, a slot plus a positive roster UUID: the unit's character ID is looked up,
			// then the four slots are scanned for a member with the same character.
			UnitUserInfo unitInfo = new UnitUserInfo();
			unitInfo = unitInfo.GetUnitInfo(CSBaseParam.mUnitUserInfo, mSelectedUUID);
			
			//キャラIDを取得
			int chID = unitInfo.mChID;
			
			//既に同じキャラが保存されているか確認
			int teamUnitMax = 4;
			int index;
			// If the scan ends at index 4, no slot holds that character and the unit goes into the
			// selected slot; otherwise it replaces the matching member. Example: [5,8,0,0], slot 2
			// selected, unit 9 sharing a character with 8 gives [5,9,0,0].
			for(index = 0; index<teamUnitMax; index++) {
				unitInfo = unitInfo.GetUnitInfo(CSBaseParam.mUnitUserInfo, teamInfo.mUUIDList[index]);
				if(chID == unitInfo.mChID) {
					break;
				}
			}
			//配置して、間引き処理
			if(index == teamUnitMax) {
				//入れ替え
				teamInfo.mUUIDList[mSelectedTeamIndex[0]] = mSelectedUUID;
			} else {
				//同じキャラの位置と入れ替え
				teamInfo.mUUIDList[index] = mSelectedUUID;
			}
			
			//間引き処理
			NonSpace();
			
			//初期化
			mSelectedTeamIndex[0] = -1;
			mSelectedTeamIndex[1] = -1;
			mSelectedUUID = -1;
			
			//リストの更新
			CSListView.mScrollListDic[ListViewID.teamUnitBuildListScreen].View(true);
			CSListView.mScrollListDic[ListViewID.horizontalTeamUnitBuildListScreen].View(true);
			//保存場所のチーム
			mNoChangeSpaceContainer.mUnitObject.UpdateUnitUserInfo(mNoChangeSpaceInfo);
			
			//アウトゲーム反映
			(new TeamInfo()).SaveInvestigateTeam(CSBaseParam.mExpeditionTeamInfo, "DataFile/User/ExpeditionTeamInfo_txt.bytes");
			(new TeamInfo()).SaveInvestigateTeam(CSBaseParam.mInvestigateTeamInfo, "DataFile/User/InvestigateTeamInfo_txt.bytes");
		} else if(mSelectedTeamIndex[0] >= 0 && mSelectedUUID == -99) {	//ユニットを外す(解放)
			// Case 3, removal: if the UUID sum minus the selected slot's UUID is 0 or less, no
			// other member would remain, so it returns without change and the selection stays set.
			// Example: [5,0,0,0] with slot 0 gives 5-5 = 0.
			int sum = 0;
			foreach(int uuid in teamInfo.mUUIDList) {
				sum += uuid;
			}
			//残り1体の場合、外す事が出来ない
			if(sum - teamInfo.mUUIDList[mSelectedTeamIndex[0]] <= 0) { return; }
			//チーム編成を解除
			teamInfo.mUUIDList[mSelectedTeamIndex[0]] = 0;
			//間引き処理
			NonSpace();
			
			//初期化
			mSelectedTeamIndex[0] = -1;
			mSelectedTeamIndex[1] = -1;
			mSelectedUUID = -1;
			
			//リストの更新
			CSListView.mScrollListDic[ListViewID.teamUnitBuildListScreen].View(true);
			CSListView.mScrollListDic[ListViewID.horizontalTeamUnitBuildListScreen].View(true);
			//保存場所のチーム
			mNoChangeSpaceContainer.mUnitObject.UpdateUnitUserInfo(mNoChangeSpaceInfo);

			//アウトゲーム反映
			(new TeamInfo()).SaveInvestigateTeam(CSBaseParam.mExpeditionTeamInfo, "DataFile/User/ExpeditionTeamInfo_txt.bytes");
			(new TeamInfo()).SaveInvestigateTeam(CSBaseParam.mInvestigateTeamInfo, "DataFile/User/InvestigateTeamInfo_txt.bytes");
		}
	}
	
	/// <summary>
	/// 要素が４つに満たない空白のインデックスを検索し、その分後ろの要素を繰り上げる
	/// </summary>
	private void NonSpace() {
		//編成条件初期化
		TeamInfo teamInfo = CSTeamUnitBuildListScreen.mTeamInfo;
		// The copy keeps the old order while all four slots are zeroed below; the list must have
		// at least four entries.
		List<int> rearrangeUUIDList = new List<int>(teamInfo.mUUIDList);
		int index1,index2;
		
		//TeamInfoを初期化
		int teamUnitMax = 4;
		for(index1=0; index1<teamUnitMax; index1++) {
			teamInfo.mUUIDList[index1] = 0;
		}
		
		//表示していたチームの退避されているユニットを抽出
		index1=0;
		index2=0;
		// Positive UUIDs are copied forward in order, with index2 counting filled slots. Example:
		// [0,7,0,3] becomes [7,3,0,0].
		for(; index1<teamUnitMax; index1++) {
			if(rearrangeUUIDList[index1] > 0) {
				teamInfo.mUUIDList[index2] = rearrangeUUIDList[index1];
				index2++;
			}
		}
	}
	
	/// <summary>
	/// TeamUnitBuildシーン上にあるユニットがタップされた時の処理
	/// </summary>
	public void UnitTapAction(CSUnit unitObject) {
		//編成条件初期化
		TeamInfo teamInfo = CSTeamUnitBuildListScreen.mTeamInfo;
        // Here the slot count follows the list length rather than the fixed 4 used elsewhere.
        int teamUnitMax = teamInfo.mUUIDList.Count;

		//選択された場所（何も産まれていない場合を含む）とUUIDを取得
		int i;
		// The first slot whose UUID equals the tapped unit's fills the first free selection index.
		// With both indexes already set, matching slots are skipped and the loop runs to the end,
		// so the tap is then handled as a roster pick.
		for(i=0; i<teamUnitMax; i++) {
			if(teamInfo.mUUIDList[i] == unitObject.mUnitUserInfo.mUUID) {
				if(mSelectedTeamIndex[0] == -1) {					//未選択状態
					mSelectedTeamIndex[0] = i;
					break;
				} else if(mSelectedTeamIndex[1] == -1) {			//片方のみ選択
					mSelectedTeamIndex[1] = i;
					break;
				}
			}
		}
		// No slot took the tap, so it counts as a roster pick; tapping the same unit again sets it
		// back to -1.
		if(i >= teamUnitMax) {
			//配置されていないので、配置リストからTapされたものを選択する。
			if(mSelectedUUID == unitObject.mUnitUserInfo.mUUID) {
				mSelectedUUID = -1;
			} else {
				mSelectedUUID = unitObject.mUnitUserInfo.mUUID;
			}
		}
		
		//アイコンの見た目を変更
		unitObject.UpdateSelectingIcon();
		//チーム編成中リストを更新
		UpdateTeamList();
	}
}
