/*
 * Places the unit treatment detail object inside a container object. The constructor builds the
 * detail object from the unitTreatmentDetail ID list, makes the set's first object its parent, and
 * moves every child by that parent's position.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class CSUnitTreatmentDetailSet : CSObject
{
    //ユニット治療詳細セットオブジェクトで利用するオブジェクトのIDリスト
    public static List<int> mUnitTreatmentDetailSetGameObjectIDList = new List<int>()
    {
        10199098,
    };


    //ユニット治療詳細オブジェクト
    public CSUnitTreatmentDetailObject mUnitTreatmentDetailObject
    {
        get;
        set;
    }


    //ユニット治療詳細セットコンストラクタ
    public CSUnitTreatmentDetailSet(List<int> unitTreatmentDetailSetGameObjectIDList)
    :base(unitTreatmentDetailSetGameObjectIDList)
    {
        //ユニット治療詳細オブジェクトの生成
        mUnitTreatmentDetailObject = new CSUnitTreatmentDetailObject(CSBaseParam.mGameObjectIDDic[TransitionID.unitTreatmentDetail]);
        // mGameObjectInfoList[0] is both the parent and the origin for the position shift below,
        // so the set needs at least one object.
        mUnitTreatmentDetailObject.CreateParentChildRelationship(mGameObjectInfoList[0]);

        //パネルインフォの描画
        foreach(var gameObjectInfo in mUnitTreatmentDetailObject.mGameObjectInfoDic)
        {
            TranslatePosition(gameObjectInfo.Value, mGameObjectInfoList[0].mGameObject.transform.position);
        }
    }
}
