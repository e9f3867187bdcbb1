/*
 * Builds nine placeholder map-area panels under the set's first game object. The constructor first
 * fills mEmptyMapAreaUserInfoList with nine default entries (chapter and area ID 0, background
 * "nullTexture", state false). It then makes one CSMapAreaContainer per entry, parents it under
 * the set, and moves each of the container's objects to the parent's world position plus the
 * offset stored in the matching position object. The offsets are looked up under the first ID
 * passed in, and only 10401020 has an entry.
 */
using UnityEngine;
using System.Collections.Generic;

//----------------------------------------
//マップエリアセットクラス
//クラスフローを参照に創る
//----------------------------------------
public class CSMapAreaSet : CSObject {
    //ゲームオブジェクトIDリスト
    public static List<int> mMapAreaSetGameObjectIDList = new List<int>(new int[]{10401020});

    //ゲームオブジェクトPosリスト
    private Dictionary<int ,List<int>> mMapAreaSetGameObjectPosList = new Dictionary<int, List<int>>(){{10401020, new List<int>(new int[]{10401031,10401032,10401033,10401034,10401035,10401036,10401037,10401038,10401039})}};

    //ユーザ情報リスト
    public List<MapAreaUserInfo> mEmptyMapAreaUserInfoList;

    //コンストラクタ
    public CSMapAreaSet(List<int> mapAreaSetGameObjectIDList,List<int> mapAreaContainerGameObjectIDList) : base(mapAreaSetGameObjectIDList) {
        //プロパティーの作成
        mEmptyMapAreaUserInfoList = new List<MapAreaUserInfo>(9);
        // A List built with a capacity of 9 reports Capacity 9, so both this list and the creation
        // loop below are sized at nine.
        mMapAreaContainer = new List<CSMapAreaContainer>(mEmptyMapAreaUserInfoList.Capacity);
        //空掲示板情報を創る
        for(int i = 0, Max = mEmptyMapAreaUserInfoList.Capacity; i < Max;i++){
            // Each slot gets its own info object, so updating one panel later does not change the
            // others.
            mEmptyMapAreaUserInfoList.Add(new MapAreaUserInfo());
            mEmptyMapAreaUserInfoList[i].mMapChapterID = 0;
            mEmptyMapAreaUserInfoList[i].mMapAreaID   = 0;
            mEmptyMapAreaUserInfoList[i].mMapAreaBackground = "nullTexture";
            mEmptyMapAreaUserInfoList[i].mAreaState = false;
        }

        //掲示板を創る
        for(int i = 0, Max = mEmptyMapAreaUserInfoList.Count; i < Max;i++){
            // The container's position is read from the position list at the same index i. The
            // list holds nine IDs, so it lines up with the nine entries.
            mMapAreaContainer.Add(new CSMapAreaContainer(mapAreaContainerGameObjectIDList,CSMapArea.mMapAreaGameObjectIDList,mEmptyMapAreaUserInfoList[i]));
            mMapAreaContainer[i].CreateParentChildRelationship(mGameObjectInfoList[0]);
            // The key comes from the caller's first ID, and only 10401020 is in the dictionary.
            // Any other first ID throws here.
            var position = GameObjectInfo.GetGameObjectInfo(mMapAreaSetGameObjectPosList[mapAreaSetGameObjectIDList[0]][i]);
            //掲示板位置を移動 
            foreach(var dic in mMapAreaContainer[i].mGameObjectInfoDic){ 
                // The target is the stored offset added to the set's current world position. For
                // example, an offset of (2,0,0) with the parent at (1,1,0) gives (3,1,0).
                TranslatePosition(dic.Value,new Vector3(position.mPosX + mGameObjectInfoList[0].mGameObject.transform.position.x, position.mPosY + mGameObjectInfoList[0].mGameObject.transform.position.y, position.mPosZ + mGameObjectInfoList[0].mGameObject.transform.position.z));
            }
        }
    }
    //マップエリアコンテナ
    public List<CSMapAreaContainer> mMapAreaContainer {get; set;}
}
