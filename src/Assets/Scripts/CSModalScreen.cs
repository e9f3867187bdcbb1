/*
 * Base for modal screens drawn like message boxes, plus one static registry of modal screens keyed
 * by TransitionID. CreatemModalScreenDic builds eleven screens in three batches. Between batches
 * it updates a loading text and yields a frame. It must finish before CSTransit or
 * CSUnitTreatmentDetailModalScreen look screens up, because they index the dictionary directly and
 * a missing key throws. Each screen gets its own x offset, from 300 to 1300 in steps of 100.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// モーダル画面の親クラス(メッセージボックスと同じく専用サブカメラで表示する)
/// </summary>
public abstract class CSModalScreen : CSMessageBox
{
    /// <summary>
    /// Static, so every caller shares one registry.
    /// </summary>
    public static Dictionary<TransitionID, CSModalScreen> mModalScreenDic { get; set; }

    public CSModalScreen(List<int> gameObjectIDList, string modalScreenName)
        : base(gameObjectIDList, modalScreenName)
    {
    }

    // モーダル画面のディックを初期化(画面ごとに離れた位置に置く)
    public static IEnumerator CreatemModalScreenDic()
    {
        // A new dictionary replaces any earlier one, along with all screens registered in it.
        mModalScreenDic = new Dictionary<TransitionID, CSModalScreen>();
        // A dot is added to the progress text before each of the four yields, going from "Loading"
        // to "Loading...".
        CSTextGameObject.UpdateText(CSVocadol.mProgressTextGameObjectInfo, "Loading"); yield return null;
        // Each screen's x offset is 100 more than the previous one.
        mModalScreenDic[TransitionID.unitDetail] = new CSUnitDetailModalScreen(new Vector3(300, 0, 0));
        mModalScreenDic[TransitionID.unitEquipmentDetail] = new CSUnitEquipmentDetailModalScreen(new Vector3(400, 0, 0));
        mModalScreenDic[TransitionID.unitReinforcementDetail] = new CSUnitReinforcementDetailModalScreen(new Vector3(500, 0, 0));
        mModalScreenDic[TransitionID.unitReinforcementResultDetail] = new CSUnitReinforcementResultDetailModalScreen(new Vector3(600, 0, 0));
        CSTextGameObject.UpdateText(CSVocadol.mProgressTextGameObjectInfo, "Loading."); yield return null;
        mModalScreenDic[TransitionID.unitEvolutionDetail] = new CSUnitEvolutionDetailModalScreen(new Vector3(700, 0, 0));
        mModalScreenDic[TransitionID.unitDeleteDetail] = new CSUnitDeleteDetailModalScreen(new Vector3(800, 0, 0));
        mModalScreenDic[TransitionID.unitTreatmentDetail] = new CSUnitTreatmentDetailModalScreen(new Vector3(900, 0, 0));
        mModalScreenDic[TransitionID.equipmentDetail] = new CSEquipmentDetailModalScreen(new Vector3(1000, 0, 0));
        CSTextGameObject.UpdateText(CSVocadol.mProgressTextGameObjectInfo, "Loading.."); yield return null;
        mModalScreenDic[TransitionID.equipmentDeletedDetail] = new CSEquipmentDeletedDetailModalScreen(new Vector3(1100, 0, 0));
        mModalScreenDic[TransitionID.getItemDetail] = new CSGetItemDetailModalScreen(new Vector3(1200, 0, 0));
        mModalScreenDic[TransitionID.getUnitDetail] = new CSGetUnitDetailModalScreen(new Vector3(1300, 0, 0));
        CSTextGameObject.UpdateText(CSVocadol.mProgressTextGameObjectInfo, "Loading..."); yield return null;
    }
}
