/*
 * Loads character master data from a tab-separated text asset into a dictionary keyed by character
 * ID, and provides a field copy and a lookup that other info classes use. Loading is a coroutine:
 * it waits on the shared caching loader and then reads the loader's static text buffer. Unit
 * classes derived from this one reuse the copy and lookup to fill their inherited character
 * fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class CharaInfo{
	public CharaInfo(){}

	public int mChID{get;set;}
	public int mChSort{get;set;}
	public string mCharName{get;set;}
	public string mCharNameShort{get;set;}
	public string mCV{get;set;}
	public int mEventLockFlag{get;set;}

	/// <summary>
	/// This must be run through StartCoroutine, because the rows are only available after the yield
	/// completes. Each line must have at least six tab-separated columns, and int.Parse throws on a
	/// non-numeric ID, sort or lock field. A repeated ID overwrites the earlier row. An empty
	/// buffer leaves the dictionary unchanged.
	/// </summary>
	public IEnumerator CreateChara(Dictionary<int,CharaInfo> charaInfo, string filename){
		List<string> charaInfoText = new List<string>();
		
		MonoBehaviour mono = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
		CachingLoad load = CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
		
		yield return mono.StartCoroutine(load.CachingLoadRequest( "DataFile", 1, filename, CachingLoad.CallbackTextLoadRequest ));

		charaInfoText = CachingLoad.mTextInfo;
		
		int length = charaInfoText.Count;
		for(int index = 0; index < length; index++){
			string[] stArrayData = charaInfoText[index].Split('\t');
			CharaInfo cInfo = new CharaInfo();
			
			cInfo.mChID = int.Parse(stArrayData[0]);
			cInfo.mChSort = int.Parse(stArrayData[1]);
			cInfo.mCharName = stArrayData[2];
			cInfo.mCharNameShort = stArrayData[3];
			cInfo.mCV = stArrayData[4];
			cInfo.mEventLockFlag = int.Parse(stArrayData[5]);
			
			charaInfo[cInfo.mChID] = cInfo;
		}
	}

	/// <summary>
	/// On a null argument this logs an error and leaves the destination untouched. The copy
	/// includes every character field except mChSort.
	/// </summary>
	public void CopyCharaInfo(CharaInfo destination, CharaInfo source){
		if(destination == null || source == null){
			CSBaseParam.mCSError.ErrorMessage("argument is null.");
			return;
		}

		destination.mChID = source.mChID;
		destination.mCharName = source.mCharName;
		destination.mCharNameShort = source.mCharNameShort;
		destination.mCV = source.mCV;
		destination.mEventLockFlag = source.mEventLockFlag;


	}
	/// <summary>
	/// A negative ID returns a new placeholder with ID 0 that is not stored in the dictionary,
	/// while ID 0 itself is looked up normally. A missing key logs an error and returns null.
	/// </summary>
	public CharaInfo GetCharaInfo(Dictionary<int,CharaInfo> charaInfo, int chid){
		
		if(chid < 0){
			return new CharaInfo{mChID = 0};
		}
		if(charaInfo.ContainsKey(chid)){
			return charaInfo[chid];
		}
		else{
			CSBaseParam.mCSError.ErrorMessage("chidに対応するcharaInfoが見つからなかった.");
			return null;
		}
	}
}
