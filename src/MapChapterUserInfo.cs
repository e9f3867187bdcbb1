/*
 * Keeps the player's per-chapter state as an int next to the chapter master data, and loads it
 * from or saves it to a two-column tab-separated file. CreateMapChapterUserInfo reads the file
 * synchronously through CSFile; when the file yields no lines, it seeds chapter 101 with state 1
 * instead. Each loaded or seeded entry copies its chapter fields from the master chapter
 * dictionary. GetMapChapterUserInfo returns a cached entry or builds and stores one from
 * CSBaseParam.mMapChapterInfo, where again only chapter 101 starts at state 1.
 */
using System;
using System.Collections.Generic;


public class MapChapterUserInfo : MapChapterInfo
{
    public MapChapterUserInfo()
    {
    }

	/// <summary>
	/// The chapter state is written and read as plain int text; this code itself only assigns 0 and
	/// 1 as defaults.
	/// </summary>
	public int mChapterState{ 
        get;
        set;
    }
    
    // --------------------------------------------------
	//! CSVファイルからチャプター情報の作成処理.
	//! 指定したファイル名から、チャプター情報を作成する.
	//! @param mapChapterUserInfo ファイル内容を格納するチャプターユーザ情報.
	//! @param mapChapterInfo マップのチャプター情報.
	//! @param filename ファイル名(文字コードはUTF-8).
	//!
	//! @retval 成功時：作成した情報の総数。
	//! @retval 失敗時：０。
	// -------------------------------------------------- 
    
    public int CreateMapChapterUserInfo(Dictionary<int,MapChapterUserInfo> mapChapterUserInfo,Dictionary<int,MapChapterInfo> mapChapterInfo,string filename)
    {
        //簡易チェック.
    	if(mapChapterInfo.Count <= 0)
    	{
    		// An empty master dictionary ends the load with 0 before the file is read.
    		CSBaseParam.mCSError.ErrorMessage("argument is null.");
    		return 0;
    	}
    	
        int colNum;   //CSVファイルの行数
        
    	//カラムに分割された1行テキスト情報.
    	List<string> mapChapterUserInfoText = new List<string>();
        
    	// The list is filled in place; a count of 0 takes the seeding branch below.
    	CSFile.TextLoadRequest(mapChapterUserInfoText,filename);
        colNum = mapChapterUserInfoText.Count;
        
        //チャプター情報を読み込んでいない場合に未来の地への道を開放しておく
        if(colNum <= 0)
       {
            MapChapterUserInfo mcuInfo = new MapChapterUserInfo();
            MapChapterInfo mcInfo = new MapChapterInfo();

            // Only the ID is set before the copy, since the copy looks the chapter up by it. If
            // 101 is missing from the master data, the entry keeps just its ID and state.
            mcuInfo.mMapChapterID = 101;

            //チャプターユーザ情報への諸々の情報の格納
            mcInfo.CopyMapChapterInfo(mcuInfo, mcInfo.GetMapChapterInfo(mapChapterInfo,mcuInfo.mMapChapterID));
            
            mcuInfo.mChapterState = 1;


            mapChapterUserInfo[mcuInfo.mMapChapterID] = mcuInfo;

            // This branch returns 1 for the single seeded entry, so a result of 0 only comes from
            // the empty-master check.
            return 1;
        }


        int i = 0;
        for(; i < colNum; ++i)
        {
        	string[] stArrayData = mapChapterUserInfoText[i].Split('\t');

            MapChapterUserInfo mcuInfo = new MapChapterUserInfo();
            MapChapterInfo mcInfo = new MapChapterInfo();

            
            // Column 0 is the chapter ID and column 1 is the int state; a non-numeric value in
            // either makes int.Parse throw.
            mcuInfo.mMapChapterID = int.Parse(stArrayData[0]);

            mcInfo.CopyMapChapterInfo(mcuInfo, mcInfo.GetMapChapterInfo(mapChapterInfo,mcuInfo.mMapChapterID));
            
            //開放フラグ
            mcuInfo.mChapterState = int.Parse(stArrayData[1]);

            // A repeated ID overwrites the earlier row, while i still counts both rows.
            mapChapterUserInfo[mcuInfo.mMapChapterID] = mcuInfo;

        }
        return i;
    }

// --------------------------------------------------
	//! チャプター情報セーブ処理.
	//! @param  mapChapterUserInfo 保存する対象のチャプター情報.
	//! @param 	filename ファイル名.
	// --------------------------------------------------
    public void SaveMapChapterUserInfo(Dictionary<int, MapChapterUserInfo> mapChapterUserInfo, string filename)
    {
        string saveText = string.Empty;

        foreach (MapChapterUserInfo mcuinfo in mapChapterUserInfo.Values)
        {
            // Each entry is written as ID, a tab, the state and a newline, which is the format the
            // loader parses. Lines follow the dictionary's enumeration order.
            saveText += mcuinfo.mMapChapterID + "\t";

            saveText += mcuinfo.mChapterState + "\n";
        }

        CSFile.FileWrite(System.Text.Encoding.UTF8.GetBytes(saveText), filename);
    }

// --------------------------------------------------
	//! チャプター情報コピー処理.
	//! @param  destination コピー先のMapChapterUserInfo.
	//! @param 	source コピー元のMapChapterUserInfo.
	// --------------------------------------------------
    public void CopyMapChapterUserInfo(MapChapterUserInfo destination,MapChapterUserInfo source) {
    	if(destination == null || source == null)
    	{
    		CSBaseParam.mCSError.ErrorMessage("argument is null.");
    		return;
    	}
    	// The base copy moves the chapter fields first, and the state is added after it.
    	destination.CopyMapChapterInfo(destination,source);

        destination.mChapterState = source.mChapterState;
    }

	// --------------------------------------------------
    //! チャプター情報(Myページ用)の取得処理
    //! マップ情報(Myページ用)から、チャプター情報を取得する.
    //! @param  mapChapterUserInfo チャプター情報ディクショナリ.
    //! @param 	chapterID チャプターID.
    //! @retval 成功時：チャプター情報構造体、失敗時：null
	// -------------------------------------------------- 
    public MapChapterUserInfo GetMapChapterUserInfo(Dictionary<int,MapChapterUserInfo> mapChapterUserInfo,int chapterID)
    {
    	if(mapChapterUserInfo.ContainsKey(chapterID))
    	{
    		return mapChapterUserInfo[chapterID];
    	}
        
        // This is logged on every miss, including the misses that the fallback resolves.
        CSBaseParam.mCSError.ErrorMessage("chapterIDに対応するmapChapterUserInfoが見つからなかった."); 

	    MapChapterInfo mInfo = new MapChapterInfo();
	    mInfo = mInfo.GetMapChapterInfo(CSBaseParam.mMapChapterInfo,chapterID);

        if(mInfo == null)
        {
            return null;
        }

        MapChapterUserInfo maInfo = new MapChapterUserInfo();

        maInfo.mMapChapterID = chapterID;
        mInfo.CopyMapChapterInfo(maInfo, mInfo);

        // Chapter 101 starts at state 1 and every other chapter starts at 0, which matches the
        // value used when seeding from an empty file.
        if(maInfo.mMapChapterID == 101)
        {
            maInfo.mChapterState = 1;
        }
        else
        {
            maInfo.mChapterState = 0;
        }

        // Caching the built entry makes the next request for this ID a plain hit.
        mapChapterUserInfo[maInfo.mMapChapterID] = maInfo;

        return mapChapterUserInfo[maInfo.mMapChapterID];
    }
}
