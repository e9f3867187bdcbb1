/*
 * Keeps the player's per-spot view state on top of the full spot record, and loads it from or
 * saves it to a four-column tab-separated file. CreateMapSpotUserInfo reads rows synchronously
 * through CSFile. For each row it looks up the master spot by area and spot ID, copies it, then
 * applies the saved direction text and event state. SaveMapSpotUserInfo writes the same four
 * columns back. GetMapSpotUserInfo returns a cached entry or creates one with a default state from
 * CSBaseParam.mMapSpotInfo. All spot dictionaries here use the key area ID times 1000 plus spot
 * ID.
 */
using System;
using System.Collections.Generic;


//! スポットユーザ情報構造体.
public class MapSpotUserInfo : MapSpotInfo
{
    public MapSpotUserInfo()
    {
    }

	// --------------------------------------------------
    //! 表示するボタン情報
    //! MapSpotInfo.mDirectを適用する
	// --------------------------------------------------   
    public string mDirectState{ 
        // Written and read as raw text in column 2; no format is checked.
        get;
        set;
    }

	// --------------------------------------------------
    //! スポットの表示状態
    //! MapSpotInfo.mEventTypeを適用する
	// --------------------------------------------------   
    public EventType mSpotState{ 
        // Stored in column 3 as the EventType name and parsed back with Enum.Parse.
        get;
        set;
    }


    // --------------------------------------------------
	//! CSVファイルからスポット情報の作成処理.
	//! 指定したファイル名から、スポット情報を作成する.
	//! @param mapSpotUserInfo ファイル内容を格納するスポットユーザ情報
	//! @param mapSpotInfo マップのスポット情報
	//! @param filename ファイル名(文字コードはUTF-8)
	//! @retval int 成功：作成した情報の総数,失敗：0
	// -------------------------------------------------- 
    public int CreateMapSpotUserInfo(Dictionary<int,MapSpotUserInfo> mapSpotUserInfo,Dictionary<int,MapSpotInfo> mapSpotInfo,string filename)
    {
    	// An empty master spot dictionary stops the load with 0.
    	if(mapSpotInfo.Count <= 0)
    	{
    		CSBaseParam.mCSError.ErrorMessage("argument is null.");
    		return 0;
    	}

        int colNum;//ファイルの行数

    	//カラムに分割された1行テキスト情報
    	List<string> mapSpotUserInfoText = new List<string>();
    	// Fills the list in place; each line is one saved spot.
    	CSFile.TextLoadRequest(mapSpotUserInfoText,filename);
        colNum = mapSpotUserInfoText.Count;

        int i = 0;
        for(; i < colNum; ++i)
        {
        	string[] stArrayData = mapSpotUserInfoText[i].Split('\t');
				
            // Both IDs are set before the copy because the lookup needs them, and the copy then
            // rewrites them with the master's equal values. If the spot is missing, two errors are
            // logged and the entry keeps only its IDs and saved state.
            MapSpotUserInfo msuInfo = new MapSpotUserInfo();
            MapSpotInfo msInfo = new MapSpotInfo();

			//マップエリアID
			msuInfo.mMapAreaID = int.Parse(stArrayData[0]);
            //マップスポットID
			msuInfo.mMapSpotID = int.Parse(stArrayData[1]);
			//スポット情報をコピー
			msInfo.CopyMapSpotInfo(msuInfo, msInfo.GetMapSpotInfo(mapSpotInfo,msuInfo.mMapAreaID,msuInfo.mMapSpotID));
			
			//表示解除とする矢印情報
            msuInfo.mDirectState = stArrayData[2];
			//マスの表示状態
			msuInfo.mSpotState = (EventType)Enum.Parse(typeof(EventType), stArrayData[3]);

            // This is the same composite key as the master spot table, so area 1021 and spot 5
            // give 1021005; duplicates overwrite.
            mapSpotUserInfo[msuInfo.mMapAreaID*1000+msuInfo.mMapSpotID] = msuInfo;
        }
        // Counts the lines processed, including any line that overwrote an earlier entry.
        return i;
    }

	// --------------------------------------------------
    //! スポット情報セーブ処理
	//! @param  mapSpotUserInfo 保存する対象のスポットユーザ情報
	//! @param 	filename ファイル名
	// --------------------------------------------------
    public void SaveMapSpotUserInfo(Dictionary<int,MapSpotUserInfo> mapSpotUserInfo,string filename)
    {
        string saveText = string.Empty;
        foreach (MapSpotUserInfo msuinfo in mapSpotUserInfo.Values)
        {
            saveText += msuinfo.mMapAreaID+"\t";

            saveText += msuinfo.mMapSpotID+"\t";

            saveText += msuinfo.mDirectState+"\t";
            
            // The EventType is written by name, which the loader's Enum.Parse accepts.
            // mDirectState is written as raw text, so it must not contain a tab or newline for the
            // row to parse back.
            saveText += msuinfo.mSpotState+"\n";
        }

        CSFile.FileWrite(System.Text.Encoding.UTF8.GetBytes(saveText), filename);
    }

	// --------------------------------------------------
    //! スポット情報コピー処理.
    //! @param  destination コピー先のMapSpotUserInfo.
	//! @param 	source コピー元のMapSpotUserInfo.
	// --------------------------------------------------
    public void CopyMapSpotUserInfo(MapSpotUserInfo destination, MapSpotUserInfo source)
    {
    	if(destination == null || source == null)
    	{
    		CSBaseParam.mCSError.ErrorMessage("argument is null.");
    		return;
    	}
    	// The spot, area and chapter fields come through the base copy, and the two user fields
    	// are copied after it.
    	destination.CopyMapSpotInfo(destination, source);
        destination.mDirectState = source.mDirectState;
    	destination.mSpotState = source.mSpotState;
    }

	// --------------------------------------------------
    //! スポット情報(Myページ用)の取得処理
	//! マップ情報(Myページ用)から、スポット情報を取得する.
	//! @param  mapSpotUserInfo スポット情報ディクショナリ.
	//! @param 	mapAreaID マップエリアID.
	//! @param 	spotID スポットID.
	//! @retval 成功時：スポット情報構造体、失敗時：null
	// --------------------------------------------------
    public MapSpotUserInfo GetMapSpotUserInfo(Dictionary<int,MapSpotUserInfo> mapSpotUserInfo,int mapAreaID,int spotID)
    {
    	if(mapSpotUserInfo.ContainsKey(mapAreaID*1000+spotID))
    	{
    		return mapSpotUserInfo[mapAreaID*1000+spotID];
    	}

    	CSBaseParam.mCSError.ErrorMessage("mapAreaID/spotIDに対応するmapSpotUserInfoが見つからなかった."); 
      
        MapSpotInfo msInfo = new MapSpotInfo();
        msInfo = msInfo.GetMapSpotInfo(CSBaseParam.mMapSpotInfo,mapAreaID,spotID);

        if(msInfo == null)
        {
            return null;
        }

        MapSpotUserInfo msuInfo = new MapSpotUserInfo();

        msuInfo.mMapAreaID = mapAreaID;
        msuInfo.mMapSpotID = spotID;
        msInfo.CopyMapSpotInfo(msuInfo,msInfo);

        // A new entry starts with the spot's full master direction text.
        msuInfo.mDirectState = msuInfo.mDirect;

        // Start spots keep the state start, and every other spot begins as unmovable.
        if(msuInfo.mEventType == EventType.start) {
            msuInfo.mSpotState = EventType.start;
        }
        else {
            msuInfo.mSpotState = EventType.unmovable;
        }
        

        // Caching means the next call for this key returns the entry without logging a miss.
        mapSpotUserInfo[msuInfo.mMapAreaID*1000+msuInfo.mMapSpotID] = msuInfo;

        return mapSpotUserInfo[msuInfo.mMapAreaID*1000+msuInfo.mMapSpotID];
    }
}
//eof
