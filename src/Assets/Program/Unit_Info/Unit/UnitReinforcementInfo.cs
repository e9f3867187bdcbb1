/*
 * Loads per-level stat rows from a tab-separated text asset into a dictionary keyed by a combined
 * unit-ID-and-level number. It then maps a user unit's level onto one of those keys by rounding
 * the level up to a fixed checkpoint.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class UnitReinforcementInfo{
	public UnitReinforcementInfo(){}

	public int mUID{get;set;}
	public int mLv{get;set;}
	public int mMHp{get;set;}
	public int mDef{get;set;}
	public int mStr{get;set;}
	public int mDex{get;set;}
	public int mSpd{get;set;}
	public int mLuc{get;set;}

	/// <summary>
	/// In the file, column 3 is Str and column 4 is Def, which is not the property order. The key
	/// is UID*1000 + Lv; for example, UID 12 at Lv 40 gives 12040. Levels of 1000 or more would
	/// collide with the next UID.
	/// </summary>
	public IEnumerator CreateUnitReinforcementInfo(Dictionary<int,UnitReinforcementInfo> unitReinforcementInfo, string filename){
		List<string> unitReinforcementInfoText = new List<string>();
		
		MonoBehaviour mono = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
		CachingLoad load = CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
		yield return mono.StartCoroutine(load.CachingLoadRequest( "DataFile", 1, filename, CachingLoad.CallbackTextLoadRequest ));
		unitReinforcementInfoText = CachingLoad.mTextInfo;
		
		int length = unitReinforcementInfoText.Count;
		for(int index = 0; index < length; index++){
			string[] stArrayData = unitReinforcementInfoText[index].Split('\t');
			
			UnitReinforcementInfo urInfo = new UnitReinforcementInfo();
			urInfo.mUID = int.Parse(stArrayData[0]);
			urInfo.mLv = int.Parse(stArrayData[1]);
			urInfo.mMHp = int.Parse(stArrayData[2]);
			urInfo.mStr = int.Parse(stArrayData[3]);
			urInfo.mDef = int.Parse(stArrayData[4]);
			urInfo.mDex = int.Parse(stArrayData[5]);
			urInfo.mSpd = int.Parse(stArrayData[6]);
			urInfo.mLuc = int.Parse(stArrayData[7]);
			
			unitReinforcementInfo[urInfo.mUID * 1000 + urInfo.mLv] = urInfo;
		}		
	}
	/// <summary>
	/// The unit's level is rounded up to the first checkpoint at or above it. For example, UID 12
	/// at Lv 45 gives 12060. A level above 99 matches no checkpoint and falls back to the initial
	/// 20, giving 12020.
	/// </summary>
	public int GetCorrespondenceID(UnitUserInfo unitUserInfo){
		List<int> checkLv = new List<int>{ 20, 40, 60, 80, 99 };
		int correspond = unitUserInfo.mUID * 1000 + checkLv[0];
		foreach(var lv in checkLv){
			if(unitUserInfo.mLv <= lv){
				correspond = unitUserInfo.mUID * 1000 + lv;
				break;
			}
		}
			
		return correspond;
	}
}
