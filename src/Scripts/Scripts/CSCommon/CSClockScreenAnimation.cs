/*
 * Sets up the home screen clock and turns its hands. OnInit first updates the hands. It then takes
 * the size, texture and position of the clock object under the shared Clock effect from the base
 * data for ID 100020, and hides the home screen's own object with that ID. OnUpdate does nothing
 * unless the current transition is home. Otherwise it rotates objects 100023, 100024 and 100022 as
 * the hour, minute and second hands, using the compensated current time converted to local time.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// HOMEの時計画像の針演出クラス
/// </summary>
public class CSClockScreenAnimation : MonoBehaviour
{
    /// <summary>
    /// 初期化
    /// </summary>
    /// <returns>無</returns>
    public void OnInit()
    {
        OnUpdate();

        // 時計画像を設定
        CSHomeScreen homeScreen = (CSHomeScreen)CSCommonScreen.mCommonScreenDic[TransitionID.home];
        // Holds a single entry, but the loop below works for any IDs placed here that have entries
        // in mGameObjectInfoBase.
        Dictionary<int, GameObjectInfo> ObjInfoList = new Dictionary<int, GameObjectInfo>
        {
            { 100020, new GameObjectInfo() },
        };

        ObjInfoList[100020].mGameObject = CSGeneralEffects.mGeneralEffectGameObjectList["Clock"].transform.GetChild(0).gameObject.transform.GetChild(0).gameObject;

        // 大きさ設定
        foreach (int mGameObjectID in ObjInfoList.Keys)
        {
            // Width and height from the base data become the x and y scale; z keeps its current
            // scale.
            ObjInfoList[mGameObjectID].mGameObject.transform.localScale = new Vector3(CSBaseParam.mGameObjectInfoBase[mGameObjectID].mWidth, CSBaseParam.mGameObjectInfoBase[mGameObjectID].mHeight, ObjInfoList[mGameObjectID].mGameObject.transform.localScale.z);
            CSAtlas.UpdateTexture(ObjInfoList[mGameObjectID], CSBaseParam.mGameObjectInfoBase[mGameObjectID].mFileName);
        }

        // 位置設定
        CSGeneralEffects.mGeneralEffectGameObjectList["Clock"].transform.GetChild(0).position = new Vector3(CSBaseParam.mGameObjectInfoBase[100020].mPosX, CSBaseParam.mGameObjectInfoBase[100020].mPosY, CSBaseParam.mGameObjectInfoBase[100020].mPosZ);

        // 非表示設定
        CSGameObject.SetActive(homeScreen.mGameObjectInfoDic[100020].mGameObject, false);
    }

    /// <summary>
    /// 更新
    /// </summary>
    /// <returns>無</returns>
    public static void OnUpdate()
    {
        // Returns early when the home screen is not current, so calls made elsewhere change
        // nothing.
        if(CSTransit.mTransitionID != TransitionID.home)
        {
            return;
        }

        System.DateTime compensationNowTime = CSTimer.GetCompensationNowTime();
        // Angles are negated because a positive z rotation turns counter-clockwise, which makes
        // the hands move clockwise. The hour angle is minute/720*360 plus hour/12*360, with the
        // 12-hour value taken from the "%h" format; e.g. 3:30 gives 15 + 90 = 105 degrees.
        CSHomeScreen homeScreen = (CSHomeScreen)CSCommonScreen.mCommonScreenDic[TransitionID.home];

        // 角度設定
        homeScreen.mGameObjectInfoDic[100023].mGameObject.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -(compensationNowTime.ToLocalTime().Minute / (60.0f * 12.0f) * 360.0f + int.Parse(compensationNowTime.ToLocalTime().ToString("%h")) / 12.0f * 360.0f)));
        // The minute angle adds second/3600*360 to minute/60*360; e.g. 30 minutes 30 seconds gives
        // 180 + 3 = 183 degrees.
        homeScreen.mGameObjectInfoDic[100024].mGameObject.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -(compensationNowTime.ToLocalTime().Second / (60.0f * 60.0f) * 360.0f + compensationNowTime.ToLocalTime().Minute / 60.0f * 360.0f)));
        // The second angle includes millisecond/60000*360 so the hand moves smoothly; e.g. 15.5
        // seconds gives 90 + 3 = 93 degrees.
        homeScreen.mGameObjectInfoDic[100022].mGameObject.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -(compensationNowTime.ToLocalTime().Millisecond / 60000.0f * 360.0f + compensationNowTime.ToLocalTime().Second / 60.0f * 360.0f)));
    }
}
