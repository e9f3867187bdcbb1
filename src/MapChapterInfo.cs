/*
 * Defines a chapter record, made of an ID, a name and two unit strings, and loads a dictionary of
 * chapters from a tab-separated data file. CreateMapChapter runs as a coroutine: it waits for
 * CachingLoad to finish, reads the lines from the static CachingLoad.mTextInfo and keys each
 * parsed record by its chapter ID. The area loader derives chapter IDs and copies chapter fields
 * from this dictionary, so chapters must be loaded before areas. CopyMapChapterInfo is the base
 * step of the copy methods in the derived area, spot and user classes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;



//! チャプター情報.
public class MapChapterInfo
{
	//--------------------------------------------------
    //! コンストラクタ.
	//--------------------------------------------------
    public MapChapterInfo()
    {
    }
    //! チャプターID(int).
    public int mMapChapterID { 
        get;
        set;
    }
    //! チャプター名(utf-8).
    public string mMapChapterName { 
        get;
        set;
    }
    //! チャプター単位(utf-8).
    public string mMapChapterUnit { 
        get;
        set;
    }
    //! チャプター単位(utf-8).
    public string mMapChapterDimmedUnit { 
        get;
        set;
    }

    // --------------------------------------------------
    /// <summary>
    /// ファイルからチャプター情報を作成する
    /// </summary>
    /// <param name="mapChapterInfo">チャプター情報</param>
    /// <param name="filename">ファイル名</param>
    // --------------------------------------------------
    public IEnumerator CreateMapChapter(Dictionary<int,MapChapterInfo> mapChapterInfo,string filename)
    {
        // カラムに分割された1行テキスト情報.　
        List<string> mapChapterInfoText = new List<string>();
        // Vocadol格納キャラのVocadol.
        MonoBehaviour mb = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
        // Vocadol格納キャラのCachingLoad.
        CachingLoad caching = CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
        // CSVファイル読込.
        yield return mb.StartCoroutine(caching.CachingLoadRequest("DataFile",1,filename,CachingLoad.CallbackTextLoadRequest));
        // 結果の受け取り.
        mapChapterInfoText = CachingLoad.mTextInfo;
        
        
        // The yield above must complete before this point, because the loaded lines arrive through
        // the shared static field and not as a return value.
        int colNum = mapChapterInfoText.Count;
        for(int i = 0; i < colNum; ++i)
        {
            // A line needs four columns: ID, name, unit and dimmed unit. Missing columns throw
            // IndexOutOfRangeException, and a non-numeric ID makes int.Parse throw.
            string[] stArrayData = mapChapterInfoText[i].Split('\t');
            
            MapChapterInfo maInfo = new MapChapterInfo();
            
            maInfo.mMapChapterID = int.Parse(stArrayData[0]);
            maInfo.mMapChapterName = stArrayData[1];
            maInfo.mMapChapterUnit = stArrayData[2];
            maInfo.mMapChapterDimmedUnit = stArrayData[3];
            
            // A duplicate chapter ID keeps the last line read.
            mapChapterInfo[maInfo.mMapChapterID] = maInfo;
        }
    }

	// --------------------------------------------------
    /// <summary>
    /// チャプター情報のコピー処理
    /// MapChapterInfoのすべての情報をコピーする
    /// </summary>
    /// <param name="destination">コピー先のMapChapterInfo</param>
    /// <param name="source">コピー元のMapChapterInfo</param>
    // -------------------------------------------------- 
    public void CopyMapChapterInfo(MapChapterInfo destination,MapChapterInfo source)
    {
    	// If either argument is null, the error is logged and the destination is left unchanged.
    	// Derived copy methods reach this check again after running their own.
    	if(destination == null || source == null)
    	{
    		CSBaseParam.mCSError.ErrorMessage("argument is null.");
    		return;
    	}
    	destination.mMapChapterID = source.mMapChapterID;
    	destination.mMapChapterName = source.mMapChapterName;
    	destination.mMapChapterUnit = source.mMapChapterUnit;
    	destination.mMapChapterDimmedUnit = source.mMapChapterDimmedUnit;
    }

	// --------------------------------------------------
    /// <summary>
    /// チャプター情報(マップID、スポットその他)の取得処理
    /// マップ情報から、チャプター情報を取得する
    /// </summary>
    /// <param name="mapChapterInfo"> チャプター情報ディクショナリ</param>
    /// <param name="mapChapterID">チャプターID</param>
    /// <returns>成功時：チャプター情報、失敗時：null</returns>
	// --------------------------------------------------
    public MapChapterInfo GetMapChapterInfo(Dictionary<int,MapChapterInfo> mapChapterInfo,int mapChapterID)
    {
    	// A miss returns null. Callers pass this result straight into CopyMapChapterInfo, whose
    	// null check then skips the copy.
    	if(mapChapterInfo.ContainsKey(mapChapterID))
    	{
    		return mapChapterInfo[mapChapterID];
    	}
    	
    	CSBaseParam.mCSError.ErrorMessage("mapChapterIDに対応するmapChapterInfoが見つからなかった."); 
    	return null;
    }




}
