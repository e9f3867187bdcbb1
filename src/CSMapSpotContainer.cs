/*
 * Wraps one CSMapSpot in a container object. The constructor builds the spot from the given IDs
 * and applies its user info. It then parents the spot under the container's first object and moves
 * every spot object to the container's world position plus the offset of position object 10402021.
 */
using UnityEngine;
using System.Collections.Generic;

//----------------------------------------
//マップスポットコンテナクラス
//クラスフローを参照に創る
//----------------------------------------
public class CSMapSpotContainer : CSObject {
    //ゲームオブジェクトIDリスト
    public static List<int> mMapSpotContainerGameObjectIDList = new List<int>(new int[]{10402022});
    //ゲームオブジェクトPosリスト
    private Dictionary<int ,List<int>> mMapSpotContainerGameObjectPosList = new Dictionary<int, List<int>>(){{10402022, new List<int>(new int[]{10402021})}};

    //マップスポットコンテナのコンストラクタ
    public CSMapSpotContainer(List<int> mapAreaContainerGameObjectIDList,List<int> mapAreaGameObjectIDList,MapSpotUserInfo mapSpotUserInfo ) : base(mapAreaContainerGameObjectIDList) {
        //マップスポットのオブジェクトを作成
        mMapSpotObject = new CSMapSpot(mapAreaGameObjectIDList); 
        // This runs while CSCommonScreen may not exist yet. In that case UpdateSpot returns
        // without changing the texture.
        mMapSpotObject.UpdateMapSpotUserInfo(mapSpotUserInfo);
        mMapSpotObject.CreateParentChildRelationship(mGameObjectInfoList[0]);
        // The dictionary is keyed by the first container ID. Only 10402022 is present, so any
        // other first ID throws.
        var position = GameObjectInfo.GetGameObjectInfo(mMapSpotContainerGameObjectPosList[mapAreaContainerGameObjectIDList[0]][0]);
        foreach(var dic in mMapSpotObject.mGameObjectInfoDic){ 
            // All spot objects share one target: the offset plus the container's current position.
            TranslatePosition(dic.Value,new Vector3(position.mPosX + mGameObjectInfoList[0].mGameObject.transform.position.x, position.mPosY + mGameObjectInfoList[0].mGameObject.transform.position.y, position.mPosZ + mGameObjectInfoList[0].mGameObject.transform.position.z));
        }
    }
    //かかるマップスポットは固定とする
    public CSMapSpot mMapSpotObject {get; set;}
}
