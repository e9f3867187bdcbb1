/*
 * Drives the mission list screen: showing it refreshes mission progress, applies daily, weekly and
 * monthly resets, marks finished missions complete and unlocks the missions they release. Claiming
 * a reward sets the mission to completed, promotes waiting missions to orderable and rolls item
 * drops into DropItemInfo. The claim-all button loops that claim over every complete mission, and
 * mGetCompleteAllFlag keeps the drops from earlier claims in the batch. Mission state lives in
 * CSBaseParam.mMissionUserInfo and is saved to file after each confirm or claim pass.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>画面：ミッション一覧</summary>
public class CSMissionListScreen : CSCommonScreen
{
	// <summary>コンストラクタ</summary>
	public CSMissionListScreen() :
		base(CSBaseParam.mGameObjectIDDic[TransitionID.missionList], "MissionListScreen")
	{
		// Hooked up before the hierarchy is built, so the claim-all object carries its tap action
		// from the start.
		mGameObjectInfoDic[(int)ButtonID.b_GetCompleteAllButton].mTapAction = GetCompleteAllButtonTapAction;

        CreateParentChildRelationship(mGameObjectInfo);

        // Everything is switched on first and then the screen itself is hidden, so it stays out of
        // view until View(true) is called.
        SetActiveAll(true);
        SetActive(false);
	}

	/// <summary>まとめて報酬受け取りボタン押下チェック</summary>
	public bool mGetCompleteAllFlag { get; set; }

    //---------------------------------------------------------

	// <summary>画面を表示する</summary>
    // <param name="viewFlag">true:表示、false:非表示</param>
    public override void View(bool viewFlag)
	{
        SetActive(viewFlag);

        // Hiding returns here, so the list and header menus keep whatever state they had.
        if (viewFlag == false)
        {
            return;
        }

		CSListView.mScrollListDic[ListViewID.verticalMissionListScreen].View(viewFlag);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.mainHeader].View(true);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.userHeader].View(viewFlag);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.coinsHeader].View(viewFlag);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.leftMenu].View(viewFlag);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.subMenu].View(false);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.sort].View(false);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.areaTitle].View(false);

		// Runs on every show, so opening the screen re-checks resets and completion and saves the
		// mission file.
		UpdateParameter();
	}

	public void UpdateParameter()
	{
		// These event actions run before ConfirmMission, so progress they record is counted in the
		// completion check.
		MissionEvent.MissionEventAction00003();
		MissionEvent.MissionEventAction00004();
		MissionEvent.MissionEventAction00005();

		ConfirmMission(CSBaseParam.mMissionUserInfo);
		UpdateCompleteAllButton();
	}

	/// <summary>
	/// The claim-all button is visible only while at least one mission is in the complete state.
	/// </summary>
	private void UpdateCompleteAllButton()
	{
		bool flag = false;
		int completeCount = 0;

		foreach (MissionUserInfo tMissionData in CSBaseParam.mMissionUserInfo.Values)
		{
			if (tMissionData.mMissionState == MissionStateType.complete)
			{
				completeCount++;
			}
		}

		if (completeCount >= 1)
		{
			flag = true;
		}

        CSGameObject.SetActive(mGameObjectInfoDic[(int)ButtonID.b_GetCompleteAllButton].mGameObject, flag);
	}

	/// <summary>すべての報酬を受け取る</summary>
	/// <param name="gameObject"></param>
    public void GetCompleteAllButtonTapAction(GameObject gameObject)
	{
		// The flag is set on the first claim, so every later GetCompleteItem call in this loop
		// keeps the drops gathered so far instead of clearing them.
		foreach (MissionUserInfo tMissionData in CSBaseParam.mMissionUserInfo.Values)
		{
			if (tMissionData.mMissionState == MissionStateType.complete)
			{
				GetCompleteItem(tMissionData.mMissionID);
				mGetCompleteAllFlag = true;
			}
		}

		// A single save covers the whole batch. View(true) then re-runs the confirm pass, which
		// can complete and release further missions.
		new MissionUserInfo().SaveMissionUserInfo(CSBaseParam.mMissionUserInfo, "DataFile/User/MissionUserInfo_txt.bytes");

		View(true);

		// The sound and drop display appear only if at least one mission was claimed. The flag is
		// cleared afterwards so a single claim later clears old drops again.
		if (mGetCompleteAllFlag)
		{
			CSSound.GreatSuccessSEPlay();
			DropItemInfo.ViewNextGetItem(gameObject);
		}

		mGetCompleteAllFlag = false;
	}

    // <summary>報酬受け取り処理</summary>
	// <param name="missionID"></param>
	public void GetCompleteItem(int missionID)
	{
		int count, maxCount;

        // 選択したミッションを報酬受取済みに変更
        MissionUserInfo tMissionUserInfo = new MissionUserInfo();
        // The lookup result replaces the blank instance, so the state changes below apply to the
        // stored entry for missionID.
        tMissionUserInfo = tMissionUserInfo.GetMissionUserInfo(CSBaseParam.mMissionUserInfo, missionID);

		tMissionUserInfo.mMissionState = MissionStateType.completed;
		tMissionUserInfo.mRequiredCount = 0;

		// 待機中のミッションを受注可能に変更
		foreach (MissionUserInfo tMissionData in CSBaseParam.mMissionUserInfo.Values)
		{
			// Missions released by ConfirmMission wait as ableStandby and become orderable only
			// here, when any reward is claimed.
			if (tMissionData.mMissionState == MissionStateType.ableStandby)
			{
				tMissionData.mMissionState = MissionStateType.able;
			}
		}

		// まとめて受け取り中でなければ
		if (mGetCompleteAllFlag == false)
		{
			// A single claim starts a fresh drop list. During claim-all the list accumulates
			// across missions.
			DropItemInfo.DropItemInfoDic.Clear();
		}

		List<int> rewardItemID = new List<int>()
		{
			tMissionUserInfo.mRewardItemID1,
			tMissionUserInfo.mRewardItemID2,
			tMissionUserInfo.mRewardItemID3,
			tMissionUserInfo.mRewardItemID4
		};

		List<int> rewardProbability = new List<int>()
		{
			tMissionUserInfo.mRewardProbability1,
			tMissionUserInfo.mRewardProbability2,
			tMissionUserInfo.mRewardProbability3,
			tMissionUserInfo.mRewardProbability4
		};

		List<int> rewardItemIDCount = new List<int>()
		{
			tMissionUserInfo.mRewardItemID1Count,
			tMissionUserInfo.mRewardItemID2Count,
			tMissionUserInfo.mRewardItemID3Count,
			tMissionUserInfo.mRewardItemID4Count
		};

		maxCount = rewardProbability.Count; // リストの数を代入
		for (count = 0; count < maxCount; count++)
		{
			int minNumber = 0;
			int number = Random.Range(1, 1000);
			// The count field is scaled by a tenth and then by a random factor from the
			// probability up to 999 per thousand (the int Range upper bound is exclusive). For
			// example, count 50 and probability 500 give 5.0 × 500..999 / 1000 = 2.5..4.995,
			// truncated to 2..4 items.
			int dropItemCount = (int)((rewardItemIDCount[count] / 10.0f) * Random.Range(rewardProbability[count], 1000) / 1000.0f);
			// Slots with no item ID, or with a roll that truncates to zero, add nothing.
			if ((rewardItemID[count] > 0) && (dropItemCount > 0))
			{
				if ((number >= minNumber + 1) && (number <= 1000))
				{
					DropItemInfo.AddItem(rewardItemID[count], dropItemCount);
				}
			}
		}
	}

	// <summary>ミッションの確認とグレー表示変更</summary>
	// <param name="missionUserInfo">ミッションユーザーデータ</param>
    public void ConfirmMission(Dictionary<int, MissionUserInfo> missionUserInfo)
	{
		List<string> releaseIDList = new List<string>();

        System.DateTime tDateTime = CSTimer.GetCompensationNowTime();

        // Time elapsed since the stored mission reset time. Whole days of it decide the daily
        // reset and bound the calendar walk below.
        System.TimeSpan tTimeSpan = tDateTime.ToLocalTime() - CSTimer.mDateTimeMission.ToLocalTime();
        bool tRecordChangeUpdateFlag = false;
        int tDaySum = 0;
        int tWeekSum = 0;
        int tMonthSum = 0;
        int tDaySpan = (int)tTimeSpan.TotalDays;
        System.DateTime tNextDateTime = CSTimer.mDateTimeMission.ToLocalTime().AddDays(1);
        System.TimeSpan tTimeSpanDay = new System.TimeSpan(1, 0, 0, 0);

        // Walks one day at a time from the day after the stored time and counts the Mondays and
        // month-firsts crossed. For example, stored Friday 4:59 and now Tuesday 6:00 give a span
        // of 4, so Saturday, Sunday, Monday and Tuesday are checked and tWeekSum becomes 1.
        for (tDaySum = 0, tWeekSum = 0, tMonthSum = 0; tDaySum < tDaySpan; tDaySum++)
        {
            if (tNextDateTime.DayOfWeek == System.DayOfWeek.Monday)
            {
                tWeekSum += 1;
            }

            if (tNextDateTime.Day == 1)
            {
                tMonthSum += 1;
            }

            tNextDateTime += tTimeSpanDay;
        }

		// 期限でミッションを更新する
		foreach (MissionUserInfo tMissionData in missionUserInfo.Values)
		{
			// リセット
			if (tMissionData.mMissionEventType == MissionEventType.daily)
			{
                // A reset makes only mission 101 orderable, disables the others of this type and
                // zeroes progress. continue then skips the completion check for it.
                if (tTimeSpan.TotalDays >= 1)
                {
                    tRecordChangeUpdateFlag = true;

                    if (tMissionData.mMissionID == 101)
                    {
                        tMissionData.mMissionState = MissionStateType.able;
                    }
                    else
                    {
                        tMissionData.mMissionState = MissionStateType.disable;
                    }

					tMissionData.mRequiredCount = 0;

					continue;
				}
			}
			else if (tMissionData.mMissionEventType == MissionEventType.weekly)
			{
                // Resets if a Monday was crossed, or if at least a day passed and today is Monday.
                if(tWeekSum >= 1 || (tTimeSpan.TotalDays >= 1 && tDateTime.ToLocalTime().DayOfWeek == System.DayOfWeek.Monday))
                {
                    tRecordChangeUpdateFlag = true;

                    if (tMissionData.mMissionID == 201)
                    {
                        tMissionData.mMissionState = MissionStateType.able;
                    }
                    else
                    {
                        tMissionData.mMissionState = MissionStateType.disable;
                    }

					tMissionData.mRequiredCount = 0;

					continue;
				}
			}
			else if (tMissionData.mMissionEventType == MissionEventType.monthly)
			{
				if(tMonthSum >= 1 || (tTimeSpan.TotalDays >= 1 && tDateTime.ToLocalTime().Day == 1))
				{
                    tRecordChangeUpdateFlag = true;

					if (tMissionData.mMissionID == 301)
					{
						tMissionData.mMissionState = MissionStateType.able;
					}
					else
					{
						tMissionData.mMissionState = MissionStateType.disable;
					}

					tMissionData.mRequiredCount = 0;

					continue;
				}
			}

            // Non-reset missions that are being worked on become complete once progress reaches
            // the requirement.
            if (tMissionData.mMissionState == MissionStateType.requesting)
			{
				if (tMissionData.mRequiredCount >= tMissionData.mRequired)
				{
					tMissionData.mMissionState = MissionStateType.complete;
					// Release IDs are colon-separated. Spaces and carriage returns are stripped
					// and empty tokens are dropped.
					string[] releaseID = tMissionData.mReleaseID.Replace(" ", string.Empty).Replace("\r", string.Empty).Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
					releaseIDList.AddRange(releaseID);
				}
				continue;
			}
		}

		foreach (string tReleaseID in releaseIDList)
		{
            // Each token must parse as an int, or int.Parse throws. Only unknown or disabled
            // targets move to ableStandby, so missions already in progress keep their state.
            new MissionUserInfo().GetNewMissionUserInfo(missionUserInfo, int.Parse(tReleaseID));

			if (missionUserInfo[int.Parse(tReleaseID)].mMissionState == MissionStateType.unknown ||
				missionUserInfo[int.Parse(tReleaseID)].mMissionState == MissionStateType.disable)
			{
				missionUserInfo[int.Parse(tReleaseID)].mMissionState = MissionStateType.ableStandby;
			}
		}

		// The stored time moves forward only when some reset fired, so the day count keeps growing
		// until a reset happens.
		if (tRecordChangeUpdateFlag)
		{
			// 朝5時前の場合は前日の4時59分を基準にする
            if (tDateTime.ToLocalTime().Hour < 5)
            {
                System.TimeSpan tOneDays = new System.TimeSpan(1, 0, 0, 0);
                System.DateTime tYesterday = tDateTime.ToLocalTime() - tOneDays;
                CSTimer.mDateTimeMission = new System.DateTime(tYesterday.Year, tYesterday.Month, tYesterday.Day, 4, 59, 0, 0).ToUniversalTime();
            }
            else
            {
                // 朝5時以降の場合は当日の4時59分を基準にする
                System.DateTime tDay = tDateTime.ToLocalTime();
                CSTimer.mDateTimeMission = new System.DateTime(tDay.Year, tDay.Month, tDay.Day, 4, 59, 0, 0).ToUniversalTime();
            }

			CSTimer.SaveDateTimeInfo();
        }

		// ミッションを更新またはグレー表示の為に保存
		new UserConfigInfo().SaveUserConfigInfo(CSBaseParam.mUserConfigInfo, "DataFile/User/UserConfigInfo_txt.bytes");
		// Saved even without changes, and the list is redrawn so it shows the new states.
		new MissionUserInfo().SaveMissionUserInfo(CSBaseParam.mMissionUserInfo, "DataFile/User/MissionUserInfo_txt.bytes");
		CSListView.mScrollListDic[ListViewID.verticalMissionListScreen].View(true);
	}
}
