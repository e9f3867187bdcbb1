/*
 * Wraps one CSMapChapter in a container object. The constructor builds the chapter from the given
 * IDs, applies the user info, and parents the chapter under the container's first object. It then
 * moves each of the chapter's objects to the container's world position plus the offset of
 * position object 503002.
 */
using UnityEngine;
using System.Collections.Generic;

//----------------------------------------
//マップチャプターコンテナクラス
//クラスフローを参照に創る
//----------------------------------------
public class CSMapChapterContainer : CSObject {
    //ゲームオブジェクトIDリスト
    public static List<int> mMapChapterContainerGameObjectIDList = new List<int>(new int[]{503002});
    //ゲームオブジェクトPosリスト
    private Dictionary<int ,List<int>> mMapChapterContainerGameObjectPosList = new Dictionary<int, List<int>>(){{503002, new List<int>(new int[]{503002})}};

    //マップチャプターコンテナのコンストラクタ
    public CSMapChapterContainer(List<int> mapChapterContainerGameObjectIDList,List<int> mapChapterGameObjectIDList,MapChapterUserInfo mapChapterUserInfo ) : base(mapChapterContainerGameObjectIDList) {
        //マップチャプターのオブジェクトを作成
        mMapChapterObject = new CSMapChapter(mapChapterGameObjectIDList); 
        // This sets mMapChapterUserInfo, which TapAction and the parameterless update later read.
        mMapChapterObject.UpdateMapChapterUserInfo(mapChapterUserInfo);
        mMapChapterObject.CreateParentChildRelationship(mGameObjectInfoList[0]);
        // The dictionary is keyed by the first container ID, and only 503002 is present, so any
        // other first ID throws.
        var position = GameObjectInfo.GetGameObjectInfo(mMapChapterContainerGameObjectPosList[mapChapterContainerGameObjectIDList[0]][0]);
        foreach(var dic in mMapChapterObject.mGameObjectInfoDic){ 
            // Every chapter object goes to the same point: the stored offset plus the container's
            // current world position.
            TranslatePosition(dic.Value,new Vector3(position.mPosX + mGameObjectInfoList[0].mGameObject.transform.position.x, position.mPosY + mGameObjectInfoList[0].mGameObject.transform.position.y, position.mPosZ + mGameObjectInfoList[0].mGameObject.transform.position.z));
        }
    }
    //マップチャプター
    public CSMapChapter mMapChapterObject {get; set;}

}
