/*
 * Holds one map area's record on top of its chapter fields and builds a dictionary of these
 * records from a tab-separated data file. CreateMapArea is a coroutine that waits for CachingLoad
 * to fetch the file and then reads the lines from the shared static CachingLoad.mTextInfo. For
 * each line it fills an area, derives the area's chapter ID and copies that chapter's fields from
 * a chapter dictionary, so the chapter dictionary has to be loaded first. CopyMapAreaInfo and
 * GetMapAreaInfo are the copy and lookup helpers that the user and spot classes build on.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



//! エリア情報.
public class MapAreaInfo : MapChapterInfo
{
	// --------------------------------------------------
    //! コンストラクタ
	// --------------------------------------------------
    public MapAreaInfo()
    {
    }
    //! エリアID(int).
    public int mMapAreaID { 
        get;
        set;
    }
    //! エリア名(utf-8).
    public string mMapAreaName { 
        get;
        set;
    }
    //! エリア背景画像ファイル名(utf-8).
	public string mMapAreaBackground { 
        get;
        set;
    }
    //! エリア表示フラグ(int).
	//! 	1：ロック-未来化.
	//! 	2：ロック-封印化.
	//! 	3：表示.
	public int mMapAreaVIewFlag { 
        get;
        set;
    }

    // --------------------------------------------------
    /// <summary>
    /// ファイルからエリア情報を作成する
    /// </summary>
    /// <param name="mapAreaInfo">エリア情報</param>
    /// <param name="mapChapterInfo">チャプター情報</param>
    /// <param name="filename">ファイル名</param>
    // --------------------------------------------------
    public IEnumerator CreateMapArea(Dictionary<int,MapAreaInfo> mapAreaInfo,Dictionary<int,MapChapterInfo> mapChapterInfo,string filename)
    {
        // カラムに分割された1行テキスト情報.
        List<string> mapAreaInfoText = new List<string>();
        // Vocadol格納キャラのVocadol.
        MonoBehaviour mb = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
        // Vocadol格納キャラのCachingLoad.
        CachingLoad caching = CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
        // CSVファイル読込.
        yield return mb.StartCoroutine(caching.CachingLoadRequest("DataFile",1,filename,CachingLoad.CallbackTextLoadRequest));
        // 結果の受け取り.
        mapAreaInfoText = CachingLoad.mTextInfo;
        
        
        // The coroutine must finish before this read, because the loaded lines are passed through
        // the static CachingLoad.mTextInfo instead of being returned.
        int colNum = mapAreaInfoText.Count;
        for(int i = 0; i < colNum; ++i)
        {
			// Each line needs at least four tab-separated columns: ID, name, background file and
			// view flag. A shorter line throws IndexOutOfRangeException, and a non-numeric ID or
			// flag makes int.Parse throw, which ends the coroutine.
			string[] stArrayData = mapAreaInfoText[i].Split('\t');

            MapAreaInfo maInfo = new MapAreaInfo();
			MapChapterInfo mcInfo = new MapChapterInfo();
            
            // エリアID.
			maInfo.mMapAreaID = int.Parse(stArrayData[0]);
			// エリア名.
			maInfo.mMapAreaName = stArrayData[1];
			// チャプターID.
			maInfo.mMapChapterID = (maInfo.mMapAreaID / 10);
			// エリア背景ファイル名.
			maInfo.mMapAreaBackground = "background/"+stArrayData[2];
			// エリア表示フラグ.
			maInfo.mMapAreaVIewFlag = int.Parse(stArrayData[3]);
			
			// The chapter ID set above is the area ID divided by ten with integer division, so
			// area 1021 gives chapter 102. CopyMapChapterInfo then fills the chapter name and
			// units from that chapter's entry. If the chapter is absent, GetMapChapterInfo logs
			// and returns null, and the copy logs again and returns, so the area keeps only its
			// derived chapter ID.
			mcInfo.CopyMapChapterInfo(maInfo, mcInfo.GetMapChapterInfo(mapChapterInfo,maInfo.mMapChapterID));

            // Indexer assignment means a repeated area ID replaces the earlier row instead of
            // throwing.
            mapAreaInfo[maInfo.mMapAreaID] = maInfo;
        }
    }

	// --------------------------------------------------
    //! エリア情報のコピー処理.
    //! MapAreaInfoのすべての情報をコピーする.
    //! @param  destination コピー先のMapAreaInfo.
	//! @param 	source コピー元のMapAreaInfo.
	// -------------------------------------------------- 
    public void CopyMapAreaInfo(MapAreaInfo destination, MapAreaInfo source)
    {
    	// A null on either side is reported and nothing is copied.
    	if(destination == null || source == null)
    	{
    		CSBaseParam.mCSError.ErrorMessage("argument is null.");
    		return;
    	}
		// The inherited chapter fields are copied first through the base method and the four area
		// fields after them, so the destination ends up with both levels.
		destination.CopyMapChapterInfo(destination, source);
    	destination.mMapAreaID = source.mMapAreaID;
    	destination.mMapAreaName = source.mMapAreaName;
    	destination.mMapAreaBackground = source.mMapAreaBackground;
    	destination.mMapAreaVIewFlag = source.mMapAreaVIewFlag;
    }

	// --------------------------------------------------
    /// <summary>
    /// エリア情報(マップID、エリアその他)の取得処理
    /// マップ情報から、エリア情報を取得する.
    /// </summary>
    /// <param name="mapAreaInfo">エリア情報ディクショナリ.</param>
    /// <param name="mapAreaID">マップエリアID.</param>
    /// <returns> 成功時：エリア情報、失敗時：null.</returns>
	// --------------------------------------------------
    public MapAreaInfo GetMapAreaInfo(Dictionary<int,MapAreaInfo> mapAreaInfo,int mapAreaID)
    {
    	// The lookup only reads: a miss logs an error and returns null without adding anything,
    	// unlike the user-info getters, which build and store a fallback entry.
    	if(mapAreaInfo.ContainsKey(mapAreaID))
    	{
    		return mapAreaInfo[mapAreaID];
    	}
    	
    	CSBaseParam.mCSError.ErrorMessage("mapAreaIDに対応するmapAreaInfoが見つからなかった."); 
    	return null;
    }




}
