/*
 * Describes a single spot in an area: it adds a spot ID, name, direction text and event type to
 * the inherited area and chapter fields. It also loads all spots from a tab-separated data file.
 * CreateMapSpot waits for CachingLoad through a coroutine and then copies each spot's area record
 * from an area dictionary, so areas, and chapters before them, must be loaded first. Spots are
 * keyed by area ID times 1000 plus spot ID, and GetMapSpotInfo looks them up with the same
 * formula. GetMapSpotStartPos scans for an area's start spot.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//! スポット情報.
public class MapSpotInfo : MapAreaInfo
{
	// --------------------------------------------------
	//! コンストラクタ
	// --------------------------------------------------
    public MapSpotInfo()
    {
    }
    //! スポットID(int).
    public int mMapSpotID { 
        get;
        set;
    }
    //! スポット名(utf-8).
	public string mMapSpotName { 
        get;
        set;
    }
    //! 方向情報(utf-8).
	public string mDirect { 
        get;
        set;
    }
    //! イベント種別.
	public EventType mEventType { 
        get;
        set;
    }
    
	// --------------------------------------------------
    //! ファイルからスポット情報を作成する
    //! @param mapSpotInfo スポット情報
    //! @param mapAreaInfo エリア情報
    //! @param filename ファイル名
	// --------------------------------------------------
    public IEnumerator CreateMapSpot(Dictionary<int,MapSpotInfo> mapSpotInfo,Dictionary<int,MapAreaInfo> mapAreaInfo,string filename)
    {
    	// Without area data, no spot could inherit its area fields, so the coroutine ends with a
    	// logged error and adds no spots.
    	if(mapAreaInfo.Count <= 0)
    	{
    		CSBaseParam.mCSError.ErrorMessage("argument is null.");
    		yield break;
    	}

        // カラムに分割された1行テキスト情報.	
    	List<string> mapSpotInfoText = new List<string>();
        // Vocadol格納キャラのVocadol.
        MonoBehaviour mb = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
        // Vocadol格納キャラのCachingLoad.
        CachingLoad caching = CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
        // CSVファイル読込.
        yield return mb.StartCoroutine(caching.CachingLoadRequest("DataFile",1,filename,CachingLoad.CallbackTextLoadRequest));
        // 結果の受け取り.
        mapSpotInfoText = CachingLoad.mTextInfo;
    	
        // The lines come from the static CachingLoad.mTextInfo and are only valid once the yield
        // above has finished.
        int colNum = mapSpotInfoText.Count;
        for(int i = 0; i < colNum; ++i)
        {
			string[] stArrayData = mapSpotInfoText[i].Split('\t');

            MapSpotInfo msInfo = new MapSpotInfo();
            MapAreaInfo maInfo = new MapAreaInfo();

            // Column 0 is used only to find the area; the spot's mMapAreaID comes from the copied
            // area record. If the area is missing, the copy is skipped and mMapAreaID stays 0, so
            // the key below reduces to the spot ID alone.
            maInfo.CopyMapAreaInfo(msInfo, maInfo.GetMapAreaInfo(mapAreaInfo,int.Parse(stArrayData[0])));
			msInfo.mMapSpotID = int.Parse(stArrayData[1]);
            msInfo.mMapSpotName = stArrayData[2];
            msInfo.mDirect = stArrayData[3];
            // Enum.Parse accepts the case-sensitive name of an EventType member or a number, and
            // throws on anything else.
            msInfo.mEventType = (EventType)Enum.Parse(typeof(EventType), stArrayData[4]);
            
            // This is a composite key: for example, area 1021 and spot 5 give 1021005. It stays
            // unique per area only while spot IDs are between 0 and 999.
            mapSpotInfo[msInfo.mMapAreaID * 1000 + msInfo.mMapSpotID] = msInfo;
        }
    }

	// --------------------------------------------------
    //! スポット情報のコピー処理
    //! MapSpotInfoのすべての情報をコピーする
    //! @param  destination コピー先のMapSpotInfo
	//! @param 	source コピー元のMapSpotInfo
	// -------------------------------------------------- 
    public void CopyMapSpotInfo(MapSpotInfo destination, MapSpotInfo source)
    {
    	if(destination == null || source == null)
    	{
    		CSBaseParam.mCSError.ErrorMessage("argument is null.");
    		return;
    	}
    	// The area and chapter fields are copied through the base method before the four spot
    	// fields.
    	destination.CopyMapAreaInfo(destination, source);
    	destination.mMapSpotID = source.mMapSpotID;
    	destination.mMapSpotName = source.mMapSpotName;
    	destination.mDirect = source.mDirect;
    	destination.mEventType = source.mEventType;
    }

	// --------------------------------------------------
    //! スポット情報(マップID、スポットその他)の取得処理
    //! マップ情報から、スポット情報を取得する
    //! @param mapSpotInfo スポット情報ディクショナリ
    //! @param mapAreaID マップエリアID
    //! @param spotID スポットID
    //! @retval 成功時：スポット情報、失敗時：null
	// --------------------------------------------------
    public MapSpotInfo GetMapSpotInfo(Dictionary<int,MapSpotInfo> mapSpotInfo, int mapAreaID, int spotID)
    {
    	// This uses the same area*1000+spot key as CreateMapSpot, so the two must change together.
    	if(mapSpotInfo.ContainsKey(mapAreaID*1000+spotID))
    	{
    		return mapSpotInfo[mapAreaID*1000+spotID];
    	}
    	
    	CSBaseParam.mCSError.ErrorMessage("mapAreaID/spotIDに対応するmapSpotInfoが見つからなかった."); 
    	return null;
    }

	// -------------------------------------------------- 
    //! マップのスタートスポットID取得処理
    //! @param  mapSpotInfo マップスポット情報.
	//! @param 	mapAreaID マップのエリアID.
	//! @retval	成功(出発地点のスポットID)/失敗(-1).
    // --------------------------------------------------
    public int GetMapSpotStartPos(Dictionary<int, MapSpotInfo> mapSpotInfo, int mapAreaID)
    {
    	// Returns the first start spot met in dictionary enumeration order; if an area has several
    	// start spots, this code does not fix which one is returned.
    	foreach (MapSpotInfo spot in mapSpotInfo.Values)
        {
        	if(spot.mMapAreaID == mapAreaID)
        	{
        		if(spot.mEventType == EventType.start)
        		{
        			return spot.mMapSpotID;
        		}
        	}
        }
        
    	CSBaseParam.mCSError.ErrorMessage("mapAreaIDに対するEventType.startのスポットIDが見つからなかった."); 
        // A return of -1 signals that no spot of this area has EventType.start.
        return -1;
    }




}
//eof
