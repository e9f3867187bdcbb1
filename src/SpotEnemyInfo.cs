/*
 * Holds enemy encounter rows for map spots and loads them from a tab-separated data file, keyed by
 * team ID. Each row has an encounter probability, up to four enemy IDs, three item drops with
 * counts and probabilities, and presentation IDs. CreateSpotEnemyInfo is a coroutine that waits
 * for CachingLoad and reads the result from the static CachingLoad.mTextInfo. CreateTeamEnemyInfo
 * then picks one team for a given area and spot: it rolls a number, walks the matching rows'
 * probabilities as consecutive ranges out of 1000, and fills the caller's list with the chosen
 * team's positive enemy IDs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


//! エネミー情報.
public class SpotEnemyInfo
{
	//! コンストラクタ.
    public SpotEnemyInfo()
    {
    }
    //! エネミーチームID(int).
	public int mEnemyTeamID { 
        get;
        set;
    }
    //! マップエリアID(int).
	public int mMapAreaID { 
        get;
        set;
    }
    //! マップスポットID(int).
	public int mMapSpotID { 
        get;
        set;
    }
    //! 戦闘発生確率(int).
	public int mSeProbability { 
        // The share of the 1–1000 scale this team takes among the teams at the same spot;
        // CreateTeamEnemyInfo builds consecutive ranges from these values.
        get;
        set;
    }
    //! コンパス敵ユーザ-ID-1(int).
	public int mUnitEnemyUUID1 { 
        // A value of 0 or less marks an empty slot and is left out of the team list; the same
        // holds for slots 2 to 4.
        get;
        set;
    }
    //! コンパス敵ユーザ-ID-2(int).
	public int mUnitEnemyUUID2 { 
        get;
        set;
    }
    //! コンパス敵ユーザ-ID-3(int).
	public int mUnitEnemyUUID3 { 
        get;
        set;
    }
    //! コンパス敵ユーザ-ID-4(int).
	public int mUnitEnemyUUID4 { 
        get;
        set;
    }
    //! コンパス敵ドロップアイテムID-1(int).
	public int mDropItemID1 { 
        get;
        set;
    }
    //! コンパス敵ドロップアイテム1個数(int)-1.
	public int mDropItemID1Count { 
        get;
        set;
    }
    //! コンパス敵ドロップアイテム1確率(int)-1.
	public int mDropItemID1Probability { 
        get;
        set;
    }
    //! コンパス敵ドロップアイテムID-2(int).
	public int mDropItemID2 { 
        get;
        set;
    }
    //! コンパス敵ドロップアイテム2個数(int)-2.
	public int mDropItemID2Count { 
        get;
        set;
    }
    //! コンパス敵ドロップアイテム2確率(int)-2.
	public int mDropItemID2Probability { 
        get;
        set;
    }
    //! コンパス敵ドロップアイテムID-3(int).
	public int mDropItemID3 { 
        get;
        set;
    }
    //! コンパス敵ドロップアイテム3個数(int)-3.
	public int mDropItemID3Count { 
        get;
        set;
    }
    //! コンパス敵ドロップアイテム3確率(int)-3.
	public int mDropItemID3Probability { 
        get;
        set;
    }
    //! コンパス敵ドロップユニットマスタID(int).
	public int mDropUID { 
        get;
        set;
    }
    //! 背景ID(int).
	public int mBackGroundID { 
        get;
        set;
    }
    //! BGM-ID(int).
	public int mBgmID { 
        get;
        set;
    }
    //! コメント(utf-8).
	public string mCommment { 
        get;
        set;
    }

	// --------------------------------------------------
	//! CSVファイルから敵情報の作成処理.
	//! @param spotEnemyInfo ファイル内容を格納する敵情報ディクショナリ.
	//! @param filename ファイル名(文字コードはUTF-8).
	// --------------------------------------------------
    public IEnumerator CreateSpotEnemyInfo(Dictionary<int,SpotEnemyInfo> spotEnemyInfo,string filename)
    {
        List<string> spotEnemyInfoText = new List<string>();   //カラムに分割された1行テキスト情報.
        // Vocadol格納キャラのVocadol.
        MonoBehaviour mb = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
        // Vocadol格納キャラのCachingLoad.
        CachingLoad caching = CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
        // CSVファイル読込.
        yield return mb.StartCoroutine(caching.CachingLoadRequest("DataFile",1,filename,CachingLoad.CallbackTextLoadRequest));
        // 結果の受け取り.
        spotEnemyInfoText = CachingLoad.mTextInfo;

        // The line count is read only after the coroutine load above has finished.
        int colNum = spotEnemyInfoText.Count;
        
        for(int i = 0; i < colNum; ++i)
        {
            // A row needs 21 columns in the order of the properties. Only column 20, the comment,
            // is kept as text; every other column goes through int.Parse, which throws on
            // non-numeric text.
            string[] stArrayData = spotEnemyInfoText[i].Split('\t');
            
            SpotEnemyInfo seInfo = new SpotEnemyInfo();
            
            seInfo.mEnemyTeamID = int.Parse(stArrayData[0]);
			seInfo.mMapAreaID = int.Parse(stArrayData[1]);
			seInfo.mMapSpotID = int.Parse(stArrayData[2]);
			seInfo.mSeProbability = int.Parse(stArrayData[3]);
			seInfo.mUnitEnemyUUID1 = int.Parse(stArrayData[4]);
			seInfo.mUnitEnemyUUID2 = int.Parse(stArrayData[5]);
			seInfo.mUnitEnemyUUID3 = int.Parse(stArrayData[6]);
			seInfo.mUnitEnemyUUID4 = int.Parse(stArrayData[7]);
			seInfo.mDropItemID1 = int.Parse(stArrayData[8]);
			seInfo.mDropItemID1Count = int.Parse(stArrayData[9]);
			seInfo.mDropItemID1Probability = int.Parse(stArrayData[10]);
			seInfo.mDropItemID2 = int.Parse(stArrayData[11]);
			seInfo.mDropItemID2Count = int.Parse(stArrayData[12]);
			seInfo.mDropItemID2Probability = int.Parse(stArrayData[13]);
			seInfo.mDropItemID3 = int.Parse(stArrayData[14]);
			seInfo.mDropItemID3Count = int.Parse(stArrayData[15]);
			seInfo.mDropItemID3Probability = int.Parse(stArrayData[16]);
			seInfo.mDropUID = int.Parse(stArrayData[17]);
			seInfo.mBackGroundID = int.Parse(stArrayData[18]);
            seInfo.mBgmID = int.Parse(stArrayData[19]);
			seInfo.mCommment = stArrayData[20];
            
            // Rows are keyed by team ID, so each team ID maps to one spot and a repeated ID keeps
            // the last row.
            spotEnemyInfo[seInfo.mEnemyTeamID] = seInfo;
        }
    }

	// --------------------------------------------------
    /// <summary>
    /// エネミー情報のコピー処理
    /// SpotEnemyInfoのすべての情報をコピーする
    /// </summary>
    /// <param name="destination"> コピー先のSpotEnemyInfo</param>
    /// <param name="source">コピー元のSpotEnemyInfo</param>
    // -------------------------------------------------- 
    public void CopySpotEnemyInfo(SpotEnemyInfo destination, SpotEnemyInfo source)
    {
    	if(destination == null || source == null)
    	{
    		CSBaseParam.mCSError.ErrorMessage("argument is null.");
    		return;
    	}
    	destination.mEnemyTeamID = source.mEnemyTeamID;
    	destination.mMapAreaID = source.mMapAreaID;
    	destination.mMapSpotID = source.mMapSpotID;
    	destination.mSeProbability = source.mSeProbability;
    	destination.mUnitEnemyUUID1 = source.mUnitEnemyUUID1;
    	destination.mUnitEnemyUUID2 = source.mUnitEnemyUUID2;
    	destination.mUnitEnemyUUID3 = source.mUnitEnemyUUID3;
    	destination.mUnitEnemyUUID4 = source.mUnitEnemyUUID4;
        destination.mDropItemID1 = source.mDropItemID1;
    	destination.mDropItemID1Count = source.mDropItemID1Count;
        destination.mDropItemID1Probability = source.mDropItemID1Probability;
    	destination.mDropItemID2 = source.mDropItemID2;
    	destination.mDropItemID2Count = source.mDropItemID2Count;
        destination.mDropItemID2Probability = source.mDropItemID2Probability;
    	destination.mDropItemID3 = source.mDropItemID3;
    	destination.mDropItemID3Count = source.mDropItemID3Count;
        destination.mDropItemID3Probability = source.mDropItemID3Probability;
    	destination.mDropUID = source.mDropUID;
    	destination.mBackGroundID = source.mBackGroundID;
    	destination.mBgmID = source.mBgmID;
    	destination.mCommment = source.mCommment;
    }

	// --------------------------------------------------
    //! コンパスエネミー情報(マップID、スポットID)の取得処理
    //! マップ情報から、エネミー情報を取得する
    //! @param teamEnemyUUID 決定したチームの敵ユーザIDの格納先
    //! @param mapAreaID マップエリアID
    //! @param mapSpotID マップスポットID
    //! @param spotEnemyInfo エネミー情報ディクショナリ
    //! @retval　成功時：エネミーチームID、失敗時：-1
	// --------------------------------------------------
    public int CreateTeamEnemyInfo(List<int> teamEnemyUUID,int mapAreaID,int mapSpotID, Dictionary<int,SpotEnemyInfo> spotEnemyInfo)
    {
    	// 乱数を作成し、発生確率の累計から介入チームを決定する
    	int wProbability = UnityEngine.Random.Range(1, 1000);
    	// The integer Random.Range(1, 1000) returns 1 to 999 inclusive, because the upper bound is
    	// exclusive. wCompTeamID is the sum of the probabilities of the matching rows already
    	// passed, which makes it the lower edge of the current range.
    	int wCompTeamID = 0;
    	// Clearing first means the caller's list holds only the chosen team, or stays empty when
    	// -1 is returned.
    	teamEnemyUUID.Clear();
		
        foreach (SpotEnemyInfo spot in spotEnemyInfo.Values)
        {
        	if(spot.mMapAreaID == mapAreaID && spot.mMapSpotID == mapSpotID)
			{
        		// The current row owns the rolls from wCompTeamID+1 to wCompTeamID+mSeProbability.
        		// For example, with rows of 300 and 500 at one spot, rolls 1–300 pick the first
        		// row and 301–800 pick the second, while a roll of 850 matches neither and the
        		// method returns -1. Which row comes first follows dictionary enumeration order.
        		if(wProbability >= wCompTeamID + 1 && wProbability <= spot.mSeProbability + wCompTeamID)
				{
					// Slots are added in order 1 to 4, and values of 0 or less are skipped, so the
					// list can hold zero to four IDs.
					if(spot.mUnitEnemyUUID1 > 0)
					{
            			teamEnemyUUID.Add(spot.mUnitEnemyUUID1);
					}
					if(spot.mUnitEnemyUUID2 > 0)
					{
            			teamEnemyUUID.Add(spot.mUnitEnemyUUID2);
					}
					if(spot.mUnitEnemyUUID3 > 0)
					{
            			teamEnemyUUID.Add(spot.mUnitEnemyUUID3);
					}
					if(spot.mUnitEnemyUUID4 > 0)
					{
            			teamEnemyUUID.Add(spot.mUnitEnemyUUID4);
					}
            		return spot.mEnemyTeamID;
				}
				// Only rows for this spot advance the running total.
				wCompTeamID += spot.mSeProbability;
				// A total over 1000 is logged, and the search continues.
				if(wCompTeamID > 1000)
				{
					CSBaseParam.mCSError.ErrorMessage("発生確率の母数が1000を超えている."); 
				}
			}
        }
        
    	CSBaseParam.mCSError.ErrorMessage("チームが決定されていない."); 
        // A return of -1 means either no range contained the roll or no row matches the spot.
        return -1;

    }
}
//eof
