/*
 * Loads compose recipes, one per weapon type, from tab-separated text into a dictionary the caller
 * owns, and draws random compose results. The static Process rolls a rare-rank index from the
 * light-coin count. It then rolls among the entries in CSBaseParam.mEquipBaseInfo that match the
 * chosen weapon type and that rank. Each entry is weighted by its mWeights plus a dark-coin bonus.
 * The load coroutine must finish before GetComposeEquipInfo is used, because lookups only read the
 * dictionary that the load fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ComposeEquipInfo {
	// ==========================================================
	//
	// 合成装備用データ
	//
	// ==========================================================

	public ComposeEquipInfo(){
	}

	// 種類
	public WeaponType mWeapon {
		get { return mweapon; }
		set { mweapon = value; }
	}
	
	// 合成に必要な装備ID1
	public int mCE1 {
		get { return mce1; }
		set { mce1 = value; }
	}

	// 合成に必要な装備ID2
	public int mCE2 {
		get { return mce2; }
		set { mce2 = value; }
	}

	// 合成に必要な装備ID3
	public int mCE3 {
		get { return mce3; }
		set { mce3 = value; }
	}

	// 合成に必要な装備ID4
	public int mCE4 {
		get { return mce4; }
		set { mce4 = value; }
	}
	
	
	
	
	/// <summary>
	/// composeEquipInfoを生成する.
	/// </summary>
	/// <param name="composeEquipInfo">ComposeEquipInfo.</param>
	public IEnumerator CreateComposeEquipInfo(Dictionary<WeaponType, ComposeEquipInfo> composeEquipInfo, string filename) {
		
		// composeEquipInfoファイルをキャッシュに保存して読み込み開始.
		List<string> composeEquipInfoText = new List<string>();
		
		// The load runs as a coroutine started on the CSVocadol component of the main camera
		// object, and the yield suspends this method until the request completes.
		MonoBehaviour vocadol = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
		CachingLoad caching = CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
		
		yield return vocadol.StartCoroutine (caching.CachingLoadRequest("DataFile", 1, filename, CachingLoad.CallbackTextLoadRequest));
		
		// The lines come from the static CachingLoad.mTextInfo, so they must be read after the
		// yield. Before it, that shared list still holds whatever it held before this load.
		composeEquipInfoText = CachingLoad.mTextInfo;
		
		// ファイル内容をcomposedataに格納.
		int len = composeEquipInfoText.Count;

		for (int i = 0; i < len; ++i) {
			
			// Each line needs at least five tab-separated columns: a WeaponType name, then four
			// equipment IDs. Enum.Parse and int.Parse throw on bad text, which stops the
			// coroutine.
			string[] stArrayData = composeEquipInfoText[i].Split('\t');
			
			ComposeEquipInfo ceInfo = new ComposeEquipInfo();

			// The weapon type becomes the dictionary key, so a later line with the same type
			// replaces an earlier one.
			ceInfo.mWeapon = (WeaponType)System.Enum.Parse(typeof(WeaponType), stArrayData[0]);
			ceInfo.mCE1 = int.Parse(stArrayData[1]);
			ceInfo.mCE2 = int.Parse(stArrayData[2]);
			ceInfo.mCE3 = int.Parse(stArrayData[3]);
			ceInfo.mCE4 = int.Parse(stArrayData[4]);

			// データ追加.
			composeEquipInfo[ceInfo.mWeapon] = ceInfo;
		}
	}
	
	
	/// <summary>
	/// クラス内のComposeEquipInfoのデータをコピーする.
	/// </summary>
	/// <param name="destination">コピー先のクラス.</param>
	/// <param name="source">コピー元のデータ.</param>
	public void CopyComposeEquipInfo(ComposeEquipInfo destination, ComposeEquipInfo source) {
		
		// On a null argument the error is reported and destination keeps its old values.
		if (destination == null || source == null) {
			
			CSBaseParam.mCSError.ErrorMessage("argument is null.");
			return;
		}
		
		destination.mWeapon = source.mWeapon;

		destination.mCE1 = source.mCE1;
		
		destination.mCE2 = source.mCE2;
		
		destination.mCE3 = source.mCE3;
		
		destination.mCE4 = source.mCE4;

	}
	
	
	
	
	/// <summary>
	/// ComposeEquipInfo配列からComposeEquipInfoを取得する.
	/// </summary>
	/// <param name="composeEquipInfo">ComposeEquipInfo配列.</param>
	/// <param name="weaponType">WeaponType.</param>
	public ComposeEquipInfo GetComposeEquipInfo(Dictionary<WeaponType, ComposeEquipInfo> composeEquipInfo, WeaponType weaponType) {

		if (composeEquipInfo.ContainsKey (weaponType)) {
			return composeEquipInfo [weaponType];
		}
		
		CSBaseParam.mCSError.ErrorMessage("weaponTypeに対応するcomposeEquipInfoが見つからなかった.");
		return null;
	}
	
	
	
	/// <summary>
	/// 装備品合成.
	/// </summary>
	/// <param name="selectWeaponType">Select weapon type.</param>
	/// <param name="lightCoin">Light coin.</param>
	/// <param name="darkCoin">Dark coin.</param>
	public static int Process(WeaponType selectWeaponType, int lightCoin, int darkCoin){
		
		// レアランクの確率抽出.
		int rank = ComposeEquipInfo.Process(lightCoin);
		
		if (rank < 0) {
			return -1;
		}
		
		List<int> equipList = new List<int>();		
		List<int> weightsList = new List<int>();
		int sumWeights = 0;
		
		// 選択された武器タイプとレアランクの装備をリストアップ.
		foreach(KeyValuePair<int, EquipBaseInfo> pair in CSBaseParam.mEquipBaseInfo){
			
			int equipID = pair.Key;
			EquipBaseInfo equipInfo = pair.Value;
			
			// mRareRank must parse as an integer. It is compared with the index drawn by
			// Process(int), whose weights are ordered purple, white, blue, gold.
			if(equipInfo.mWeapon == selectWeaponType && int.Parse(equipInfo.mRareRank) == rank){
				equipList.Add(equipID);
				// 重みの上限は50.
				weightsList.Add(equipInfo.mWeights + ( 50  / (10 - darkCoin )));
				// The bonus uses integer division: darkCoin 0 adds 5, 5 adds 10 and 9 adds 50. For
				// example, mWeights 20 with darkCoin 5 gives a weight of 30.
				sumWeights += equipInfo.mWeights + ( 50  / (10 - darkCoin ));
			}
			
		}
		
		// 合計値からランダム値を抽出、出来たアイテムのインデックスを返す.
		int k = UnityEngine.Random.Range(1, sumWeights);
		int j = 0;
		
		int weightsCount = weightsList.Count;
		
		// Candidate i owns the range j+1 to j+weight. For example, weights 30 and 15 map k 1..30
		// to the first entry and 31..45 to the second. The equipment ID is returned, not the list
		// index.
		for(int i = 0; i < weightsCount; ++i){
			
			if(k >= j + 1 && k <= weightsList[i] + j){
				return equipList[i];
			}
			
			// 重なったらダメなので
			j += weightsList[i];
		}

		return -1;
	}

	
	/// <summary>
	/// ライトコインに依ってレアランクを選択
	/// </summary>
	/// <returns>選択されたレアランク. 選択されなかった場合は-1.</returns>
	/// <param name="lightCoin">Light coin.</param>
	static int Process(int lightCoin){
		
		// 重み設定.
		int white = 50 + 50 * lightCoin; // 確率が毎回上がっていく.
		int blue = 1 + 35  * lightCoin ; // 確率が毎回上がっていく.
		int gold = 300 - Mathf.Clamp(100  * lightCoin , 0, 300); // 確率が毎回下がっていく.
		// Purple takes what is left of the fixed 1000 total. With zero light coins the weights are
		// white 50, blue 1, gold 300 and purple 649.
		int purple = (1000 - ( white + blue + gold )); // 余った確率はパープルに.
		
		List<int> weightsList = new List<int>() {
			purple,
			white,
			blue,
			gold
		};

		int sumWeights = 1000;

		// 合計値からランダム値を抽出、出来たランクのインデックスを返す.
		int k = UnityEngine.Random.Range(1, sumWeights);
		int j = 0;
		
		int weightCount = weightsList.Count - 1;
		
		// With zero coins, k 1..649 returns 0, k 650..699 returns 1 and k 700 returns 2.
		for(int i = 0; i < weightCount; ++i){
			
			if(k >= j + 1 && k <= weightsList[i] + j){
				return i;
			}
			
			// 重なったらダメなので
			j += weightsList[i];
		}
		
		return -1;
	}

	WeaponType mweapon;
	int mce1;
	int mce2;
	int mce3;
	int mce4;

}
