/*
 * Extends character data with unit master stats, loaded from a tab-separated text asset into a
 * dictionary keyed by unit ID. Each row names a character ID, and that character's fields are
 * copied in through CharaInfo's lookup and copy, so the character dictionary must be filled first.
 * A field-by-field copy and a lookup with placeholder handling let user units build on these
 * records. A static table and helper map album slots to rows and columns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class UnitBaseInfo : CharaInfo{
	public UnitBaseInfo(){}

	public int mUID{get;set;}
	public int mSort{get;set;}
	public string mUnitName{get;set;}
	public string mUnitNameShort{get;set;}
	public AttributeType mAttribute{get;set;}
	public RareRankType mRareRank{get;set;}
	public WeaponType mWeapon{get;set;}
	public int mHpBase{get;set;}
	public int mHpMax{get;set;}
	public int mDefBase{get;set;}
	public int mDefMax{get;set;}
	public int mStrBase{get;set;}
	public int mStrMax{get;set;}
	public int mDexBase{get;set;}
	public int mDexMax{get;set;}
	public int mSpdBase{get;set;}
	public int mSpdMax{get;set;}
	public int mLucBase{get;set;}
	public int mLucMax{get;set;}
	public int mEquip{get;set;}
	public string mCompose{get;set;}
	public int mEvolveLv{get;set;}
	public int mEvolveUID{get;set;}
	public string mEevolveCoin{get;set;}
	public int mMode{get;set;}

	public List<UnitBaseInfo> mUnitBaseInfoList{get;set;}
	//アルバム1ページ分のユニット配置ID(5列x2行)
	public static int[] mGameObjectIDList = new int[]{1303011, 1303012, 1303013, 1303014, 1303015, 1303016, 1303017, 1303018, 1303019, 1303020};

	//配置番号から列と行を求める
	public static void GetPosXYByIndex(out int posX, out int posY, int index){
		// For example, index 7 gives column 2 and row 1; indexes 0–4 fill row 0 and 5–9 fill row
		// 1, which matches the ten IDs above.
		posX = index % 5;
		posY = index / 5;
	}

	/// <summary>
	/// Column 2 holds a character ID. If that ID is missing, the lookup returns null and the copy
	/// logs an error, leaving the character fields at their defaults; a negative ID copies in the
	/// ID-0 placeholder. Enum columns must hold names or numbers that Enum.Parse accepts, or it
	/// throws. Only the Base stat values are read from the file, so the Max fields stay 0 here. A
	/// repeated UID overwrites the earlier row.
	/// </summary>
	public IEnumerator CreateUnit(Dictionary<int,UnitBaseInfo> unitBaseInfo, 
	                              Dictionary<int,CharaInfo> charaInfo, 
	                              string filename){
		List<string> unitBaseInfoText = new List<string>();
		
		MonoBehaviour mono = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
		CachingLoad load = CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
		
		yield return mono.StartCoroutine(load.CachingLoadRequest( "DataFile", 1, filename, CachingLoad.CallbackTextLoadRequest ));
		
		unitBaseInfoText = CachingLoad.mTextInfo;
		
		int length = unitBaseInfoText.Count;
		for(int index = 0; index < length; index++){
			string[] stArrayData = unitBaseInfoText[index].Split('\t');
			UnitBaseInfo ubInfo = new UnitBaseInfo();
			CharaInfo cInfo = new CharaInfo();
			
			ubInfo.mUID = int.Parse(stArrayData[0]);
			ubInfo.mSort = int.Parse(stArrayData[1]);
			cInfo.CopyCharaInfo (ubInfo, cInfo.GetCharaInfo(charaInfo, int.Parse(stArrayData[2])));
			ubInfo.mUnitName = stArrayData[3];
			ubInfo.mAttribute = (AttributeType)System.Enum.Parse(typeof(AttributeType), stArrayData[4]);
			ubInfo.mRareRank = (RareRankType)System.Enum.Parse(typeof(RareRankType), stArrayData[5]);
			ubInfo.mWeapon = (WeaponType)System.Enum.Parse(typeof(WeaponType), stArrayData[6]);
			ubInfo.mHpBase = int.Parse(stArrayData[7]);
			ubInfo.mDefBase = int.Parse(stArrayData[8]);
			ubInfo.mStrBase = int.Parse(stArrayData[9]);
			ubInfo.mDexBase = int.Parse(stArrayData[10]);
			ubInfo.mSpdBase = int.Parse(stArrayData[11]);
			ubInfo.mLucBase = int.Parse(stArrayData[12]);
			ubInfo.mEquip = int.Parse(stArrayData[13]);
			ubInfo.mCompose = stArrayData[14];
			ubInfo.mEvolveLv = int.Parse(stArrayData[15]);
			ubInfo.mEvolveUID = int.Parse(stArrayData[16]);
			ubInfo.mEevolveCoin = stArrayData[17];
			ubInfo.mMode = int.Parse(stArrayData[18]);
			
			unitBaseInfo[ubInfo.mUID] = ubInfo;
		}
	}

	/// <summary>
	/// Inherited character fields go through CopyCharaInfo first, then the unit fields are copied.
	/// mUnitNameShort and mUnitBaseInfoList are not copied.
	/// </summary>
	public void CopyUnitBaseInfo(UnitBaseInfo destination, UnitBaseInfo source){
		if(destination == null || source == null){
			CSBaseParam.mCSError.ErrorMessage("argument is null.");
			return;
		}

		destination.CopyCharaInfo(destination, source);
		destination.mUID = source.mUID;
		destination.mSort = source.mSort;
		destination.mUnitName = source.mUnitName;
		destination.mAttribute = source.mAttribute;
		destination.mRareRank = source.mRareRank;
		destination.mWeapon = source.mWeapon;
		destination.mHpBase = source.mHpBase;
		destination.mHpMax = source.mHpMax;
		destination.mDefBase = source.mDefBase;
		destination.mDefMax = source.mDefMax;
		destination.mStrBase = source.mStrBase;
		destination.mStrMax = source.mStrMax;
		destination.mDexBase = source.mDexBase;
		destination.mDexMax = source.mDexMax;
		destination.mSpdBase = source.mSpdBase;
		destination.mSpdMax = source.mSpdMax;
		destination.mLucBase = source.mLucBase;
		destination.mLucMax = source.mLucMax;
		destination.mEquip = source.mEquip;
		destination.mCompose = source.mCompose;
		destination.mEvolveLv = source.mEvolveLv;
		destination.mEvolveUID = source.mEvolveUID;
		destination.mEevolveCoin = source.mEevolveCoin;
		destination.mMode = source.mMode;
	}
	/// <summary>
	/// Any UID of zero or below returns an unstored placeholder that keeps the given UID, unlike
	/// GetCharaInfo, which resets negatives to 0. A missing key logs an error and returns null.
	/// </summary>
	public UnitBaseInfo GetUnitBaseInfo(Dictionary<int,UnitBaseInfo> unitBaseInfo, int uid){
		
		if(uid <= 0){
			return new UnitBaseInfo{mUID = uid};
		}
		if(unitBaseInfo.ContainsKey(uid)){
			return unitBaseInfo[uid];
		}
		else{
			CSBaseParam.mCSError.ErrorMessage("uidに対応するunitBaseInfoが見つからなかった.");
			return null;
		}
	}
}
