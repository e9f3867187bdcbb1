/*
 * Lays out 140 placeholder map spots as a grid of 7 columns and 20 rows under the set's first
 * object. Each placeholder is an unmovable spot whose ID encodes its column and row. Each spot
 * gets its own container, parented under the set and placed by column and row. The cell width and
 * height come from the container object 10402022.
 */
using UnityEngine;
using System.Collections.Generic;

//----------------------------------------
//マップスポットセットクラス
//クラスフローを参照に創る
//----------------------------------------
public class CSMapSpotSet : CSObject {
    //ゲームオブジェクトIDリスト
    public static List<int> mMapSpotSetGameObjectIDList = new List<int>(new int[]{10402030});

    //ゲームオブジェクトPosリスト
    private Dictionary<int ,List<int>> mMapSpotSetGameObjectPosList = new Dictionary<int, List<int>>(){{10402030, new List<int>(new int[]{10402022})}};

    //ユーザ情報リストマップ広さ
    public List<MapSpotUserInfo> mEmptyMapSpotUserInfoList;

    //コンストラクタ
    public CSMapSpotSet(List<int> mapSpotSetGameObjectIDList,List<int> mapSpotContainerGameObjectIDList) : base(mapSpotSetGameObjectIDList) {
        //プロパティーの作成
        mEmptyMapSpotUserInfoList = new List<MapSpotUserInfo>(140);
        // The capacity of 140 sets the number of spots and containers made below.
        mMapSpotContainer = new List<CSMapSpotContainer>(mEmptyMapSpotUserInfoList.Capacity);
        // The width and height of the container object serve as the grid cell size.
        var exSpot = GameObjectInfo.GetGameObjectInfo(10402022);
        //空スポット情報を創る
        for(int i = 0, Max = mEmptyMapSpotUserInfoList.Capacity; i < Max;i++){
            mEmptyMapSpotUserInfoList.Add(new MapSpotUserInfo());
            mEmptyMapSpotUserInfoList[i].mMapSpotName = "移動不可領域";
            mEmptyMapSpotUserInfoList[i].mEventType = EventType.unmovable;
            mEmptyMapSpotUserInfoList[i].mSpotState = EventType.unmovable;
            mEmptyMapSpotUserInfoList[i].mDirect = string.Empty;
            mEmptyMapSpotUserInfoList[i].mDirectState = string.Empty;
            // The ID is column * 100 + row. For example, i = 15 gives 15 % 7 = 1 and 15 / 7 = 2,
            // so the ID is 102.
            mEmptyMapSpotUserInfoList[i].mMapSpotID = i % 7 * 100 + i / 7;
        }
        //スポットを創る
        for(int i = 0, Max = mEmptyMapSpotUserInfoList.Count; i < Max;i++){
            // Every container gets the same object-ID lists and its own placeholder info.
            mMapSpotContainer.Add(new CSMapSpotContainer(mapSpotContainerGameObjectIDList,CSMapSpot.mMapSpotGameObjectIDList,mEmptyMapSpotUserInfoList[i]));
            mMapSpotContainer[i].CreateParentChildRelationship(mGameObjectInfoList[0]);
            //スポット位置を移動 
            foreach(var dic in mMapSpotContainer[i].mGameObjectInfoDic){ 
                // Columns step right by the cell width, rows step down by the cell height, and
                // each row moves z by -0.1. For example, i = 15 sits at (width, -2 * height, -0.2)
                // from the parent.
                TranslatePosition(dic.Value,new Vector3(exSpot.mWidth * (i % 7) + mGameObjectInfoList[0].mGameObject.transform.position.x, - exSpot.mHeight * (i / 7) + mGameObjectInfoList[0].mGameObject.transform.position.y, -0.1f * (i / 7) + mGameObjectInfoList[0].mGameObject.transform.position.z));
            }
        }
    }
    //マップスポット
    public List<CSMapSpotContainer> mMapSpotContainer {get; set;}
}
