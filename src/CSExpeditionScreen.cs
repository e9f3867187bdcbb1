/*
 * Runs the expedition screen. It shows the tab bar and the expedition list, starts an expedition
 * for the selected team after checking its members and paying a crystal cost, settles finished
 * expeditions as complete or miss, and shows rewards or failure text in a banner that slides in
 * and out. View(true) drives each refresh: it calls UpdateParameter, which settles timers in
 * ConfirmExpedition, toggles the collect-all button and then runs NotCompleteAllAction for one
 * missed expedition. All game state lives in the shared CSBaseParam dictionaries and is written
 * back to the user data files after each change. mNotCompleteAllFlag, mGetCompleteFlag and
 * mGetCompleteAllFlag stop the nested View(true) calls from handling a result again while its
 * banner is pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Ionic.Zip;

/// <summary>
/// 探検画面情報クラス
/// </summary>
public class CSExpeditionScreen : CSCommonScreen
{
	/// <summary>
	/// Set by ConfirmExpedition when an expedition ends as a miss. While it is true,
	/// UpdateParameter returns at once. NotCompleteAllAction clears it once no missed entry is
	/// left.
	/// </summary>
	public bool mNotCompleteAllFlag;
	/// <summary>
	/// Set and cleared together with mNotCompleteAllFlag inside NotCompleteAllAction.
	/// </summary>
	public bool mNotCompleteAllEffectStartFlag;

	/// <summary>
	/// The base constructor receives the object ID table registered for the expedition transition,
	/// together with the screen name.
	/// </summary>
	public CSExpeditionScreen() : base(CSBaseParam.mGameObjectIDDic[TransitionID.expedition], "ExpeditionScreen")
	{
		// Object 105002 is the collect-all button. UpdateCompleteAllButton shows or hides it.
		mGameObjectInfoDic[105002].mTapAction = GetCompleteAllButtonTapAction;
		// Positions are offset by the x of the sub menu's fixing camera, so the overlay object
		// lines up under that camera.
		Transform fixedTransform = ((CSSystemSubMenu)CSSystemMenu.mSystemMenuDic[SystemMenuID.subMenu]).mFixingSubCamera.transform;
		float width = fixedTransform.position.x;
		
		// Object 105062 is the full-screen tap target used by the result banner. The effect
		// methods switch its tap action.
		UpdatePosition(mGameObjectInfoDic[105062]
					 , new Vector3(mGameObjectInfoDic[105062].mPosX + width
					 			 , mGameObjectInfoDic[105062].mPosY
					 			 , mGameObjectInfoDic[105062].mPosZ));
		
		CreateParentChildRelationship(mGameObjectInfo);
		
		// The banner container is built hidden, because of the false flag, and attached under this
		// screen's root. ExpeditionCompleteEffectsInit and ExpeditionCompleteEffectsStart later
		// move it and animate it.
		mExpeditionCompleteEffectsContainer = new CSExpeditionCompleteEffectsContainer(CSExpeditionCompleteEffectsContainer.mExpeditionCompleteEffectsContainerGameObjectIDList
																					 , CSExpeditionCompleteEffects.mExpeditionCompleteEffectsGameObjectIDList
																					 , false);
		mExpeditionCompleteEffectsContainer.CreateParentChildRelationship(mGameObjectInfo);

		// Every child is activated first, then the screen root is hidden until View(true) is
		// called.
		SetActiveAll(true);
		SetActive(false);
	}

	/// <summary>
	/// 1-based team number. RegisterExpedition reads mExpeditionTeamInfo[mSelectedTeamID - 1], so
	/// it must be at least 1 before that call.
	/// </summary>
	public int mSelectedTeamID
	{
		get;
		set;
	}
	
	public CSExpeditionCompleteEffectsContainer mExpeditionCompleteEffectsContainer
	{
		get;
		set;
	}
	
	/// <summary>
	/// Set by GetCompleteItem after rewards are rolled. While it is true, NotCompleteAllAction does
	/// nothing, so a reward banner is not replaced by a failure banner.
	/// </summary>
	public bool mGetCompleteFlag
	{
		get;
		set;
	}
	
	/// <summary>
	/// Set when the collect-all button takes a completed expedition. It blocks NotCompleteAllAction
	/// in the same way.
	/// </summary>
	public bool mGetCompleteAllFlag
	{
		get;
		set;
	}
	
	/////////////////////////////////////////////////////////////////////////
	//各種処理
	/////////////////////////////////////////////////////////////////////////
	#region YIELD
	/// <summary>
	/// 探検画面を表示する。
	/// </summary>
	public override void View(bool viewFlag)
	{
		// Hiding only toggles the root. The header and menu setup below runs only when the screen
		// is shown.
		SetActive(viewFlag);

		if(viewFlag == true)
		{
			//メインメニューヘッダーを表示する
			CSSystemMenu.mSystemMenuDic[SystemMenuID.mainHeader].View(true);
			//ユーザーメニューヘッダーを表示する
			CSSystemMenu.mSystemMenuDic[SystemMenuID.userHeader].View(viewFlag);
			//コインメニューメニューヘッダーを表示する
			CSSystemMenu.mSystemMenuDic[SystemMenuID.coinsHeader].View(viewFlag);
			//ユーザーメニューフッターを表示する
			CSSystemMenu.mSystemMenuDic[SystemMenuID.leftMenu].View(viewFlag);
			//サブメニューを非表示にする
			CSSystemMenu.mSystemMenuDic[SystemMenuID.subMenu].View(false);
			//ソートメニューを非表示にする
			CSSystemMenu.mSystemMenuDic[SystemMenuID.sort].View(false);
			//エリアタイトルを非表示にする
			CSSystemMenu.mSystemMenuDic[SystemMenuID.areaTitle].View(false);

			// Maps the five tab objects to their handlers. The key order matches the page indexes
			// 0 to 4 used by UpdateExpeditionPage.
			Dictionary<int, Action<GameObject>> settings = new Dictionary<int, Action<GameObject>>()
			{
				{105050, Tab1TapAction},
				{105051, Tab2TapAction},
				{105052, Tab3TapAction},
				{105053, Tab4TapAction},
				{105061, Tab5TapAction},
			};
			
			// Reads the expedition list entry directly, so that list must already exist in
			// mScrollListDic when the screen is shown.
			Transform fixedTransform = CSListView.mScrollListDic[ListViewID.verticalExpeditionListScreen].mFixingSubCamera.transform;
			float width = fixedTransform.position.x;
			foreach(var pair in settings)
			{
				int targetID = pair.Key;
				Action<GameObject> action = pair.Value;
				mGameObjectInfoDic[targetID].mTapAction = action;
				UpdatePosition(mGameObjectInfoDic[targetID], new Vector3(mGameObjectInfoDic[targetID].mPosX + width, mGameObjectInfoDic[targetID].mPosY, mGameObjectInfoDic[targetID].mPosZ));
			}
			
			// Showing the screen always resets the tabs to page 0.
			UpdateExpeditionPage(0);
			
			// Puts the banner back off screen and disables the overlay before UpdateParameter may
			// start a new banner.
			ExpeditionCompleteEffectsInit();
			UpdateParameter();
		}
	}
	#endregion
	#region YIELD
	
	/// <summary>
	/// Refreshes expedition results. It is skipped while a missed expedition is being shown,
	/// because NotCompleteAllAction calls View(true) again, and that call would otherwise re-enter
	/// here.
	/// </summary>
	public void UpdateParameter()
	{
		if(mNotCompleteAllFlag == true)
		{
			return;
		}
		// Must run before the button update so that expeditions whose time just ran out already
		// count as complete.
		ConfirmExpedition(CSBaseParam.mExpeditionUserInfo);
		UpdateCompleteAllButton();
		// A null GameObject is passed because this call is not a tap. The method only acts if
		// ConfirmExpedition flagged a miss.
		NotCompleteAllAction(null);
	}
	
	private void UpdateCompleteAllButton()
	{
		// The button is shown when at least one expedition is in the complete state. For example,
		// states able, complete and expediting give count 1, so it is shown.
		bool active = false;
		int count = 0;
		foreach(ExpeditionUserInfo info in CSBaseParam.mExpeditionUserInfo.Values) 
		{
			if(info.mExpeditionState == ExpeditionStateType.complete) 
			{
				count++;
			}
		}
		if(count >= 1)
		{
			active = true;
		}
		CSGameObject.SetActive(mGameObjectInfoDic[105002].mGameObject, active);
	}
	#endregion
	#region YIELD
	/// <summary>
	/// NotCompleteAll共通処理
	/// </summary>
	public void NotCompleteAllAction(GameObject gameObject)
	{
		// Nothing to do unless ConfirmExpedition has flagged a miss, and a pending reward banner
		// always takes priority.
		if(mNotCompleteAllFlag == false)
		{
			return;
		}
		if(mGetCompleteFlag == true)
		{
			return;
		}
		if(mGetCompleteAllFlag == true)
		{
			return;
		}
		int i, count;
		string comment = string.Empty;
		// Only the first missed entry found is handled per call. The break below ends the loop,
		// and later misses are picked up by the nested View(true) refresh after this one.
		foreach(ExpeditionUserInfo info in CSBaseParam.mExpeditionUserInfo.Values) 
		{
			if(info.mExpeditionState == ExpeditionStateType.miss) 
			{
				// A miss returns the expedition to able and frees its team, the same way
				// GetCompleteItem does for a success, but no rewards are given.
				info.mExpeditionState = ExpeditionStateType.able;
				comment = info.mComment;
				mNotCompleteAllFlag = true;
				mNotCompleteAllEffectStartFlag = true;
				// mTeamID is 1-based, so team 1 is element 0. This must be read before mTeamID is
				// reset to 0 below.
				List<int> uuIDList = CSBaseParam.mExpeditionTeamInfo[info.mTeamID - 1].mUUIDList;
				List<UnitUserInfo> unitUserInfoList = new List<UnitUserInfo>(4);
				UnitUserInfo unitUserInfo;
				// Slots with uuid 0 or less, or with no matching unit, are skipped, so the list
				// holds only real members.
				for(count = uuIDList.Count, i = 0;i < count; ++i)
				{
					unitUserInfo = new UnitUserInfo();
					unitUserInfo = unitUserInfo.GetUnitInfo(CSBaseParam.mUnitUserInfo, uuIDList[i]);
					// unitUserInfo.mNumberがnullの場合はListへの追加処理を行わない
					if(uuIDList[i] > 0 && unitUserInfo != null)
					{
						UnitUserInfo info2 = new UnitUserInfo();
						info2.CopyUnitUserInfo(info2, unitUserInfo);
						unitUserInfoList.Add(info2);
					}
				}

				// チームのメンバー全員のユニットの状態(UnitftUserStatusType)を通常状態(normal)に戻す
				foreach(UnitUserInfo unitUser in unitUserInfoList)
			    {
					unitUserInfo = new UnitUserInfo();
					// The status is set on the record that GetUnitInfo returns from mUnitUserInfo,
					// not on the list entries, which are CopyUnitUserInfo results.
					unitUserInfo.GetUnitInfo(CSBaseParam.mUnitUserInfo, unitUser.mUUID).mStatus = UnitUserStatusType.normal;
				}
				
				CSBaseParam.mExpeditionTeamInfo[info.mTeamID - 1].mSelectedFlag = false;
				
				// Clearing the time and setting team 0 means ConfirmExpedition's mTeamID > 0 check
				// will skip this entry from now on.
				info.mCompleteDateTime = default(DateTime);
				info.mTeamID = 0;
				break;
			}
		}
		// An empty comment means no missed entry was found, so both flags are cleared. The nested
		// View(true) then runs UpdateParameter normally.
		if(comment == string.Empty)
		{
			mNotCompleteAllFlag = false;
			mNotCompleteAllEffectStartFlag = false;
		}
		
		new ExpeditionUserInfo().SaveExpeditionUserInfo(CSBaseParam.mExpeditionUserInfo, "DataFile/User/ExpeditionUserInfo_txt.bytes");
		// Redraws the screen. If a miss was handled, the flag is still true, so the nested
		// UpdateParameter returns at once.
		View(true);

		if(mNotCompleteAllFlag == true)
		{
			// The banner is reset and filled with the miss comment (false selects the failure
			// variant) before it slides in.
			ExpeditionCompleteEffectsInit();
			mExpeditionCompleteEffectsContainer.mExpeditionCompleteEffectsObject.UpdateExpeditionCompleteEffectsInfo(false, comment);
			ExpeditionCompleteEffectsStart();
		}
	}
	#endregion
	#region YIELD
	/// <summary>
	/// CompleteAll共通処理
	/// </summary>
	public void GetCompleteAllButtonTapAction(GameObject gameObject)
	{
		// Handles only the first complete entry found in the dictionary. Its comment becomes the
		// banner text.
		string comment = string.Empty;
		foreach(ExpeditionUserInfo info in CSBaseParam.mExpeditionUserInfo.Values) 
		{
			if(info.mExpeditionState == ExpeditionStateType.complete) 
			{
				GetCompleteItem(info.mExpeditionID);
				comment = info.mComment;
				mGetCompleteAllFlag = true;
				break;
			}
		}
		// The file is saved whether or not an entry was found.
		new ExpeditionUserInfo().SaveExpeditionUserInfo(CSBaseParam.mExpeditionUserInfo, "DataFile/User/ExpeditionUserInfo_txt.bytes");
		// Because mGetCompleteAllFlag is set first, the nested NotCompleteAllAction returns early
		// and cannot replace the reward banner.
		View(true);

		if(mGetCompleteAllFlag == true)
		{
			// true selects the reward variant of the banner. Tapping the overlay after it slides
			// in leads on to DropItemInfo.ViewNextGetItem.
			mExpeditionCompleteEffectsContainer.mExpeditionCompleteEffectsObject.UpdateExpeditionCompleteEffectsInfo(true, comment);
			ExpeditionCompleteEffectsInit();
			ExpeditionCompleteEffectsStart();
		}
	}
	#endregion
	#region YIELD
	/// <summary>
	/// CompleteItem共通処理
	/// </summary>
	public void GetCompleteItem(int expeditionID)
	{
		int i, count;
		ExpeditionUserInfo info = new ExpeditionUserInfo();
		// Looks up the entry by expedition ID, then returns it to able so it can be started again.
		info = info.GetExpeditionUserInfo(CSBaseParam.mExpeditionUserInfo, expeditionID);
		info.mExpeditionState = ExpeditionStateType.able;
		// Expeditions that ConfirmExpedition unlocked as ableStandby become able only when a
		// reward is collected.
		foreach(ExpeditionUserInfo info2 in CSBaseParam.mExpeditionUserInfo.Values) 
		{
			if(info2.mExpeditionState == ExpeditionStateType.ableStandby) 
			{
				info2.mExpeditionState = ExpeditionStateType.able;
			}
		}
		
		// Must be read while mTeamID is still set. The team is released further down.
		List<int> uuIDList = CSBaseParam.mExpeditionTeamInfo[info.mTeamID - 1].mUUIDList;
		List<UnitUserInfo> unitUserInfoList = new List<UnitUserInfo>(4);
		UnitUserInfo unitUserInfo;
		for(count = uuIDList.Count, i = 0; i < count; ++i)
		{
			unitUserInfo = new UnitUserInfo();
			unitUserInfo = unitUserInfo.GetUnitInfo(CSBaseParam.mUnitUserInfo, uuIDList[i]);
			// unitUserInfo.mNumberがnullの場合はListへの追加処理を行わない
			if(uuIDList[i] > 0 && unitUserInfo != null)
			{
				UnitUserInfo info2 = new UnitUserInfo();
				info2.CopyUnitUserInfo(info2, unitUserInfo);
				unitUserInfoList.Add(info2);
			}
		}

		// チームのメンバー全員のユニットの状態(UnitftUserStatusType)を通常状態(normal)に戻す
		foreach(UnitUserInfo unitUser in unitUserInfoList)
	    {
			unitUserInfo = new UnitUserInfo();
			unitUserInfo.GetUnitInfo(CSBaseParam.mUnitUserInfo, unitUser.mUUID).mStatus = UnitUserStatusType.normal;
		}
		
		CSBaseParam.mExpeditionTeamInfo[info.mTeamID - 1].mSelectedFlag = false;
		
		info.mCompleteDateTime = default(DateTime);
		info.mTeamID = 0;
		
		// The drop queue is cleared so it holds only this expedition's rewards when the banner
		// shows them one by one.
		DropItemInfo.DropItemInfoDic.Clear();

		// The three lists line up by index: reward slot k uses its item ID, probability and count
		// at position k.
		List<int> idList = new List<int>{info.mRewardItemID1, info.mRewardItemID2, info.mRewardItemID3, info.mRewardItemID4};
		List<int> probabilityList = new List<int>{info.mRewardProbability1, info.mRewardProbability2, info.mRewardProbability3, info.mRewardProbability4};
		List<int> countList = new List<int>{info.mRewardItemID1Count, info.mRewardItemID2Count, info.mRewardItemID3Count, info.mRewardItemID4Count};

		count = probabilityList.Count;
		for(i = 0; i < count; ++i)
		{
			int targetID = idList[i];
			int probability = probabilityList[i];
			int max = countList[i];
			int min = 0;
			// Random.Range with int arguments excludes the upper bound, so selectID is 1 to 999.
			int selectID = UnityEngine.Random.Range(1, 1000);
			// Amount is count / 10 times a factor from probability / 1000 up to 0.999, truncated
			// to an int. For example, count 30 and probability 500 give 3 × 0.5 to 0.999, which is
			// 1.5 to about 3.0, so 1 or 2 items are dropped. A count below 10 can truncate to 0.
			int consumeValue = (int)((max / 10f) * (UnityEngine.Random.Range(probability, 1000) / 1000f));
			// Slots with item ID 0 or an amount of 0 add nothing.
			if(targetID > 0 && consumeValue > 0 && selectID >= min + 1 && selectID <= 1000)
			{
				DropItemInfo.AddItem(targetID, consumeValue);
			}
		}
		// Marks that rewards are waiting, which blocks the miss banner in NotCompleteAllAction.
		mGetCompleteFlag = true;
	}
	#endregion
	#region YIELD
	/// <summary>
	/// 探検登録
	/// </summary>
	public void RegisterExpedition(Dictionary<int, ExpeditionUserInfo> expeditionUserInfo, int expeditionID)
	{
		int i, count;
		ExpeditionUserInfo info = new ExpeditionUserInfo();
		info = info.GetExpeditionUserInfo(expeditionUserInfo, expeditionID);
		
		// Only expeditions in the able or unknown state can be started. Any other state falls
		// through to the empty else and does nothing.
		if(info.mExpeditionState == ExpeditionStateType.able || info.mExpeditionState == ExpeditionStateType.unknown)
		{
			List<int> uuidList = CSBaseParam.mExpeditionTeamInfo[mSelectedTeamID - 1].mUUIDList;
			List<UnitUserInfo> unitUserInfoList = new List<UnitUserInfo>(4);
			UnitUserInfo unitUserInfo;
			for(count = uuidList.Count, i = 0; i < count; ++i)
			{
				// A uuid of 0 or less marks an empty team slot.
				if(uuidList[i] <= 0)
				{
					continue;
				}
				unitUserInfo = new UnitUserInfo();
				unitUserInfo = unitUserInfo.GetUnitInfo(CSBaseParam.mUnitUserInfo, uuidList[i]);
				// unitUserInfo.mNumberがnullの場合はListへの追加処理を行わない
				if(uuidList[i] > 0 && unitUserInfo != null)
				{
					UnitUserInfo info2 = new UnitUserInfo();
					info2.CopyUnitUserInfo(info2, unitUserInfo);
					unitUserInfoList.Add(info2);
				}
			}
			
			// A team with no members cannot start.
			if(unitUserInfoList.Count <= 0)
			{
				return;
			}
			
			// Only the first member's status is checked. Message 10 is shown when that member is
			// already on an expedition.
			if(unitUserInfoList[0].mStatus == UnitUserStatusType.expedition)
			{
				((CSGeneralMessageBox)CSMessageBox.mMessageBoxDic[TransitionID.messageBox]).View(CSBaseParam.mMessageBoxInfo, 10);
				return;
			}
			
			//キャラクターのエネルギー値をチェックする
			foreach(UnitUserInfo unitUserInfo2 in unitUserInfoList)
			{
				// Energy is stored as an offset clamped to -200 to 0, as in ConsumeEnergy. The
				// test blocks a member whose mEnergy is -80 or lower: -80 + 100 = 20 is blocked,
				// while -79 gives 21 and passes. Message 11 is shown.
				if(unitUserInfo2.mEnergy + 100 <= 20)
				{
					((CSGeneralMessageBox)CSMessageBox.mMessageBoxDic[TransitionID.messageBox]).View(CSBaseParam.mMessageBoxInfo, 11);
					return;
				}
			}

			//キャラクターのヒットポイントをチェックする
			foreach(UnitUserInfo unitUserInfo2 in unitUserInfoList)
			{
				// Any member with negative HP blocks the start with message 12.
				if(unitUserInfo2.mHp < 0)
				{
					((CSGeneralMessageBox)CSMessageBox.mMessageBoxDic[TransitionID.messageBox]).View(CSBaseParam.mMessageBoxInfo, 12);
					return;
				}
			}

			//治療中キャラクターのチェックを行う
			foreach(UnitUserInfo unitUserInfo2 in unitUserInfoList)
			{
				// Members listed in the first treatment space block the start with message 13.
				if(CSBaseParam.mTreatmentSpaceInfo[0].mUUIDList.Contains(unitUserInfo2.mUUID))
				{
					((CSGeneralMessageBox)CSMessageBox.mMessageBoxDic[TransitionID.messageBox]).View(CSBaseParam.mMessageBoxInfo, 13);
					return;
				}
			}
			
			//探索コスト(クリスタルの数)をチェックする
			string[] priceArray = info.mCost.Replace(" ", string.Empty).Replace("\r", string.Empty).Split(':');
			List<string> priceList = new List<string>();
			priceList.AddRange(priceArray);
			
			List<int> itemIDTable = new List<int>{111, 112, 113, 114, 115, 116};
			count = itemIDTable.Count;
			// 買い物が出来るだけのクリスタルの数を持っているかチェックする
			ItemUserInfo itemUserInfo = new ItemUserInfo();
			// Every item is checked before any is deducted, so a shortage in a later slot leaves
			// all possessions unchanged. Message 14 is shown.
			for(i = 0; i < count; ++i)
			{
				if(itemUserInfo.GetItemUserInfo(CSBaseParam.mItemUserInfo, itemIDTable[i]).mPossessions < int.Parse(priceList[i]))
				{
					((CSGeneralMessageBox)CSMessageBox.mMessageBoxDic[TransitionID.messageBox]).View(CSBaseParam.mMessageBoxInfo, 14);
					return;
				}
			}
			// 実際にクリスタルの減算を行う
			for(i = 0; i < count; ++i)
			{
				itemUserInfo = itemUserInfo.GetItemUserInfo(CSBaseParam.mItemUserInfo, itemIDTable[i]);
				itemUserInfo.mPossessions -= int.Parse(priceList[i]);
			}

			// Each team member loses 20 energy. The result is clamped to -200 to 0 inside
			// ConsumeEnergy.
			ConsumeEnergy(uuidList, -20);
			CSBaseParam.mExpeditionTeamInfo[mSelectedTeamID - 1].mSelectedFlag = true;

			DateTime currentTime = CSTimer.GetCompensationNowTime();
			// Completion time is the compensated current time plus the expedition's duration.
			// ConfirmExpedition compares against this time.
			info.mCompleteDateTime = currentTime + info.mTimeSpan;
			info.mExpeditionState = ExpeditionStateType.expediting;
			info.mTeamID = mSelectedTeamID;
			
			//チームのメンバー全員のユニットの状態(UnitftUserStatusType)を探索中状態(expedition)に変更する
			foreach(UnitUserInfo unitUser in unitUserInfoList)
			{
				unitUserInfo = new UnitUserInfo();
				// Marks every member as on an expedition. The check at the top of this method
				// relies on that status for the first member.
				unitUserInfo.GetUnitInfo(CSBaseParam.mUnitUserInfo, unitUser.mUUID).mStatus = UnitUserStatusType.expedition;
			}
			
			// All four changed tables are saved, and then the transition reloads the expedition
			// screen.
			new UnitUserInfo().SaveUnitUserInfo(CSBaseParam.mUnitUserInfo, "DataFile/User/UnitUserInfo_txt.bytes");
			new TeamInfo().SaveInvestigateTeam(CSBaseParam.mExpeditionTeamInfo, "DataFile/User/ExpeditionTeamInfo_txt.bytes");
			new ExpeditionUserInfo().SaveExpeditionUserInfo(CSBaseParam.mExpeditionUserInfo, "DataFile/User/ExpeditionUserInfo_txt.bytes");
			new ItemUserInfo().SaveItemUserInfo(CSBaseParam.mItemUserInfo, "DataFile/User/ItemUserInfo_txt.bytes");
			
			CSTransit.Transition(TransitionID.expedition);
		}
		else
		{
			
		}
	}
	#endregion
	#region YIELD
	/// <summary>
	/// Settles every expedition whose time has passed, is still expediting and has a team. Each one
	/// becomes complete or miss. Member statuses stay unchanged here, and are reset later by
	/// GetCompleteItem or NotCompleteAllAction.
	/// </summary>
	public void ConfirmExpedition(Dictionary<int, ExpeditionUserInfo> expeditionUserInfo)
	{
		int i, count;
		List<string> releaseList = new List<string>();

		DateTime currentTime = CSTimer.GetCompensationNowTime();
		foreach(ExpeditionUserInfo info in expeditionUserInfo.Values)
		{
			if(currentTime >= info.mCompleteDateTime && info.mExpeditionState == ExpeditionStateType.expediting && info.mTeamID > 0)
			{
				bool successFlag = true;
				List<int> uuidList = CSBaseParam.mExpeditionTeamInfo[info.mTeamID - 1].mUUIDList;
				List<UnitUserInfo> unitUserInfoList = new List<UnitUserInfo>(4);
				for(count = uuidList.Count, i = 0; i < count; ++i)
				{
					UnitUserInfo unitUserInfo = new UnitUserInfo();
					unitUserInfo = unitUserInfo.GetUnitInfo(CSBaseParam.mUnitUserInfo, uuidList[i]);
					// unitUserInfo.mNumberがnullの場合はListへの追加処理を行わない
					if(uuidList[i] > 0 && unitUserInfo != null)
					{
						UnitUserInfo info2 = new UnitUserInfo();
						info2.CopyUnitUserInfo(info2, unitUserInfo);
						unitUserInfoList.Add(info2);
					}
				}
				int energyTotal = 0;

				foreach(UnitUserInfo unitUserInfo in unitUserInfoList)
				{
					// Each member adds mEnergy + 100, which is 100 at full energy and -100 at the
					// floor of -200.
					energyTotal += unitUserInfo.mEnergy + 100;
				}
				// Success chance is the average of those values divided by 100. For example,
				// members at -20 and -60 give (80 + 40) / 200 = 0.6, so the expedition fails when
				// the roll is above 0.6.
				float random = UnityEngine.Random.Range(0f, 1f);
				if((energyTotal) / (unitUserInfoList.Count * 100f) < random)
				{
					successFlag = false;
				}
				
				// The team needs at least mCompulsoryMemberCount real members.
				if(unitUserInfoList.Count < info.mCompulsoryMemberCount)
				{
					successFlag = false;
				}
				
				// compulsoryCharIDに指定されているマスターデータキャラクターのチェック
				if(info.mCompulsoryCharID.Length > 0)
				{
					List<int> targetList = new List<int>();
					foreach(UnitUserInfo unitUserInfo in unitUserInfoList)
					{
						targetList.Add(unitUserInfo.mChID);
					}
					// mCompulsoryCharID is a colon-separated list of character IDs. Entries that
					// do not parse, or are 0 or less, are ignored. Every other ID must match some
					// member's mChID.
					string[] charIDArray = info.mCompulsoryCharID.Replace(" ", string.Empty).Replace("\r", string.Empty).Split(new string[]{":"}, StringSplitOptions.None);
					foreach(string data in charIDArray)
					{
						int id;
						if(int.TryParse(data , out id))
						{
							if(id > 0 && !targetList.Contains(int.Parse(data)))
							{
								successFlag = false;
								break;
							}
						}
					}
				}
				
				// compulsoryTotalLevelチェック
				if(info.mCompulsoryTotalLevel <= 0)
				{
					//処理なし
				}
				else
				{
					int targetLv = 0;
					foreach(UnitUserInfo unitUserInfo in unitUserInfoList)
					{
						targetLv += unitUserInfo.mLv;
					}
					if(targetLv < info.mCompulsoryTotalLevel)
					{
						successFlag = false;
					}
				}

				if(successFlag == true)
				{
					info.mExpeditionState = ExpeditionStateType.complete;
					// The expedition IDs unlocked by this success are collected and applied after
					// the loop, so the dictionary is not changed while it is being enumerated.
					string[] releaseArray = info.mReleaseID.Replace(" ", string.Empty).Replace("\r", string.Empty).Split(new char[]{':'}, StringSplitOptions.RemoveEmptyEntries);
					releaseList.AddRange(releaseArray);
					info.mCompleteCount++;
					MissionEvent.MissionEventAction00014(info);
				}
				else
				{
					info.mExpeditionState = ExpeditionStateType.miss;
					// Flags the miss so that UpdateParameter's call to NotCompleteAllAction will
					// release the team and show the failure banner.
					mNotCompleteAllFlag = true;
				}
			}
		}
		foreach(string releaseData in releaseList)
		{
			ExpeditionUserInfo info = new ExpeditionUserInfo();
			// The state is read with the dictionary indexer, so the entry for releaseId must exist
			// once GetNewExpeditionUserInfo returns.
			int releaseId = int.Parse(releaseData);
			info.GetNewExpeditionUserInfo(expeditionUserInfo, releaseId);
			// Only locked entries (unknown or empty) become ableStandby. Entries that are already
			// available keep their state.
			if(expeditionUserInfo[releaseId].mExpeditionState == ExpeditionStateType.unknown || expeditionUserInfo[releaseId].mExpeditionState == ExpeditionStateType.empty)
			{
				expeditionUserInfo[releaseId].mExpeditionState = ExpeditionStateType.ableStandby;
			}
		}
		new UnitUserInfo().SaveUnitUserInfo(CSBaseParam.mUnitUserInfo, "DataFile/User/UnitUserInfo_txt.bytes");
		new TeamInfo().SaveInvestigateTeam(CSBaseParam.mExpeditionTeamInfo, "DataFile/User/ExpeditionTeamInfo_txt.bytes");
		new ExpeditionUserInfo().SaveExpeditionUserInfo(CSBaseParam.mExpeditionUserInfo, "DataFile/User/ExpeditionUserInfo_txt.bytes");

		// Redraws the list so the new states appear.
		CSListView.mScrollListDic[ListViewID.verticalExpeditionListScreen].View(true);
	}

	private void ConsumeEnergy(List<int> uuidList, int consumeValue)
	{
		int i, count = uuidList.Count;
		for(i = 0; i < count; ++i)
		{
			UnitUserInfo unitUserInfo;
			UnitUserInfo unitUserInfo2 = new UnitUserInfo();
			unitUserInfo = unitUserInfo2.GetUnitInfo(CSBaseParam.mUnitUserInfo, uuidList[i]);
			// consumeValue is added and the result is clamped to -200 to 0. For example, -190 with
			// -20 gives -210, which is stored as -200.
			unitUserInfo.mEnergy = Mathf.Clamp(unitUserInfo.mEnergy + consumeValue, -200, 0);
		}
	}
	#endregion
	#region YIELD
	/// <summary>
	/// 探索エフェクト準備
	/// </summary>
	public void ExpeditionCompleteEffectsInit()
	{
		Transform fixedTransform = CSListView.mScrollListDic[ListViewID.verticalExpeditionListScreen].mFixingSubCamera.transform;
		float width = fixedTransform.position.x;
		
		// Parks the banner one width left of the camera's x, which is its start position for
		// ExpeditionCompleteEffectsStart.
		UpdatePosition(mExpeditionCompleteEffectsContainer.mGameObjectInfoList[0], new Vector3(-mExpeditionCompleteEffectsContainer.mGameObjectInfoList[0].mWidth + width
																							 , mExpeditionCompleteEffectsContainer.mGameObjectInfoList[0].mPosY
																							 , mExpeditionCompleteEffectsContainer.mGameObjectInfoList[0].mPosZ));

		// The overlay is hidden and its taps are ignored until a banner is started.
		CSGameObject.SetActive(mGameObjectInfoDic[105062].mGameObject, false);
		mGameObjectInfoDic[105062].mTapAction = GameObjectInfo.NullAction;
	}
	#endregion
	#region YIELD
	/// <summary>
	/// 探索エフェクト開始
	/// </summary>
	public void ExpeditionCompleteEffectsStart()
	{
		Transform fixedTransform = CSListView.mScrollListDic[ListViewID.verticalExpeditionListScreen].mFixingSubCamera.transform;
		float width = fixedTransform.position.x;
		
		// The overlay is shown but ignores taps until the slide-in finishes and the callback
		// enables it.
		CSGameObject.SetActive(mGameObjectInfoDic[105062].mGameObject, true);
		mGameObjectInfoDic[105062].mTapAction = GameObjectInfo.NullAction;
		
		// Slides the banner from off screen on the left, past +2 and -2 around the centre, to rest
		// at the camera's x. The 2.0 value is passed to the animation, with color values from
		// transparent to opaque.
		mExpeditionCompleteEffectsContainer.mGameObjectInfoList[0].mExpandedAnimationInfo = new ExpandedAnimationInfo(mExpeditionCompleteEffectsContainer.mGameObjectInfoList[0]
																													, false
																													, MoveFlag.stop
																													, 0
																													, new Vector3[]{new Vector3(-mExpeditionCompleteEffectsContainer.mGameObjectInfoList[0].mWidth + width
																																 			  , mExpeditionCompleteEffectsContainer.mGameObjectInfoList[0].mGameObject.transform.position.y
																																 			  , mExpeditionCompleteEffectsContainer.mGameObjectInfoList[0].mGameObject.transform.position.z)
																																 	  	  	  , new Vector3(2f + width
																																 			  , mExpeditionCompleteEffectsContainer.mGameObjectInfoList[0].mGameObject.transform.position.y
																																 			  , mExpeditionCompleteEffectsContainer.mGameObjectInfoList[0].mGameObject.transform.position.z)
																																 			  , new Vector3(-2f + width
																																 			  , mExpeditionCompleteEffectsContainer.mGameObjectInfoList[0].mGameObject.transform.position.y
																																 			  , mExpeditionCompleteEffectsContainer.mGameObjectInfoList[0].mGameObject.transform.position.z)
																																 			  , new Vector3(0f + width
																																 			  , mExpeditionCompleteEffectsContainer.mGameObjectInfoList[0].mGameObject.transform.position.y
																																 			  , mExpeditionCompleteEffectsContainer.mGameObjectInfoList[0].mGameObject.transform.position.z)}
																													, new MoveDirectionFlag[]{MoveDirectionFlag.continuation
																																			, MoveDirectionFlag.continuation
																																			, MoveDirectionFlag.continuation
																																			, MoveDirectionFlag.continuation}
																													, 2.0f
																													, CallbackExpeditionCompleteEffectsStart
																													, new Color(0f, 0f, 0f, 0f)
																													, new Color(1f, 1f, 1f, 1f)
																													, null
																													, ResizeFlag.invalid
																													, 0
																													, null
																													, 0f
																													, null
																													, -1
																													, null);

		// The banner object is made visible only after its animation is set up.
		CSGameObject.SetActive(mExpeditionCompleteEffectsContainer.mGameObjectInfoList[0].mGameObject, true);
	}
	#endregion
	#region YIELD
	/// <summary>
	/// 探索エフェクトを再開する処理
	/// </summary>
	private void CallbackExpeditionCompleteEffectsStart(GameObject gameObject)
	{
		// Once the banner has settled, the next tap on the overlay slides it out.
		mGameObjectInfoDic[105062].mTapAction = ExpeditionCompleteEffectsReStart;
	}
	#endregion
	#region YIELD
	/// <summary>
	/// 探索エフェクトを再開する処理
	/// </summary>
	public void ExpeditionCompleteEffectsReStart(GameObject gameObject)
	{
		// Taps are disabled at once, so a second tap during the slide-out cannot start the
		// animation again.
		mGameObjectInfoDic[105062].mTapAction = GameObjectInfo.NullAction;
		
		Transform fixedTransform = CSListView.mScrollListDic[ListViewID.verticalExpeditionListScreen].mFixingSubCamera.transform;
		float width = fixedTransform.position.x;
		
		// Slides the banner from the centre, past -2, out to one width right of the camera's x.
		mExpeditionCompleteEffectsContainer.mGameObjectInfoList[0].mExpandedAnimationInfo = new ExpandedAnimationInfo(mExpeditionCompleteEffectsContainer.mGameObjectInfoList[0]
																													, false
																													, MoveFlag.stop
																													, 0
																													, new Vector3[]{new Vector3(0f + width
																																 			  , mExpeditionCompleteEffectsContainer.mGameObjectInfoList[0].mGameObject.transform.position.y
																																 			  , mExpeditionCompleteEffectsContainer.mGameObjectInfoList[0].mGameObject.transform.position.z)
																															  	  	 		  , new Vector3(-2f + width
																																 			  , mExpeditionCompleteEffectsContainer.mGameObjectInfoList[0].mGameObject.transform.position.y
																																 			  , mExpeditionCompleteEffectsContainer.mGameObjectInfoList[0].mGameObject.transform.position.z)
																															  	  			  , new Vector3(mExpeditionCompleteEffectsContainer.mGameObjectInfoList[0].mWidth + width
																																 			  , mExpeditionCompleteEffectsContainer.mGameObjectInfoList[0].mGameObject.transform.position.y
																																 			  , mExpeditionCompleteEffectsContainer.mGameObjectInfoList[0].mGameObject.transform.position.z)}
																													, new MoveDirectionFlag[]{MoveDirectionFlag.continuation
																																			, MoveDirectionFlag.continuation
																																			, MoveDirectionFlag.continuation}
																													, 2.0f
																													, CallbackExpeditionCompleteEffectsReStart
																													, new Color(0f, 0f, 0f, 0f)
																													, new Color(1f, 1f, 1f, 1f)
																													, null
																													, ResizeFlag.invalid
																													, 0
																													, null
																													, 0f
																													, null
																													, -1
																													, null);
	}
	#endregion
	#region YIELD
	/// <summary>
	/// 次の取得アイテムを表示する処理
	/// </summary>
	private void CallbackExpeditionCompleteEffectsReStart(GameObject gameObject)
	{
		// After the banner leaves, the next queued drop item is shown.
		DropItemInfo.ViewNextGetItem(gameObject);
	}
	#endregion
	#region YIELD
	/// <summary>
	/// 画面に表示する探索のタブ一覧情報を更新する。
	/// </summary>
	public void UpdateExpeditionPage(int pageIndex)
	{
		// The tab object IDs listed in page order. The selected tab uses the "_a" texture and all
		// others use "_b". An index outside 0 to 4 shows every tab as "_b".
		List<int> targetID = new List<int>{105050
										 , 105051
										 , 105052
										 , 105053
										 , 105061};
		((CSVerticalExpeditionListScreen)CSListView.mScrollListDic[ListViewID.verticalExpeditionListScreen]).mPageIndex = pageIndex;
		// The page index is also stored on the list screen, so that list entry must exist before
		// this is called.
		int i, count = targetID.Count;
		for(i = 0; i < count; ++i)
		{
			if(i == pageIndex)
			{
				CSAtlas.UpdateTexture(mGameObjectInfoDic[targetID[i]], mGameObjectInfoDic[targetID[i]].mFileName.Replace("_b","_a"));
			}
			else
			{
				CSAtlas.UpdateTexture(mGameObjectInfoDic[targetID[i]], mGameObjectInfoDic[targetID[i]].mFileName.Replace("_a","_b"));
			}
		}
	}
	#endregion
	#region YIELD
	/// <summary>
	/// 一覧表示されいるタブの１つをタップした時の処理
	/// </summary>
	private void Tab1TapAction(GameObject gameObject)
	{
		// Creates the expedition list at offset (50, 0, 0) if it is missing, because
		// UpdateExpeditionPage and the cast below need it.
		if(!CSListView.mScrollListDic.ContainsKey(ListViewID.verticalExpeditionListScreen))
		{
			// キー情報の追加処理
			CSListView.mScrollListDic[ListViewID.verticalExpeditionListScreen] = new CSVerticalExpeditionListScreen(new Vector3(50, 0, 0));
		}
		CSVerticalExpeditionListScreen scrollView = (CSVerticalExpeditionListScreen)CSListView.mScrollListDic[ListViewID.verticalExpeditionListScreen];
		scrollView.mPageIndex = 0;
		UpdateExpeditionPage(0);
		scrollView.View(true);
	}
	#endregion
	#region YIELD
	/// <summary>
	/// 一覧表示されいるタブの１つをタップした時の処理
	/// </summary>
	private void Tab2TapAction(GameObject gameObject)
	{
		// Same as tab 1, but selects page 1.
		if(!CSListView.mScrollListDic.ContainsKey(ListViewID.verticalExpeditionListScreen))
		{
			// キー情報の追加処理
			CSListView.mScrollListDic[ListViewID.verticalExpeditionListScreen] = new CSVerticalExpeditionListScreen(new Vector3(50, 0, 0));
		}
		CSVerticalExpeditionListScreen scrollView = (CSVerticalExpeditionListScreen)CSListView.mScrollListDic[ListViewID.verticalExpeditionListScreen];
		scrollView.mPageIndex = 1;
		UpdateExpeditionPage(1);
		scrollView.View(true);
	}
	#endregion
	#region YIELD
	/// <summary>
	/// 一覧表示されいるタブの１つをタップした時の処理
	/// </summary>
	private void Tab3TapAction(GameObject gameObject)
	{
		// Same as tab 1, but selects page 2.
		if(!CSListView.mScrollListDic.ContainsKey(ListViewID.verticalExpeditionListScreen))
		{
			// キー情報の追加処理
			CSListView.mScrollListDic[ListViewID.verticalExpeditionListScreen] = new CSVerticalExpeditionListScreen(new Vector3(50, 0, 0));
		}
		CSVerticalExpeditionListScreen scrollView = (CSVerticalExpeditionListScreen)CSListView.mScrollListDic[ListViewID.verticalExpeditionListScreen];
		scrollView.mPageIndex = 2;
		UpdateExpeditionPage(2);
		scrollView.View(true);
	}
	#endregion
	#region YIELD
	/// <summary>
	/// 一覧表示されいるタブの１つをタップした時の処理
	/// </summary>
	private void Tab4TapAction(GameObject gameObject)
	{
		// Same as tab 1, but selects page 3.
		if(!CSListView.mScrollListDic.ContainsKey(ListViewID.verticalExpeditionListScreen))
		{
			// キー情報の追加処理
			CSListView.mScrollListDic[ListViewID.verticalExpeditionListScreen] = new CSVerticalExpeditionListScreen(new Vector3(50, 0, 0));
		}
		CSVerticalExpeditionListScreen scrollView = (CSVerticalExpeditionListScreen)CSListView.mScrollListDic[ListViewID.verticalExpeditionListScreen];
		scrollView.mPageIndex = 3;
		UpdateExpeditionPage(3);
		scrollView.View(true);
	}
	#endregion
	#region YIELD
	/// <summary>
	/// 一覧表示されいるタブの１つをタップした時の処理
	/// </summary>
	private void Tab5TapAction(GameObject gameObject)
	{
		// Same as tab 1, but selects page 4, the last object in the tab list.
		if(!CSListView.mScrollListDic.ContainsKey(ListViewID.verticalExpeditionListScreen))
		{
			// キー情報の追加処理
			CSListView.mScrollListDic[ListViewID.verticalExpeditionListScreen] = new CSVerticalExpeditionListScreen(new Vector3(50, 0, 0));
		}
		CSVerticalExpeditionListScreen scrollView = (CSVerticalExpeditionListScreen)CSListView.mScrollListDic[ListViewID.verticalExpeditionListScreen];
		scrollView.mPageIndex = 4;
		UpdateExpeditionPage(4);
		scrollView.View(true);
	}
	#endregion
}
