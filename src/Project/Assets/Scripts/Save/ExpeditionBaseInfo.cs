/*
 * Holds master data for expeditions: the required time, the cost, the member and level
 * requirements, and up to four reward items, each with a count and a probability.
 * CreateExpeditionBaseInfo is a coroutine that loads the master text through CachingLoad, then
 * parses each tab-separated row into an instance stored by expedition ID. The dictionary is filled
 * only once the caller has run the coroutine to completion. The copy and lookup methods let the
 * user-side expedition records pull these master fields into themselves.
 */
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Instances serve both as rows of master data and as the object whose methods load, copy and look
/// up those rows.
/// </summary>
public class ExpeditionBaseInfo
{
	///-----------------------------
	///遠征ＩＤ
	public int mExpeditionID	{get;set;}
	///説明文
	public string mComment	{get;set;}
	///所要時間
	public TimeSpan mTimeSpan	{get;set;}
	///コスト
	public string mCost	{get;set;}
	///必要人数
	public int mCompulsoryMemberCount	{get;set;}
	///必要キャラクターＩＤ
	public string mCompulsoryCharID	{get;set;}
	///必要合計レベル
	public int mCompulsoryTotalLevel	{get;set;}
	///報酬の説明文
	public string mRewardComment	{get;set;}
	///報酬アイテム１
	public int mRewardItemID1	{get;set;}
	/// <summary>
	/// Each reward slot is a triple of item ID, item count and probability, repeated for slots 2 to
	/// 4.
	/// </summary>
	public int mRewardItemID1Count	{get;set;}
	public int mRewardProbability1	{get;set;}
	///報酬アイテム２
	public int mRewardItemID2	{get;set;}
	public int mRewardItemID2Count	{get;set;}
	public int mRewardProbability2	{get;set;}
	///報酬アイテム３
	public int mRewardItemID3	{get;set;}
	public int mRewardItemID3Count	{get;set;}
	public int mRewardProbability3	{get;set;}
	///報酬アイテム４
	public int mRewardItemID4	{get;set;}
	public int mRewardItemID4Count	{get;set;}
	public int mRewardProbability4	{get;set;}
	///解放ＩＤ
	public string mReleaseID	{get;set;}

	///-----------------------------
	///  遠征ベースデータの読み込み処理を行う.
	///
	///  @param expeditionBaseInfo 遠征情報が代入される変数.
	///  @param filename 遠征情報が格納されているファイルの名前.
	///  @return コルーチン.
	///-----------------------------
	public System.Collections.IEnumerator
	CreateExpeditionBaseInfo(
		Dictionary<int, ExpeditionBaseInfo>	expeditionBaseInfo,
		string								filename
		)
	{
		//=============================
		///遠征マスターのみの読込。
		var	expeditionBaseInfoText	= new List<string>();
        // The load runs on the main camera's CSVocadol component, which supplies StartCoroutine,
        // and waits until CachingLoadRequest has finished.
        var monoBehaviour = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
        var cachingLoad = CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
        yield return monoBehaviour.StartCoroutine(cachingLoad.CachingLoadRequest("DataFile", 1, filename, (arg0, arg1) => CachingLoad.CallbackTextLoadRequest(arg0, arg1)));
        // The lines are read from the static CachingLoad.mTextInfo after the wait, so they reflect
        // the most recently completed request.
        expeditionBaseInfoText = CachingLoad.mTextInfo;
		//-----------------------------
		///指定ファイルから遠征のマスターデータを連続読み込み
		for( int	i = 0, limit = expeditionBaseInfoText.Count; i < limit; i++)
		{	var stArrayData	= expeditionBaseInfoText[i].Split('\t');
			//-----------------------------
			//遠征マスターデータを登録
			var	tmp					= new ExpeditionBaseInfo();
			// Each row needs 21 tab-separated columns in this order: ID, comment, duration, cost,
			// member count, required character ID, total level, reward comment, the four reward
			// triples in columns 8 to 19, and the release ID in column 20.
			tmp.mExpeditionID		= int.Parse( stArrayData[0]);
			tmp.mComment	        = stArrayData[1];
			// The duration uses TimeSpan.Parse, so a column of 01:30:00 gives one hour thirty
			// minutes.
			tmp.mTimeSpan   	    = TimeSpan.Parse( stArrayData[2]);
			tmp.mCost	            = stArrayData[3];
			tmp.mCompulsoryMemberCount	= int.Parse( stArrayData[4]);
			tmp.mCompulsoryCharID		= stArrayData[5];
            int result;
            // Only the total-level column tolerates non-numeric text, such as an empty cell,
            // falling back to 0; the other numeric columns use int.Parse and throw on bad input.
            if (int.TryParse(stArrayData[6], out result))
            {
                tmp.mCompulsoryTotalLevel = result;
            }
            else
            {
                tmp.mCompulsoryTotalLevel = 0;
            }
			tmp.mRewardComment		    = stArrayData[7];

			tmp.mRewardItemID1      	= int.Parse( stArrayData[8]);
			tmp.mRewardItemID1Count	    = int.Parse( stArrayData[9]);
			tmp.mRewardProbability1		= int.Parse( stArrayData[10]);

			tmp.mRewardItemID2      	= int.Parse( stArrayData[11]);
			tmp.mRewardItemID2Count		= int.Parse( stArrayData[12]);
			tmp.mRewardProbability2		= int.Parse( stArrayData[13]);

			tmp.mRewardItemID3      	= int.Parse( stArrayData[14]);
			tmp.mRewardItemID3Count		= int.Parse( stArrayData[15]);
			tmp.mRewardProbability3		= int.Parse( stArrayData[16]);

			tmp.mRewardItemID4      	= int.Parse( stArrayData[17]);
			tmp.mRewardItemID4Count		= int.Parse( stArrayData[18]);
			tmp.mRewardProbability4		= int.Parse( stArrayData[19]);

			// When the row is stored below, a later row with the same ID replaces the earlier one.
			tmp.mReleaseID			    = stArrayData[20];
			//-----------------------------
			///管理用辞書へ追加
			expeditionBaseInfo[tmp.mExpeditionID]	= tmp;
		}
	}
	
	///-----------------------------
	///  遠征ベース構造体のコピー処理を行う
	///  @param destination コピー先.
	///  @param sourse コピー元.
	///  @return なし.
	///-----------------------------
	public void CopyExpeditionBaseInfo( ExpeditionBaseInfo destination, ExpeditionBaseInfo source )
	{
		//-----------------------------
		///詳細エラー処理
		//関数の入口チェック
		if( destination == null || source == null )
		{
			// A null argument is reported and no fields are copied.
			CSBaseParam.mCSError.ErrorMessage("argument is null.");
			return;
		}
		//-----------------------------

		destination.mExpeditionID = source.mExpeditionID;
		// All fields are assigned directly; strings are immutable and TimeSpan is a value type, so
		// destination shares nothing that can later change under it.
		destination.mComment = source.mComment;
		destination.mTimeSpan = source.mTimeSpan;
		destination.mCost = source.mCost;
		destination.mCompulsoryMemberCount = source.mCompulsoryMemberCount;
		destination.mCompulsoryCharID = source.mCompulsoryCharID;
        destination.mCompulsoryTotalLevel = source.mCompulsoryTotalLevel;
		destination.mRewardComment = source.mRewardComment;

		destination.mRewardItemID1 = source.mRewardItemID1;
		destination.mRewardItemID1Count = source.mRewardItemID1Count;
		destination.mRewardProbability1 = source.mRewardProbability1;

		destination.mRewardItemID2 = source.mRewardItemID2;
		destination.mRewardItemID2Count = source.mRewardItemID2Count;
		destination.mRewardProbability2 = source.mRewardProbability2;

		destination.mRewardItemID3 = source.mRewardItemID3;
		destination.mRewardItemID3Count = source.mRewardItemID3Count;
		destination.mRewardProbability3 = source.mRewardProbability3;

		destination.mRewardItemID4 = source.mRewardItemID4;
		destination.mRewardItemID4Count = source.mRewardItemID4Count;
		destination.mRewardProbability4 = source.mRewardProbability4;

		destination.mReleaseID = source.mReleaseID;
	}
	
	///-----------------------------
	///  expeditionInfoから遠征情報のインデックスを取得する。
	///  @param expeditionInfo 取得対象リスト。
	///  @param expeditionID 取得するＩＤ値。
	///  @return インデックス。見つからなければ-1。
	///-----------------------------
	public int GetExpeditionInfoIndex( List<ExpeditionBaseInfo>	expeditionInfo, int	expeditionID )
	{
		///-----------------------------
		///リストからデータを検索。
		for( int i = 0, limit = expeditionInfo.Count; i < limit; i++)
		{
			// Linear scan over a list; a miss reports an error and returns -1.
			if( expeditionInfo[i].mExpeditionID == expeditionID)
			{
				///-----------------------------
				///  データを発見したら、処理を抜ける。
				return i;
			}
		}
		//-----------------------------
		//詳細エラー処理
		CSBaseParam.mCSError.ErrorMessage(
			"expeditionIDに対するexpeditionInfoが見つからなかった.");
		return -1;
	}
	///-----------------------------
	///  expeditionbaseInfoから遠征情報を取得する。
	///
	///  @param expeditionID 取得するＩＤ値。
	///  @return 遠征情報。見つからなければnull。
	///-----------------------------
	public ExpeditionBaseInfo
	GetExpeditionBaseInfo( Dictionary<int, ExpeditionBaseInfo>	expeditionBaseInfo, int expeditionID )
	{
		//-----------------------------
		///辞書情報を返す。
		if( expeditionBaseInfo.ContainsKey(expeditionID) == true)
		{
			return	expeditionBaseInfo[expeditionID];
		}
		//-----------------------------
		//詳細エラー処理
		CSBaseParam.mCSError.ErrorMessage(
			"expeditionIDに対するexpeditionBaseInfoが見つからなかった.");
		// A missing ID reports an error and returns null, which callers must check before use.
		return null;
	}

}
