/*
 * Loads scout rows from a tab-separated text asset into a dictionary keyed by UID, and picks a
 * scout UID by weighted chance among the rows whose level and CU ranges fit the player's values.
 * GetUnitID passes each row through Comparison. For each matching row it then checks one random
 * draw against a running total of mProbability values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//--------------------------------------------------
//! @brief スカウト情報
public class ScoutInfo
{
	public ScoutInfo() {}

	//! スカウト
	public int		mID				{ get; set; }	//!< ID
	public int		mUID			{ get; set; }	//!< UID
	/// <summary>
	/// This row's weight in GetUnitID's draw; the draw lies between 1 and 999, and the weights of
	/// the matching rows add up against that range.
	/// </summary>
	public int		mProbability	{ get; set; }	//!< 出現確率値
	public int		mLevelMin		{ get; set; }	//!< 最小レベル
	public int		mLevelMax		{ get; set; }	//!< 最大レベル
	public int		mCU1Min			{ get; set; }	//!< 最小CU1数
	public int		mCU1Max			{ get; set; }	//!< 最大CU1数
	public int		mCU2Min			{ get; set; }	//!< 最小CU2数
	public int		mCU2Max			{ get; set; }	//!< 最大CU2数
	public int		mCU3Min			{ get; set; }	//!< 最小CU3数
	public int		mCU3Max			{ get; set; }	//!< 最大CU3数
	public int		mCU4Min			{ get; set; }	//!< 最小CU4数
	public int		mCU4Max			{ get; set; }	//!< 最大CU4数
	public int		mCU5Min			{ get; set; }	//!< 最小CU5数
	public int		mCU5Max			{ get; set; }	//!< 最大CU5数
	public int		mCU6Min			{ get; set; }	//!< 最小CU6数
	public int		mCU6Max			{ get; set; }	//!< 最大CU6数

	//! スカウト情報を生成
	public IEnumerator CreateScoutInfo(Dictionary<int,ScoutInfo> scoutInfo, string filename)
	{
		List<string> scoutInfoText = new List<string>();
		MonoBehaviour monoBehaviour = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
		CachingLoad cachingLoad		= CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
		yield return monoBehaviour.StartCoroutine(cachingLoad.CachingLoadRequest(
			"DataFile", 1, filename,
			new System.Func<AssetBundle, string, int>(CachingLoad.CallbackTextLoadRequest)));

		scoutInfoText				= CachingLoad.mTextInfo;
		int length					= scoutInfoText.Count;
		for (int i = 0; i < length; ++i)
		{
			string[] stArrayData		= scoutInfoText[i].Split('\t');
			ScoutInfo sInfo				= new ScoutInfo();
			// Columns 0 to 16 map in declaration order: ID, UID, probability, level min and max,
			// then the min and max for CU1 through CU6, so a row with fewer fields throws.
			sInfo.mID					= int.Parse(stArrayData[0]);
			sInfo.mUID					= int.Parse(stArrayData[1]);
			sInfo.mProbability			= int.Parse(stArrayData[2]);
			sInfo.mLevelMin				= int.Parse(stArrayData[3]);
			sInfo.mLevelMax				= int.Parse(stArrayData[4]);
			sInfo.mCU1Min				= int.Parse(stArrayData[5]);
			sInfo.mCU1Max				= int.Parse(stArrayData[6]);
			sInfo.mCU2Min				= int.Parse(stArrayData[7]);
			sInfo.mCU2Max				= int.Parse(stArrayData[8]);
			sInfo.mCU3Min				= int.Parse(stArrayData[9]);
			sInfo.mCU3Max				= int.Parse(stArrayData[10]);
			sInfo.mCU4Min				= int.Parse(stArrayData[11]);
			sInfo.mCU4Max				= int.Parse(stArrayData[12]);
			sInfo.mCU5Min				= int.Parse(stArrayData[13]);
			sInfo.mCU5Max				= int.Parse(stArrayData[14]);
			sInfo.mCU6Min				= int.Parse(stArrayData[15]);
			sInfo.mCU6Max				= int.Parse(stArrayData[16]);
			// Rows are keyed by UID, not by ID, so a later row with the same UID replaces the
			// earlier one.
			scoutInfo[sInfo.mUID]		= sInfo;
		}
	}

	//! スカウト情報をコピー
	public void CopyScoutInfo(ScoutInfo destination, ScoutInfo source)
	{
		if(destination == null || source == null)
		{
			CSBaseParam.mCSError.ErrorMessage("argument is null.");
			return;
		}
		destination.mID				= source.mID;
		destination.mUID			= source.mUID;
		destination.mProbability	= source.mProbability;
		destination.mLevelMin		= source.mLevelMin;
		destination.mLevelMax		= source.mLevelMax;
		destination.mCU1Min			= source.mCU1Min;
		destination.mCU1Max			= source.mCU1Max;
		destination.mCU2Min			= source.mCU2Min;
		destination.mCU2Max			= source.mCU2Max;
		destination.mCU3Min			= source.mCU3Min;
		destination.mCU3Max			= source.mCU3Max;
		destination.mCU4Min			= source.mCU4Min;
		destination.mCU4Max			= source.mCU4Max;
		destination.mCU5Min			= source.mCU5Min;
		destination.mCU5Max			= source.mCU5Max;
		destination.mCU6Min			= source.mCU6Min;
		destination.mCU6Max			= source.mCU6Max;
	}

	//! スカウト情報を取得
	public ScoutInfo GetScoutInfo(Dictionary<int,ScoutInfo> scoutInfo, int unitID)
	{
		if(scoutInfo.ContainsKey(unitID))
			return scoutInfo[unitID];
		CSBaseParam.mCSError.ErrorMessage("unitIDに対応するscoutInfoが見つからなかった.");
		return null;
	}

	//! スカウトのUnitIDの取得
	//! @param CU CUからレベル計算で使う要素を取得
	//! @param scoutInfo 計算で使うためにスカウトの要素値を取得
	//! @return 一致したUnitID
	public int GetUnitID(List<int> CU, Dictionary<int, ScoutInfo> scoutInfo)
	{
		//! 重み値取得
		int weight = UnityEngine.Random.Range(1, 1000);

		//! 現在値
		int nowValue = 0;

		//! 取得したスカウト要素を
		foreach (ScoutInfo sInfo in scoutInfo.Values)
		{
			//! スカウトの条件の要素を格納
			int[,] sInfoArray = {
										{ sInfo.mLevelMin,	sInfo.mLevelMax },
										{ sInfo.mCU1Min,	sInfo.mCU1Max },
										{ sInfo.mCU2Min,	sInfo.mCU2Max },
										{ sInfo.mCU3Min,	sInfo.mCU3Max },
										{ sInfo.mCU4Min,	sInfo.mCU4Max },
										{ sInfo.mCU5Min,	sInfo.mCU5Max },
										{ sInfo.mCU6Min,	sInfo.mCU6Max }
								    };

			//! スカウトの条件と、プレイヤーの所持ユニットの数を比較する
			if (Comparison(CU, sInfoArray) == true)
			{
				//! 取得した値が現在値以上、現在値+重み値に満たなければそのスカウトに適性あり
				if (weight >= nowValue + 1 && weight <= sInfo.mProbability + nowValue)
					return sInfo.mUID;

				//! そのスカウトには適性はないので、重み値を加算して次のスカウトへ
				nowValue += sInfo.mProbability;
			}
		}
		// Reached when no matching row's band holds the draw, either because no row matched or
		// because the matching weights sum below the draw. For example, weights 300 and 500 cover
		// draws 1 to 800: a draw of 450 misses 1 to 300 and lands in 301 to 800 for the second
		// row, while a draw of 900 gives -1.
		return -1;
	}
	
	//! 一致比較(比較するものの数を求める)
	//! @param value プレイヤーのCUの値
	//! @param range スカウトの条件取得
	//! @return true 成功 false 失敗
	private bool Comparison(List<int> value, int[,] range)
	{
		// Both inputs share one row order: range row 0 is the level and rows 1 to 6 are CU1 to
		// CU6. So value must hold the level at index 0 and the CU counts at indices 1 to 6, seven
		// entries at least.
		int comparisonObjectSize = range.GetLength(0);

		for (int j = 0; j < comparisonObjectSize; ++j)
		{
			// Bounds are inclusive at both ends, and the first value outside its range fails the
			// whole scout.
			int min = range[j,0];
			int max = range[j,1];

			//! プレイヤーのユニットの要素が、スカウトの条件を満たしていなかった場合は次のスカウトの条件へ
			if (!(value[j] >= min && value[j] <= max))
				return false;
		}
		// Reached only when every value lies within its own min and max.
		return true;
	}
}
