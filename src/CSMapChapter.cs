/*
 * Shows one chapter panel on the map and routes taps on it. UpdateMapChapterUserInfo stores the
 * info and then refreshes the file label, the name, the trophy and the character icons. The
 * parameterless overload refetches the info from CSBaseParam by the current chapter ID, so
 * mMapChapterUserInfo must already be set. TapAction first checks the owned-unit limit and each
 * team member, then branches on chapter state. State 2 goes straight to the area list. State 1
 * checks the chapter's units against the team before going there. Before either transition, the
 * chapter ID is saved in a static for later screens.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//----------------------------------------
//マップチャプタクラス
//クラスフローを参照に創る
//----------------------------------------
public class CSMapChapter : CSObject {
    //ゲームオブジェクトIDリスト
    public static List<int> mMapChapterGameObjectIDList = new List<int>(new int[]{503004,503005,503008,503009,503010,503011,503012,503013,503014,503015,503016,503017,503018,503019,503020});
    //最後にタップしたマップチャプターID
    public static int mLastSelectedMapChapterID {get;set;}

    //コンストラクタ
    public CSMapChapter(List<int> gameObjectIDList) : base(gameObjectIDList) {
        // Every object of the chapter gets the same handler, so a tap on any part of the panel
        // runs TapAction.
        foreach(var dic in mGameObjectInfoDic){ 
            dic.Value.mTapAction = TapAction;
        }
    }
    
    //チャプター情報
    public MapChapterUserInfo mMapChapterUserInfo {get;set;}
    
    //チャプター情報更新
    public void UpdateMapChapterUserInfo() {
        var exMapChapterUserInfo = new MapChapterUserInfo();
        UpdateMapChapterUserInfo(exMapChapterUserInfo.GetMapChapterUserInfo(CSBaseParam.mMapChapterUserInfo,mMapChapterUserInfo.mMapChapterID));
    }
    
    //チャプター情報更新
    public void UpdateMapChapterUserInfo(MapChapterUserInfo MapChapterUserInfo) {
        mMapChapterUserInfo = MapChapterUserInfo;
        UpdateFileName();
        UpdateName();
        UpdateTtrophy();
        UpdateCompulsoryCharIcon();
    }
    
    //ファイル名の更新
    public void UpdateFileName() {
        // The label shows the ID minus 100, padded to three digits. For example, chapter 105 gives
        // "File:005".
        CSTextGameObject.UpdateText(mGameObjectInfoDic[503009],"File:" + (mMapChapterUserInfo.mMapChapterID - 100).ToString("D3"));
    }

    //トロフィの更新
    public void UpdateTtrophy() {
        var trophy = false;
        // State 2 is the state TapAction treats as cleared. Only cleared chapters show the trophy.
        if(mMapChapterUserInfo.mChapterState == 2) {
            trophy = true;
        }
        CSGameObject.SetActive(mGameObjectInfoDic[503011].mGameObject,trophy);
    }
    
    //名前の更新
    public void UpdateName() {
        CSTextGameObject.UpdateText(mGameObjectInfoDic[503010],CSTextGameObject.ReplaceBreakCode(mMapChapterUserInfo.mMapChapterName,false,32));
    }

    //義務キャラアイコンの更新
    public void UpdateCompulsoryCharIcon() {
        // There are eight icon slots, filled in this listed order. Dimmed units are placed first,
        // then coloured ones, and both loops share gameObjectlistCnt.
        var gameObjectList = new List<int>(){503020,503019,503018,503017,503016,503015,503014,503013};
        var gameObjectlistCnt = 0;
        // Placeholder chapters (ID 0) skip both loops, so the final loop hides all eight slots.
        if(mMapChapterUserInfo.mMapChapterID > 0) {
            // The units come as a colon-separated ID list, which is reversed. For "3:0:7", unit 7
            // goes to slot 503020, 0 is skipped, and 3 goes to 503019. Any part that is not
            // numeric makes int.Parse throw.
            var mMapChapterDimmedUnit = mMapChapterUserInfo.mMapChapterDimmedUnit.Split(':');
            Array.Reverse(mMapChapterDimmedUnit);
            //黒い方
            foreach(var unit in mMapChapterDimmedUnit) {
                // A zero ID uses no slot. A positive ID uses one even when it stays hidden.
                if(int.Parse(unit) > 0) {
                    var active = false;
                    // For a cleared chapter every icon is hidden, but the slot counter still moves
                    // forward.
                    if(mMapChapterUserInfo.mChapterState != 2) {
                        active = true;
                        var mpb = new MaterialPropertyBlock();
                        // The grey tint is stored in mColor and applied through a
                        // MaterialPropertyBlock. This changes only this renderer, not the shared
                        // material.
                        mGameObjectInfoDic[gameObjectList[gameObjectlistCnt]].mColor = new Color(0.5f, 0.5f, 0.5f, 1f);
                        mpb.AddColor("_Color", mGameObjectInfoDic[gameObjectList[gameObjectlistCnt]].mColor.Value);
                        mGameObjectInfoDic[gameObjectList[gameObjectlistCnt]].mGameObject.GetComponent<Renderer>().SetPropertyBlock(mpb);

                        // The texture name is the ID padded to three digits. For example, unit 7
                        // gives "system/chara/007".
                        CSAtlas.UpdateTexture(mGameObjectInfoDic[gameObjectList[gameObjectlistCnt]],"system/chara/" + int.Parse(unit).ToString("D3"));
                    }
                    CSGameObject.SetActive(mGameObjectInfoDic[gameObjectList[gameObjectlistCnt]].mGameObject,active);
                    gameObjectlistCnt++;
                }
            }
            //color方
            var mMapChapterUnit = mMapChapterUserInfo.mMapChapterUnit.Split(':');
            // Coloured units are reversed the same way and continue in the slots after the dimmed
            // ones.
            Array.Reverse(mMapChapterUnit);
            foreach(var unit in mMapChapterUnit) {
                if(int.Parse(unit)  > 0) {
                    var active = false;
                    if(mMapChapterUserInfo.mChapterState != 2) {
                        active = true;
                        CSAtlas.UpdateTexture(mGameObjectInfoDic[gameObjectList[gameObjectlistCnt]],"system/chara/" + int.Parse(unit).ToString("D3"));
                    }
                    CSGameObject.SetActive(mGameObjectInfoDic[gameObjectList[gameObjectlistCnt]].mGameObject,active);
                    gameObjectlistCnt++;
                }
            }
        }

        //残りを非表示にする
        for(int i = gameObjectlistCnt, max = gameObjectList.Count; i < max;i++) {
            // Hides every slot from the first unused one through the eighth.
            CSGameObject.SetActive(mGameObjectInfoDic[gameObjectList[i]].mGameObject,false);
        }
    }

    public void TapAction(GameObject gameObject) {
        // Placeholder chapters ignore taps without playing a sound.
        if (mMapChapterUserInfo.mMapChapterID <= 0) 
            return;
        CSSound.SEPlay("done01.mp3");

        //ユニット最大数以上の場合、エリア画面いかない
        if(CSBaseParam.mUnitUserInfo.Count >= int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_UNIT_MAX])) {
            // The tap stops with message 35 once the owned units reach the USR_UNIT_MAX config
            // value.
            var messageBox = CSMessageBox.mMessageBoxDic[TransitionID.messageBox] as CSGeneralMessageBox;
            messageBox.View(CSBaseParam.mMessageBoxInfo,35);
            return;
        }
        // Collects the character ID of each team entry in team order. The capacity of 4 only
        // presizes the list.
        var ChIdList = new List<int>(4);
        var exUnitUserInfo = new UnitUserInfo();
        foreach(int UUID in CSBaseParam.mTeamUserUUID) {
            // The lookup runs for every UUID, and its character ID is added even for non-positive
            // UUIDs. Only positive UUIDs go through the checks below.
            exUnitUserInfo = exUnitUserInfo.GetUnitInfo(CSBaseParam.mUnitUserInfo, UUID);
            ChIdList.Add(exUnitUserInfo.mChID);

            if(UUID > 0) {
                var subUnitInfo = new UnitUserInfo();
                var exEquipBaseInfo = new EquipBaseInfo();
                // subUnitInfo is passed here so that its mMHp can join the HP total checked below.
                exEquipBaseInfo.GetEquipInfo(CSBaseParam.mEquipBaseInfo,exUnitUserInfo,subUnitInfo);
                // The checks run in order, and the first one that fails shows its message and ends
                // the tap. Expedition shows 10, no energy 11, no HP 12, and treatment 13.
                if(exUnitUserInfo.mStatus == UnitUserStatusType.expedition) {
                    var messageBox = CSMessageBox.mMessageBoxDic[TransitionID.messageBox] as CSGeneralMessageBox;
                    messageBox.View(CSBaseParam.mMessageBoxInfo,10);
                    return;
                }
                else if(exUnitUserInfo.mEnergy + 100 <= 0) {
                    var messageBox = CSMessageBox.mMessageBoxDic[TransitionID.messageBox] as CSGeneralMessageBox;
                    messageBox.View(CSBaseParam.mMessageBoxInfo,11);
                    return;
                }
                else if(exUnitUserInfo.mHp + (exUnitUserInfo.mHpBase + exUnitUserInfo.mMHp + subUnitInfo.mMHp) <= 0) {
                    var messageBox = CSMessageBox.mMessageBoxDic[TransitionID.messageBox] as CSGeneralMessageBox;
                    messageBox.View(CSBaseParam.mMessageBoxInfo,12);
                    return;
                }
                else if(exUnitUserInfo.mStatus == UnitUserStatusType.treatment) {
                    var messageBox = CSMessageBox.mMessageBoxDic[TransitionID.messageBox] as CSGeneralMessageBox;
                    messageBox.View(CSBaseParam.mMessageBoxInfo,13);
                    return;
                }
            }
        }

        //クリア済みの場合はエリア画面
        if(mMapChapterUserInfo.mChapterState == 2) {
            // The static ID is set before the transition so that the area list can tell which
            // chapter was opened.
            mLastSelectedMapChapterID = mMapChapterUserInfo.mMapChapterID;
            CSTransit.Transition(TransitionID.areaList);
        }
        //探索中の場合はメッセージボックスを表示  して、エリア画面
        else if(mMapChapterUserInfo.mChapterState == 1) {
            // For an in-progress chapter, every positive unit ID in mMapChapterUnit must be in the
            // team. If one is missing, message 1 is shown and there is no transition.
            var UnitList = mMapChapterUserInfo.mMapChapterUnit.Split(':');
            foreach(var Unit in UnitList) {
                var id = int.Parse(Unit);
                if(id > 0 && !ChIdList.Contains(int.Parse(Unit))) {
                    var messageBox = CSMessageBox.mMessageBoxDic[TransitionID.messageBox] as CSGeneralMessageBox;
                    messageBox.View(CSBaseParam.mMessageBoxInfo,1);
                    return;
                }
            }
            // If a positive dimmed unit is in the team, message 28 is shown with that character's
            // name prepended. The left button goes to team build and the right button closes the
            // box.
            var DimmedUnitList = mMapChapterUserInfo.mMapChapterDimmedUnit.Split(':');
            foreach(var Unit in DimmedUnitList) {
                var id = int.Parse(Unit);
                if(id > 0 && ChIdList.Contains(int.Parse(Unit))) {
                    var exCharaInfo = new CharaInfo();
                    exCharaInfo = exCharaInfo.GetCharaInfo(CSBaseParam.mCharaInfo,id);
                    if(exCharaInfo != null) {
                        const int selecttype = 28;
                        var messageBox = CSMessageBox.mMessageBoxDic[TransitionID.messageBox] as CSGeneralMessageBox;
                        messageBox.View(exCharaInfo.mCharName +  CSBaseParam.mMessageBoxInfo[selecttype].mMessage
                        , new List<string>(){CSBaseParam.mMessageBoxInfo[selecttype].mLeftButtonImageName,CSBaseParam.mMessageBoxInfo[selecttype].mCenterButtonImageName,CSBaseParam.mMessageBoxInfo[selecttype].mRightButtonImageName}
                        , new List<Action<GameObject>>(){CallbackMessageBox,null,CallbackMessageBoxCancel}
                        );
                    }
                    // The return also runs when GetCharaInfo yields null. In that case no message
                    // is shown and no transition happens.
                    return;
                }
            }
            // Reached only when both unit checks pass.
            mLastSelectedMapChapterID = mMapChapterUserInfo.mMapChapterID;
            CSTransit.Transition(TransitionID.areaList);
        }
    }

    /// <summary>
    /// Left button of message 28: opens the team build screen.
    /// </summary>
    private void CallbackMessageBox(GameObject gameObject) {
        CSTransit.Transition(TransitionID.teamBuild);
    }

    /// <summary>
    /// Right button of message 28: hides the general message box. The centre button has no action.
    /// </summary>
    private void CallbackMessageBoxCancel(GameObject gameObject) {
        CSMessageBox.mMessageBoxDic[TransitionID.messageBox].View(false);
    }
}
