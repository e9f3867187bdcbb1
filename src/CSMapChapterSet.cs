/*
 * Builds five placeholder chapter panels under the set's first object. The constructor fills
 * mEmptyMapChapterUserInfoList with five entries whose chapter ID is 0. It then makes a
 * CSMapChapterContainer for each entry, parents it under the set, and moves its objects to the
 * set's world position plus the offset of the matching position object. Offsets are found only
 * under the ID 104020.
 */
using UnityEngine;
using System.Collections.Generic;

//----------------------------------------
//マップチャプタセットクラス
//クラスフローを参照に創る
//----------------------------------------
public class CSMapChapterSet : CSObject {
    //ゲームオブジェクトIDリスト
    public static List<int> mMapChapterSetGameObjectIDList = new List<int>(new int[]{104020});

    //ゲームオブジェクトPosリスト
    private Dictionary<int ,List<int>> mMapChapterSetGameObjectPosList = new Dictionary<int, List<int>>(){{104020, new List<int>(new int[]{104031,104032,104033,104034,104035})}};

    //ユーザ情報リスト
    public List<MapChapterUserInfo> mEmptyMapChapterUserInfoList;

    //コンストラクタ
    public CSMapChapterSet(List<int> mapChapterSetGameObjectIDList,List<int> mapChapterContainerGameObjectIDList) : base(mapChapterSetGameObjectIDList) {
        //プロパティーの作成
        mEmptyMapChapterUserInfoList = new List<MapChapterUserInfo>(5);
        // The List capacity of 5 sizes both loops and matches the five position IDs.
        mMapChapterContainer = new List<CSMapChapterContainer>(mEmptyMapChapterUserInfoList.Capacity);
        //空掲示板情報を創る
        for(int i = 0, Max = mEmptyMapChapterUserInfoList.Capacity; i < Max;i++){
            // Each slot gets its own info object, so one chapter can be updated alone.
            mEmptyMapChapterUserInfoList.Add(new MapChapterUserInfo());
            // Chapter ID 0 marks a placeholder. It hides all icons and makes TapAction ignore
            // taps.
            mEmptyMapChapterUserInfoList[i].mMapChapterID = 0;
        }

        //掲示板を創る
        for(int i = 0, Max = mEmptyMapChapterUserInfoList.Count; i < Max;i++){
            // Each container gets the shared chapter object-ID list and its own placeholder info.
            mMapChapterContainer.Add(new CSMapChapterContainer(mapChapterContainerGameObjectIDList,CSMapChapter.mMapChapterGameObjectIDList,mEmptyMapChapterUserInfoList[i]));
            mMapChapterContainer[i].CreateParentChildRelationship(mGameObjectInfoList[0]);
            // Index i picks position 104031 through 104035. The key is the caller's first ID, so
            // anything other than 104020 throws.
            var position = GameObjectInfo.GetGameObjectInfo(mMapChapterSetGameObjectPosList[mapChapterSetGameObjectIDList[0]][i]);
            //掲示板位置を移動 
            foreach(var dic in mMapChapterContainer[i].mGameObjectInfoDic){ 
                // The stored offset is added to the set's current world position.
                TranslatePosition(dic.Value,new Vector3(position.mPosX + mGameObjectInfoList[0].mGameObject.transform.position.x, position.mPosY + mGameObjectInfoList[0].mGameObject.transform.position.y, position.mPosZ + mGameObjectInfoList[0].mGameObject.transform.position.z));
            }
        }
    }
    //マップチャプター
    public List<CSMapChapterContainer> mMapChapterContainer {get; set;}
}
