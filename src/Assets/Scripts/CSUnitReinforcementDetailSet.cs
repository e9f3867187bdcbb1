/*
 * Builds and refreshes the view for picking reinforcement units, which has a page of up to four
 * candidates and a four-slot selection row, each held in its own team container set. Candidates
 * come from the global unit table and are filtered, sorted and paged by mPageIndex, while the
 * selection row mirrors the UUID list of the detail object's TeamInfo. UpdateParameter resets
 * paging and selection, clears the team to four zero UUIDs and then refreshes both rows, so it is
 * the entry point when the view opens. Several methods read screens from
 * CSModalScreen.mModalScreenDic, so those screens must be registered before any refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSUnitReinforcementDetailSet : CSObject
{
	public static List<int> mUnitReinforcementDetailSetGameObjectIDList;
	/// <summary>
	/// Keyed by set object ID. A non-empty list supplies a GameObjectInfo ID whose position offsets
	/// the children, and the static constructor registers an empty one, which gives a zero offset.
	/// </summary>
	private static Dictionary<int, List<int>> mUnitReinforcementDetailSetGameObjectPosList;
	/// <summary>
	/// The current page of candidates; its capacity of 4 also serves as the page size in
	/// UpdateUnitUserInfoParameter.
	/// </summary>
	private List<UnitUserInfo> mUnitUserInfoList = new List<UnitUserInfo>(4);
	public List<UnitUserInfo> mSelectingUnitUserInfoList = new List<UnitUserInfo>(4);
	/// <summary>
	/// The whole filtered and sorted candidate list that pages are cut from.
	/// </summary>
	public List<UnitUserInfo> mMainInfoList = new List<UnitUserInfo>();
	private CSTeamContainerSet mTeamContainerSet;
	private CSTeamContainerSet mSelectingTeamContainerSet;
	
	public CSUnitReinforcementDetailSet(List<int> unitReinforcementDetailSetGameObjectIDList) : base(unitReinforcementDetailSetGameObjectIDList)
	{
		mUnitReinforcementDetailObject = new CSUnitReinforcementDetailObject(CSBaseParam.mGameObjectIDDic[TransitionID.unitReinforcementDetail]);
		mUnitReinforcementDetailObject.CreateParentChildRelationship(mGameObjectInfoList[0]);
		Vector3 position;
		// An empty position list, as registered for 10199099, leaves the offset at zero.
		if(mUnitReinforcementDetailSetGameObjectPosList[unitReinforcementDetailSetGameObjectIDList[0]].Count > 0)
		{
			GameObjectInfo tmpGameObjectInfo = GameObjectInfo.GetGameObjectInfo(mUnitReinforcementDetailSetGameObjectPosList[unitReinforcementDetailSetGameObjectIDList[0]][0]);
			position = new Vector3(tmpGameObjectInfo.mPosX, tmpGameObjectInfo.mPosY, tmpGameObjectInfo.mPosZ);
		}
		else
		{
			position = new Vector3(0.0f,0.0f,0.0f);
		}
		// Each child of the detail object is passed to TranslatePosition with the offset plus the
		// root's world position.
		foreach(KeyValuePair<int, GameObjectInfo> item in mUnitReinforcementDetailObject.mGameObjectInfoDic)
		{
			TranslatePosition(item.Value, new Vector3(position.x + mGameObjectInfoList[0].mGameObject.transform.position.x, position.y + mGameObjectInfoList[0].mGameObject.transform.position.y, position.z + mGameObjectInfoList[0].mGameObject.transform.position.z));
		}
		
		// This set holds the candidate row; the second set, built from the selecting ID list,
		// shows the units chosen for the team.
		mTeamContainerSet = new CSTeamContainerSet(CSTeamContainerSet.mTeamContainerSetDGameObjectIDList, CSTeamSet.mTeamSetDGameObjectIDList, CSUnitContainer.mReinforcementUnitContainerGameObjectIDList);
		mTeamContainerSet.CreateParentChildRelationship(mGameObjectInfoList[0]);
		TranslatePosition(mTeamContainerSet.mGameObjectInfoList[0], new Vector3(position.x + mGameObjectInfoList[0].mGameObject.transform.position.x, position.y + mGameObjectInfoList[0].mGameObject.transform.position.y, position.z + mGameObjectInfoList[0].mGameObject.transform.position.z));

		mSelectingTeamContainerSet = new CSTeamContainerSet(CSTeamContainerSet.mTeamContainerSetDSelectingGameObjectIDList, CSTeamSet.mTeamSetDGameObjectIDList, CSUnitContainer.mReinforcementUnitContainerGameObjectIDList);
		mSelectingTeamContainerSet.CreateParentChildRelationship(mGameObjectInfoList[0]);
		TranslatePosition(mSelectingTeamContainerSet.mGameObjectInfoList[0], new Vector3(position.x + mGameObjectInfoList[0].mGameObject.transform.position.x, position.y + mGameObjectInfoList[0].mGameObject.transform.position.y, position.z + mGameObjectInfoList[0].mGameObject.transform.position.z));
		
		mPageIndex = 0;
	}
	
	static CSUnitReinforcementDetailSet()
	{
		mUnitReinforcementDetailSetGameObjectIDList = new List<int>();
		mUnitReinforcementDetailSetGameObjectIDList.Add(10199099);
		
		mUnitReinforcementDetailSetGameObjectPosList = new Dictionary<int, List<int>>();
		mUnitReinforcementDetailSetGameObjectPosList.Add(10199099, new List<int>());
	}

	public CSUnitReinforcementDetailObject mUnitReinforcementDetailObject { get; set; }
	
	public int mPageIndex { get; set; }

	public void UpdateParameter()
	{
		CSUnitReinforcementDetailObject unitReinforcementDetail = ((CSUnitReinforcementDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitReinforcementDetail]).mUnitReinforcementDetailSet.mUnitReinforcementDetailObject;
		TeamInfo teamInfo = unitReinforcementDetail.mTeamInfo;

		mPageIndex = 0;
		// -1 marks that no team slot and no unit are selected; both are reset around the candidate
		// refresh.
		unitReinforcementDetail.mSelectedTeamIndex = -1;                              
		UpdateUnitUserInfoParameter();
		unitReinforcementDetail.mSelectedUUID = -1;
		
		// Four zero UUIDs make an empty team, because UpdateSelectingUnitUserInfoParameter draws a
		// UUID of 0 or less as an empty slot.
		teamInfo.mUUIDList = new List<int>(4);
		for(int i = 0; i < teamInfo.mUUIDList.Capacity; i++)
		{
			teamInfo.mUUIDList.Add(0);
		}
		UpdateSelectingUnitUserInfoParameter();		
	}
	
	public void UpdateUnitUserInfoParameter()
	{
		CSUnitDetailModalScreen unitDetail = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		
		int i, j;

		Dictionary<int, UnitUserInfo> unitUserInfoDic = new Dictionary<int, UnitUserInfo>();
		mUnitUserInfoList.Clear();
		TeamInfo addErrorInfo = new TeamInfo();
		foreach(UnitUserInfo item in CSBaseParam.mUnitUserInfo.Values)
		{
			// A candidate must not be the unit shown in the unit detail screen, must be unlocked,
			// must have status 0 and must not belong to the investigate or expedition team.
			if(item.mUUID != unitDetail.mUnitObject.mUnitUserInfo.mUUID && item.mLockFlag == 0 && (int)item.mStatus == 0 && !addErrorInfo.EnterForTeam(CSBaseParam.mInvestigateTeamInfo, item.mUUID) && !addErrorInfo.EnterForTeam(CSBaseParam.mExpeditionTeamInfo, item.mUUID))
			{
				unitUserInfoDic[item.mUUID] = item;
			}
		}
		
		CSSort sort = new CSSort();
		mMainInfoList = sort.SortReinforcementDetail(unitUserInfoDic, SortTypeReinforcementDetail.leveAscending);
		bool errorFlag = true;
		CSUnitReinforcementDetailModalScreen unitReinforcementDetail = (CSUnitReinforcementDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitReinforcementDetail];
		// When errorFlag is true the candidate slots show. When it is false, message object
		// 10103032 shows instead, with a fixed text if object 10199019 on the reinforcement screen
		// is active, or with its base message if no candidate passed the filter.
		if(CSGameObject.ActiveSelf(unitReinforcementDetail.mGameObjectInfoDic[10199019].mGameObject))
		{
			errorFlag = false;
			CSTextGameObject.UpdateText(mUnitReinforcementDetailObject.mGameObjectInfoDic[10103032], "これ以上強化できません");
		}
		else if(mMainInfoList.Count <= 0)
		{
			errorFlag = false;
			CSTextGameObject.UpdateText(mUnitReinforcementDetailObject.mGameObjectInfoDic[10103032], CSBaseParam.mGameObjectInfoBase[10103032].mMessage);
		}
		CSGameObject.SetActive(mUnitReinforcementDetailObject.mGameObjectInfoDic[10103032].mGameObject, !errorFlag);

		int count = mUnitUserInfoList.Capacity;
		for(i = 0; i < count; i++)
		{
			// This is the page offset. With mPageIndex 1 and ten candidates, indices 4 to 7 are
			// taken; on page 2 only 8 and 9 remain and the loop stops early.
			if(i + count * mPageIndex >= mMainInfoList.Count) 
			{
				break;
			}
			mUnitUserInfoList.Add(mMainInfoList[i + count * mPageIndex]);
		}	
		
		count = 4;
		for(j = 0; j < count; j++)
		{	
			// Slots past the end of the page, or with a non-positive UUID, get the set's empty
			// placeholder; every slot's visibility follows errorFlag.
			if(j >= mUnitUserInfoList.Count || mUnitUserInfoList[j].mUUID <= 0)
			{
				mTeamContainerSet.mTeamSetList[0].mUnitContainerList[j].mUnitObject.UpdateUnitUserInfo(mTeamContainerSet.mTeamSetList[0].mEmptyUnitUserInfoList[j]);
				CSGameObject.SetActive(mTeamContainerSet.mTeamSetList[0].mUnitContainerList[j].mGameObjectInfoList[0].mGameObject, errorFlag);
				continue;
			}
			mTeamContainerSet.mTeamSetList[0].mUnitContainerList[j].mUnitObject.UpdateUnitUserInfo(mUnitUserInfoList[j]);
			CSGameObject.SetActive(mTeamContainerSet.mTeamSetList[0].mUnitContainerList[j].mGameObjectInfoList[0].mGameObject, errorFlag);

		}
	}
	
	public void UpdateSelectingUnitUserInfoParameter()
	{
		TeamInfo teamInfo = ((CSUnitReinforcementDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitReinforcementDetail]).mUnitReinforcementDetailSet.mUnitReinforcementDetailObject.mTeamInfo;

		int i, j;
		CSUnitDetailModalScreen unitDetail = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		
		//チームの入れ替え時の処理
		if(unitDetail.mUnitReferenceObject == null)
		{
			mSelectingUnitUserInfoList.Clear();
			
			UnitUserInfo unitUserInfo = new UnitUserInfo();
			foreach(int uuid in teamInfo.mUUIDList)
			{	
				mSelectingUnitUserInfoList.Add(new UnitUserInfo());
				mSelectingUnitUserInfoList[mSelectingUnitUserInfoList.Count - 1] = unitUserInfo.GetUnitInfo(CSBaseParam.mUnitUserInfo, uuid);
			}
		}
		else
		{
			//チームの更新
			j = teamInfo.mUUIDList.Count;
			for(i = 0; i < j; i++)
			{
				teamInfo.mUUIDList[i] = mSelectingUnitUserInfoList[i].mUUID;
			}
		}
				
		j = 4;
		for(i = 0; i < j; i++)
		{	
			// Same rule as the candidate row: a missing or non-positive UUID shows the empty
			// placeholder.
			if(i >= mSelectingUnitUserInfoList.Count || mSelectingUnitUserInfoList[i].mUUID <= 0)
			{
				mSelectingTeamContainerSet.mTeamSetList[0].mUnitContainerList[i].mUnitObject.UpdateUnitUserInfo(mSelectingTeamContainerSet.mTeamSetList[0].mEmptyUnitUserInfoList[i]);
				continue;
			}
			mSelectingTeamContainerSet.mTeamSetList[0].mUnitContainerList[i].mUnitObject.UpdateUnitUserInfo(mSelectingUnitUserInfoList[i]);
		}
	}
}
