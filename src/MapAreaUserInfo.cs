/*
 * Keeps the player's per-area open state by pairing each area from the master area dictionary with
 * a bool that is loaded from or saved to a tab-separated file. CreateMapAreaUserInfo reads the
 * file synchronously through CSFile, copies each row's master area record and sets the flag.
 * SaveMapAreaUserInfo writes back the same two columns, so a saved file can be read again.
 * GetMapAreaUserInfo returns a cached entry or, on a miss, builds one from
 * CSBaseParam.mMapAreaInfo with a default state and stores it.
 */
using System;
using System.Collections.Generic;


public class MapAreaUserInfo : MapAreaInfo
{
    public MapAreaUserInfo()
    {
    }

    /// <summary>
    /// Open flag for the area; it is saved as the text True or False and read back with bool.Parse.
    /// </summary>
    public bool mAreaState { 
        get;
        set;
    }


    // --------------------------------------------------
    //! CSVファイルからエリア情報の作成処理.
    //! 指定したファイル名から、エリア情報を作成する.
    //! @param mapAreaUserInfo ファイル内容を格納するエリアユーザ情報.
    //! @param mapAreaInfo マップのエリア情報.
    //! @param filename ファイル名(文字コードはUTF-8).
    //! @return 成功時：作成した情報の総数,失敗時：０.
	// --------------------------------------------------
    public int CreateMapAreaUserInfo(Dictionary<int,MapAreaUserInfo> mapAreaUserInfo,Dictionary<int,MapAreaInfo> mapAreaInfo,string filename)
    {
    	// An empty master dictionary stops the load with 0, since no row could be matched to area
    	// data.
    	if(mapAreaInfo.Count <= 0)
    	{
    		CSBaseParam.mCSError.ErrorMessage("argument is null.");
    		return 0;
    	}

        int colNum;//ファイルの行数

    	//カラムに分割された1行テキスト情報
    	List<string> mapAreaUserInfoText = new List<string>();
    	// CSFile.TextLoadRequest fills the list in place; its count is the number of rows read.
    	CSFile.TextLoadRequest(mapAreaUserInfoText,filename);
        colNum = mapAreaUserInfoText.Count;

        int i = 0;
        for(; i < colNum; ++i)
        {
            string[] stArrayData = mapAreaUserInfoText[i].Split('\t');
            
            MapAreaUserInfo mauInfo = new MapAreaUserInfo();
            // The ID is set first because it is the lookup key. CopyMapAreaInfo then rewrites it
            // with the master record's equal ID, together with every area and chapter field. If
            // the area is missing from the master dictionary, the copy is skipped after two logged
            // errors and the entry keeps only its ID and flag.
            MapAreaInfo maInfo = new MapAreaInfo();

            //エリアID
            mauInfo.mMapAreaID = int.Parse(stArrayData[0]);
            //エリア情報をコピー
            maInfo.CopyMapAreaInfo(mauInfo, maInfo.GetMapAreaInfo(mapAreaInfo,mauInfo.mMapAreaID));

            //開放フラグ
            mauInfo.mAreaState = bool.Parse(stArrayData[1]);


            // A repeated area ID overwrites the earlier entry, so the dictionary can end up with
            // fewer entries than the count returned.
            mapAreaUserInfo[mauInfo.mMapAreaID] = mauInfo;
        }

        // i equals the number of lines processed, which is 0 for an empty file.
        return i;
    }

	//--------------------------------------------------
	//! エリア情報セーブ処理.
	//! @param  mapAreaUserInfo 保存する対象のエリア情報.
	//! @param 	filename ファイル名.
	//-------------------------------------------------- 
    public void SaveMapAreaUserInfo(Dictionary<int, MapAreaUserInfo> mapAreaUserInfo, string filename)
    {
        string saveText = string.Empty;

        foreach (MapAreaUserInfo mauinfo in mapAreaUserInfo.Values)
        {
            // Each entry becomes one line: area ID, a tab, then the bool as True or False. Lines
            // follow the dictionary's enumeration order.
            saveText += mauinfo.mMapAreaID + "\t";

            saveText += mauinfo.mAreaState + "\n";
        }

        CSFile.FileWrite(System.Text.Encoding.UTF8.GetBytes(saveText), filename);
    }

	// --------------------------------------------------
    //! エリア情報コピー処理.
    //! @param  destination コピー先のMapAreaUserInfo.
	//! @param 	source コピー元のMapAreaUserInfo.
	// -------------------------------------------------- 
    public void CopyMapAreaUserInfo(MapAreaUserInfo destination,MapAreaUserInfo source) {
    	if(destination == null || source == null)
    	{
    		CSBaseParam.mCSError.ErrorMessage("argument is null.");
    		return;
    	}
    	destination.CopyMapAreaInfo(destination,source);

        destination.mAreaState = source.mAreaState;
    }

	// --------------------------------------------------
    //! エリア情報(Myページ用)の取得処理
    /*! マップ情報(Myページ用)から、エリア情報を取得する.
    */
    /*! @param mapAreaUserInfo エリア情報ディクショナリ.
        @param mapAreaID マップエリアID. 
    	@return 成功時：エリア情報構造体、失敗時：null
    */ 
	// --------------------------------------------------
    public MapAreaUserInfo GetMapAreaUserInfo(Dictionary<int,MapAreaUserInfo> mapAreaUserInfo,int mapAreaID)
    {
    	if(mapAreaUserInfo.ContainsKey(mapAreaID))
    	{
    		return mapAreaUserInfo[mapAreaID];
    	}

        // The miss is logged even when the fallback below succeeds.
        CSBaseParam.mCSError.ErrorMessage("mapAreaIDに対応するmapAreaUserInfoが見つからなかった.");

	    MapAreaInfo mInfo = new MapAreaInfo();
	    mInfo = mInfo.GetMapAreaInfo(CSBaseParam.mMapAreaInfo, mapAreaID);

        if(mInfo == null)
        {
            return null;
        }

        MapAreaUserInfo maInfo = new MapAreaUserInfo();

        maInfo.mMapAreaID = mapAreaID;
        mInfo.CopyMapAreaInfo(maInfo, mInfo);

        // The default open state depends only on the last decimal digit of the ID. For example,
        // 1021 % 10 is 1, so that area starts open, while 1022 % 10 is 2, so that area starts
        // closed.
        if(maInfo.mMapAreaID%10 == 1)
        {
            maInfo.mAreaState = true;
        }
        else
        {
            maInfo.mAreaState = false;
        }

        // Storing the built entry means later calls for the same ID return it directly without
        // logging again.
        mapAreaUserInfo[maInfo.mMapAreaID] = maInfo;

        return mapAreaUserInfo[maInfo.mMapAreaID];
    }

}
