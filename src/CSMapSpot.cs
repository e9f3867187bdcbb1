/*
 * Shows one map spot tile made of three objects and passes taps on it to the investigate-map
 * screen. UpdateMapSpotUserInfo stores the info. For a non-negative spot ID it runs UpdateSpot,
 * which picks a texture by spot state from that screen's event dictionary. For a negative ID it
 * runs SetEmptyFrame, which only returns. DeleteAllEmptyFrame has an empty body.
 */
using UnityEngine;
using System.Collections.Generic;

//----------------------------------------
//マップスポットクラス
//クラスフローを参照に創る
//----------------------------------------
public class CSMapSpot : CSObject {
    //ゲームオブジェクトIDリスト
    public static List<int> mMapSpotGameObjectIDList = new List<int>(new int[]{10402021,10402024,10402014});

    //コンストラクタ
    public CSMapSpot(List<int> gameObjectIDList) : base(gameObjectIDList) {
        // All three objects share one handler, but TapAction checks only object 10402014.
        foreach(var dic in mGameObjectInfoDic){ 
            dic.Value.mTapAction = TapAction;
        }
    }
    
    //スポット情報
    public MapSpotUserInfo mMapSpotUserInfo {get;set;}
    
    //スポット情報更新
    public void UpdateMapSpotUserInfo() {
        var exMapSpotUserInfo = new MapSpotUserInfo();
        // The parameterless overload refetches by the current area and spot ID, so
        // mMapSpotUserInfo must be set first.
        UpdateMapSpotUserInfo(exMapSpotUserInfo.GetMapSpotUserInfo(CSBaseParam.mMapSpotUserInfo,CSBaseParam.mMapAreaID,mMapSpotUserInfo.mMapSpotID));
    }
    
    //スポット情報更新
    public void UpdateMapSpotUserInfo(MapSpotUserInfo MapSpotUserInfo) {
        mMapSpotUserInfo = MapSpotUserInfo;
        // The spot IDs made by CSMapSpotSet are never negative, so placeholder spots take this
        // branch.
        if(mMapSpotUserInfo.mMapSpotID >= 0) {
            UpdateSpot();
            DeleteAllEmptyFrame();
        }
        else {
            SetEmptyFrame();
        }
    }

    //スポットの更新
    public void UpdateSpot() {
        // Without the common screen dictionary, the tile keeps its current texture.
        if(CSCommonScreen.mCommonScreenDic == null) 
            return;
        // The texture name is looked up by spot state. A state missing from the screen's event
        // dictionary throws.
        CSAtlas.UpdateTexture(mGameObjectInfoDic[10402021],((CSInvestigateMapScreen)CSCommonScreen.mCommonScreenDic[TransitionID.investigateMap]).mEeventDictionary[mMapSpotUserInfo.mSpotState]);
        // A falling spot hides all three objects, but only when the first object is still active.
        if(mMapSpotUserInfo.mSpotState == EventType.falling) {
            if(CSGameObject.ActiveSelf(mGameObjectInfoList[0].mGameObject)) {
                foreach(var gameObjectInfo in mGameObjectInfoList) {
                    CSGameObject.SetActive(gameObjectInfo.mGameObject,false);
                }
            }  
        }
        else{
            // Other states turn on only the tile object. Objects hidden by an earlier falling
            // state stay hidden.
            CSGameObject.SetActive(mGameObjectInfoDic[10402021].mGameObject,true);
        }
    }

    //フレームのチェック
    public void SetEmptyFrame() {
        if(mGameObjectInfoList[0].mGameObject.transform.parent == null) 
            return;
    }

    //空フレームの削除
    public void DeleteAllEmptyFrame() {
    }

    //フレームをタップしたときの反応
    public void TapAction(GameObject gameObject) {
        // Taps are ignored while object 10402014 is inactive. AutoTapAction skips this check and
        // always forwards.
        if(!CSGameObject.ActiveSelf(mGameObjectInfoDic[10402014].mGameObject)) {
            return;
        }
        ((CSInvestigateMapScreen)CSCommonScreen.mCommonScreenDic[TransitionID.investigateMap]).TapAction(this);
        
    }

    //スポットの遷移先を調べる
    public void AutoTapAction(GameObject gameObject) {
        ((CSInvestigateMapScreen)CSCommonScreen.mCommonScreenDic[TransitionID.investigateMap]).TapAction(this);
    }
}
