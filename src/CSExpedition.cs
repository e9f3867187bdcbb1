/*
 * Drives one expedition panel from an ExpeditionUserInfo. UpdateExpeditionUserInfo stores the
 * info. Unless the state is empty or unknown, it reveals the panel and refreshes the six costs,
 * the time, the requirement and reward texts, and the three state buttons; otherwise it shows an
 * empty frame. All three buttons share TapAction, which starts team building for an available
 * expedition or collects a completed one.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class CSExpedition : CSObject
{
    /// <summary>
    /// The constructor and update methods index mGameObjectInfoDic by 105005 to 105015 and by
    /// 105019, and all of these are in this list.
    /// </summary>
    public static List<int> mExpeditionGameObjectIDList;

    static CSExpedition()
    {
        List<int> gameObjectIDList = new List<int>();
        gameObjectIDList.Add(105018);
        gameObjectIDList.Add(105005);
        gameObjectIDList.Add(105006);
        gameObjectIDList.Add(105007);
        gameObjectIDList.Add(105008);
        gameObjectIDList.Add(105009);
        gameObjectIDList.Add(105010);
        gameObjectIDList.Add(105011);
        gameObjectIDList.Add(105012);
        gameObjectIDList.Add(105013);
        gameObjectIDList.Add(105014);
        gameObjectIDList.Add(105015);
        gameObjectIDList.Add(105019);
        mExpeditionGameObjectIDList = gameObjectIDList;
    }

    #region プロパティ

    public ExpeditionUserInfo mExpeditionUserInfo { get; set; }
    /// <summary>
    /// Static, so all panels share it and it keeps the last chosen ID.
    /// </summary>
    public static int mLastSelectedExpeditionID { get; set; }

    #endregion

    #region パブリックメソッド

    public CSExpedition(List<int> gameObjectIDList) : base(gameObjectIDList)
    {
        // Only these three buttons take taps. The handler branches on state, not on which button
        // was hit.
        mGameObjectInfoDic[105014].mTapAction = TapAction;
        mGameObjectInfoDic[105015].mTapAction = TapAction;
        mGameObjectInfoDic[105019].mTapAction = TapAction;
    }

    public void UpdateExpeditionUserInfo(ExpeditionUserInfo ExpeditionUserInfo)
    {
        mExpeditionUserInfo = ExpeditionUserInfo;

        if (mExpeditionUserInfo.mExpeditionState != ExpeditionStateType.empty && mExpeditionUserInfo.mExpeditionState != ExpeditionStateType.unknown)
        {
            if (mGameObjectInfoList[0].mGameObject.transform.parent != null)
            {
                CSGameObject.SetActiveAll(mGameObjectInfoList[0].mGameObject.transform.parent.gameObject, true);
            }

            UpdateExpeditionAttributeFI();
            UpdateExpeditionAttributeWA();
            UpdateExpeditionAttributeEA();
            UpdateExpeditionAttributeWI();
            UpdateExpeditionAttributeLI();
            UpdateExpeditionAttributeDA();
            UpdateTime();
            UpdateRequirement();
            UpdateComplete();
            UpdateTeamSelect();
            UpdateExpediting();
            UpdateCompleteReceipt();
            DeleteAllEmptyFrame();
        }
        else
        {
            SetEmptyFrame();
        }
    }

    public void UpdateExpeditionAttributeFI()
    {
        // The cost is one colon-separated string with spaces and carriage returns removed. For
        // example, "10 : 0 : 5 : 0 : 0 : 3" gives six fields. Each attribute method parses it
        // again and takes its own index: FI 0, WI 1, EA 2, WA 3, LI 4, DA 5. A shorter cost throws
        // IndexOutOfRangeException.
        string[] stringArray = mExpeditionUserInfo.mCost.Replace(" ", string.Empty).Replace("\r", string.Empty).Split(new char[] {':'});
        CSTextGameObject.UpdateText(mGameObjectInfoDic[105005], stringArray[0]);
    }

    public void UpdateExpeditionAttributeWI()
    {
        string[] stringArray = mExpeditionUserInfo.mCost.Replace(" ", string.Empty).Replace("\r", string.Empty).Split(new char[] {':'});
        CSTextGameObject.UpdateText(mGameObjectInfoDic[105008], stringArray[1]);
    }

    public void UpdateExpeditionAttributeEA()
    {
        string[] stringArray = mExpeditionUserInfo.mCost.Replace(" ", string.Empty).Replace("\r", string.Empty).Split(new char[] {':'});
        CSTextGameObject.UpdateText(mGameObjectInfoDic[105007], stringArray[2]);
    }

    public void UpdateExpeditionAttributeWA()
    {
        string[] stringArray = mExpeditionUserInfo.mCost.Replace(" ", string.Empty).Replace("\r", string.Empty).Split(new char[] {':'});
        CSTextGameObject.UpdateText(mGameObjectInfoDic[105006], stringArray[3]);
    }

    public void UpdateExpeditionAttributeLI()
    {
        string[] stringArray = mExpeditionUserInfo.mCost.Replace(" ", string.Empty).Replace("\r", string.Empty).Split(new char[] {':'});
        CSTextGameObject.UpdateText(mGameObjectInfoDic[105009], stringArray[4]);
    }

    public void UpdateExpeditionAttributeDA()
    {
        string[] stringArray = mExpeditionUserInfo.mCost.Replace(" ", string.Empty).Replace("\r", string.Empty).Split(new char[] {':'});
        CSTextGameObject.UpdateText(mGameObjectInfoDic[105010], stringArray[5]);
    }

    public void UpdateTime()
    {
        string text = "--:--:--";
        DateTime dateTime;
        if (mExpeditionUserInfo.mExpeditionState == ExpeditionStateType.able)
        {
            // An available expedition shows its full duration with whole days as a suffix, so 1
            // day 3 hours reads 03:00:00 plus +1.
            text = mExpeditionUserInfo.mTimeSpan.Hours.ToString("D2") + ":" + mExpeditionUserInfo.mTimeSpan.Minutes.ToString("D2") + ":" + mExpeditionUserInfo.mTimeSpan.Seconds.ToString("D2");
            if (mExpeditionUserInfo.mTimeSpan.Days >= 1)
            {
                text += "(+" + mExpeditionUserInfo.mTimeSpan.Days + "日)";
            }
        }
        else if (mExpeditionUserInfo.mExpeditionState == ExpeditionStateType.expediting)
        {
            DateTime baseDateTime = CSTimer.GetCompensationNowTime();
            if (mExpeditionUserInfo.mCompleteDateTime < baseDateTime)
            {
                // Once the completion time has passed, the display shows 00:00:00 and the
                // expedition screen refreshes its parameters on every later call.
                dateTime = new DateTime(0);
                ((CSExpeditionScreen)CSCommonScreen.mCommonScreenDic[TransitionID.expedition]).UpdateParameter();
            }
            else
            {
                // Subtracting the current ticks gives a DateTime whose clock fields equal the
                // remaining time and whose Day is one more than the whole days left. With 26 hours
                // left that is Day 2 at 02:00:00, shown with +1.
                dateTime = mExpeditionUserInfo.mCompleteDateTime - new TimeSpan(baseDateTime.Ticks);
            }

            text = dateTime.Hour.ToString("D2") + ":" + dateTime.Minute.ToString("D2") + ":" + dateTime.Second.ToString("D2");
            if (dateTime.Day > 1)
            {
                text = text + "(+" + (dateTime.Day - 1).ToString() + "日)";
            }
        }

        // Any state other than able or expediting keeps the --:--:-- placeholder.
        CSTextGameObject.UpdateText(mGameObjectInfoDic[105011], text);
    }

    public void UpdateRequirement()
    {
        string text = CSTextGameObject.ReplaceBreakCode(mExpeditionUserInfo.mComment, true, 21);
        CSTextGameObject.UpdateText(mGameObjectInfoDic[105012], text);
    }

    public void UpdateComplete()
    {
        CSTextGameObject.UpdateText(mGameObjectInfoDic[105013], mExpeditionUserInfo.mRewardComment);
    }

    public void UpdateTeamSelect()
    {
        // Each button is tied to a different state, so at most one of the three is visible.
        bool expediting;
        if (mExpeditionUserInfo.mExpeditionState == ExpeditionStateType.able)
        {
            expediting = true;
        }
        else
        {
            expediting = false;
        }

        CSGameObject.SetActive(mGameObjectInfoDic[105014].mGameObject, expediting);
    }

    public void UpdateExpediting()
    {
        bool expediting;
        if (mExpeditionUserInfo.mExpeditionState == ExpeditionStateType.expediting)
        {
            expediting = true;
        }
        else
        {
            expediting = false;
        }

        CSGameObject.SetActive(mGameObjectInfoDic[105015].mGameObject, expediting);
    }

    public void UpdateCompleteReceipt()
    {
        bool completeReceipt;
        if (mExpeditionUserInfo.mExpeditionState == ExpeditionStateType.complete)
        {
            completeReceipt = true;
        }
        else
        {
            completeReceipt = false;
        }

        CSGameObject.SetActive(mGameObjectInfoDic[105019].mGameObject, completeReceipt);
    }



    public void SetEmptyFrame()
    {
        // The subtree is hidden and only the parent is shown again. A panel with no parent is left
        // unchanged.
        if (mGameObjectInfoList[0].mGameObject.transform.parent == null)
        {
            return;
        }

        CSGameObject.SetActiveAll(mGameObjectInfoList[0].mGameObject.transform.parent.gameObject, false);

        CSGameObject.SetActive(mGameObjectInfoList[0].mGameObject.transform.parent.gameObject, true);
    }

    public void DeleteAllEmptyFrame()
    {
    }

    public void TapAction(GameObject gameObject)
    {
        // Taps are ignored without a valid ID, and in states other than able and complete they do
        // nothing.
        if (mExpeditionUserInfo.mExpeditionID <= 0)
        {
            return;
        }

        if (mExpeditionUserInfo.mExpeditionState == ExpeditionStateType.able)
        {
            // The ID is recorded before the transition, so it is already set when team build
            // starts.
            mLastSelectedExpeditionID = mExpeditionUserInfo.mExpeditionID;
            CSTransit.Transition(TransitionID.teamBuild);
        }
        else if (mExpeditionUserInfo.mExpeditionState == ExpeditionStateType.complete)
        {
            CSExpeditionScreen expeditionScreen = ((CSExpeditionScreen)CSCommonScreen.mCommonScreenDic[TransitionID.expedition]);
            expeditionScreen.GetCompleteItem(mExpeditionUserInfo.mExpeditionID);

            // After collection, every ableStandby expedition becomes able before the whole table
            // is saved, so the file holds the promoted states.
            foreach (ExpeditionUserInfo expeditionUserInfo in CSBaseParam.mExpeditionUserInfo.Values)
            {
                if (expeditionUserInfo.mExpeditionState == ExpeditionStateType.ableStandby)
                {
                    expeditionUserInfo.mExpeditionState = ExpeditionStateType.able;
                }
            }

            new ExpeditionUserInfo().SaveExpeditionUserInfo(CSBaseParam.mExpeditionUserInfo, "DataFile/User/ExpeditionUserInfo_txt.bytes");

            // The screen is redrawn, then the completion effects get this expedition's comment and
            // are initialised and started, in that order.
            CSCommonScreen.mCommonScreenDic[TransitionID.expedition].View(true);
            expeditionScreen.mExpeditionCompleteEffectsContainer.mExpeditionCompleteEffectsObject.UpdateExpeditionCompleteEffectsInfo(true, mExpeditionUserInfo.mComment);
            expeditionScreen.ExpeditionCompleteEffectsInit();
            expeditionScreen.ExpeditionCompleteEffectsStart();
        }
    }

    #endregion
}
