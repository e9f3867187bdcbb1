/*
 * Loads mission definitions from a tab-separated data file into a dictionary keyed by mission ID,
 * and provides lookup and field-copy helpers over those records. CreateMissionBaseInfo is a
 * coroutine: it waits for CachingLoad to fetch the text, then parses each line into a new record.
 * The helper methods read no state of the instance they are called on, so callers create a
 * throwaway MissionBaseInfo just to call them. A lookup that finds nothing reports through
 * CSBaseParam.mCSError and returns -1 or null instead of throwing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//!	<summary>
//!	ミッション構造体(ベース)
//!	</summary>
public class MissionBaseInfo {
	//!	<summary>
	//!	ミッションID
	//!	</summary>
	public int mMissionID {
		get;
		set;
	}
	
	//!	<summary>
	//!	ミッションタイトル
	//!	</summary>
	public string mTitle {
		get;
		set;
	}
	
	//!	<summary>
	//!	ミッションイベントタイプ
	//!	</summary>
	public MissionEventType mMissionEventType {
		get;
		set;
	}
	
	//!	<summary>
	//!	ミッション必要回数
	//!	</summary>
	public int mRequired {
		get;
		set;
	}
	
	//!	<summary>
	//!	報酬コメント
	//!	</summary>
	public string mRewardComment {
		get;
		set;
	}
	
	//!	<summary>
	//!	報酬アイテムID1
	//!	</summary>
	public int mRewardItemID1 {
		get;
		set;
	}
	
	//!	<summary>
	//!	報酬アイテム数1
	//!	</summary>
	public int mRewardItemID1Count {
		get;
		set;
	}
	
	//!	<summary>
	//!	報酬アイテム確率1
	//!	</summary>
	public int mRewardProbability1 {
		get;
		set;
	}
	
	//!	<summary>
	//!	報酬アイテムID2
	//!	</summary>
	public int mRewardItemID2 {
		get;
		set;
	}
	
	//!	<summary>
	//!	報酬アイテム数2
	//!	</summary>
	public int mRewardItemID2Count {
		get;
		set;
	}
	
	//!	<summary>
	//!	報酬アイテム確率2
	//!	</summary>
	public int mRewardProbability2 {
		get;
		set;
	}
	
	//!	<summary>
	//!	報酬アイテムID3
	//!	</summary>
	public int mRewardItemID3 {
		get;
		set;
	}
	
	//!	<summary>
	//!	報酬アイテム数3
	//!	</summary>
	public int mRewardItemID3Count {
		get;
		set;
	}
	
	//!	<summary>
	//!	報酬アイテム確率3
	//!	</summary>
	public int mRewardProbability3 {
		get;
		set;
	}
	
	//!	<summary>
	//!	報酬アイテムID4
	//!	</summary>
	public int mRewardItemID4 {
		get;
		set;
	}
	
	//!	<summary>
	//!	報酬アイテム数4
	//!	</summary>
	public int mRewardItemID4Count {
		get;
		set;
	}
	
	//!	<summary>
	//!	報酬アイテム確率4
	//!	</summary>
	public int mRewardProbability4 {
		get;
		set;
	}

	//!	<summary>
	//!	リリースID
	//!	</summary>
	public string mReleaseID {
		get;
		set;
	}
	
	//!	<summary>
	//!	ミッション基礎情報リスト
	//!	</summary>
	public List<MissionBaseInfo> mMissionBaseInfoList {
		get;
		set;
	}
	
	//!	<summary>
	//!	ミッション基礎情報作成
	//!	</summary>
	public IEnumerator CreateMissionBaseInfo(Dictionary<int, MissionBaseInfo> missionBaseInfo, string filename) {
		// Must be run with StartCoroutine, since the dictionary is filled only after the load
		// below finishes.
		List<string> missionBaseInfoText = new List<string>();
		
		//	テキスト情報取得
		MonoBehaviour monoBehaviour = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
		CachingLoad cachingLoad = CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
		// The loaded lines come back through the static CachingLoad.mTextInfo rather than a return
		// value, so they must be read only after this yield resumes.
		yield return monoBehaviour.StartCoroutine(cachingLoad.CachingLoadRequest("DataFile", 1, filename,
				CachingLoad.CallbackTextLoadRequest));
		missionBaseInfoText = CachingLoad.mTextInfo;
		
		int missionBaseInfoReadCnt = missionBaseInfoText.Count;
		// Each line needs at least 18 tab-separated fields in fixed order: ID, title, event type,
		// required, reward comment, four groups of item ID, count and probability, then release
		// ID. Fewer fields throw IndexOutOfRangeException, and non-numeric text in an int column
		// makes int.Parse throw; either stops the loop with earlier lines already stored.
		for(int i= 0; i < missionBaseInfoReadCnt; i++) {
			//	テキスト情報分割
			string[] stArrayData = missionBaseInfoText[i].Split('\t');
			
			//	基礎情報作成
			MissionBaseInfo missionInfo = new MissionBaseInfo();
			// Column 0 also becomes the dictionary key, so a later line with the same ID replaces
			// the earlier record; two lines starting with 5 leave only the second.
			missionInfo.mMissionID = int.Parse(stArrayData[0]);
			missionInfo.mTitle = stArrayData[1];
			// The third field must be a MissionEventType member name or its numeric value; this
			// Enum.Parse overload is case-sensitive and throws otherwise.
			missionInfo.mMissionEventType = (MissionEventType)Enum.Parse(typeof(MissionEventType), stArrayData[2]);
			missionInfo.mRequired = int.Parse(stArrayData[3]);
			missionInfo.mRewardComment = stArrayData[4];
			missionInfo.mRewardItemID1 = int.Parse(stArrayData[5]);
			missionInfo.mRewardItemID1Count = int.Parse(stArrayData[6]);
			missionInfo.mRewardProbability1 = int.Parse(stArrayData[7]);
			missionInfo.mRewardItemID2 = int.Parse(stArrayData[8]);
			missionInfo.mRewardItemID2Count = int.Parse(stArrayData[9]);
			missionInfo.mRewardProbability2 = int.Parse(stArrayData[10]);
			missionInfo.mRewardItemID3 = int.Parse(stArrayData[11]);
			missionInfo.mRewardItemID3Count = int.Parse(stArrayData[12]);
			missionInfo.mRewardProbability3 = int.Parse(stArrayData[13]);
			missionInfo.mRewardItemID4 = int.Parse(stArrayData[14]);
			missionInfo.mRewardItemID4Count = int.Parse(stArrayData[15]);
			missionInfo.mRewardProbability4 = int.Parse(stArrayData[16]);
			missionInfo.mReleaseID = stArrayData[17];
			
			//	作成
			missionBaseInfo[missionInfo.mMissionID] = missionInfo;
		}
	}
	
	//!	<summary>
	//!	ミッション基礎情報内容コピー
	//!	</summary>
	public void CopyMissionBaseInfo(MissionBaseInfo destination, MissionBaseInfo source) {
		//	nullの場合はエラー
		if(destination == null || source == null) {
			// With either argument null, destination is left untouched after logging. This is also
			// what happens when a null result from GetMissionBaseInfo is passed straight in as
			// source.
			CSBaseParam.mCSError.ErrorMessage("argument is null.");
			return;
		}
		
		//	内容コピー
		destination.mMissionID = source.mMissionID;
		// Every property except mMissionBaseInfoList is assigned. A MissionUserInfo destination
		// receives only these base fields, and its own state and count keep their values.
		destination.mTitle = source.mTitle;
		destination.mMissionEventType = source.mMissionEventType;
		destination.mRequired = source.mRequired;
		destination.mRewardComment = source.mRewardComment;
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
	
	//!	<summary>
	//!	ミッション基礎情報取得
	//!	</summary>
	public int GetMissionInfoIndex(List<MissionBaseInfo> missionInfo, int missionID) {
		// A linear scan returns the first position whose mMissionID matches, so IDs [4,7,7]
		// searched for 7 give 1. No match logs an error and yields -1, which callers must check
		// before indexing.
		int missionInfoCount = missionInfo.Count;
		for(int i = 0; i < missionInfoCount; i++) {
			if(missionInfo[i].mMissionID == missionID) {
				return i;
			}
		}
		CSBaseParam.mCSError.ErrorMessage("missionIDに対するmissionInfoが見つからなかった.");
		
		return -1;
	}
	
	//!	<summary>
	//!	ミッション基礎情報取得
	//!	</summary>
	public MissionBaseInfo GetMissionBaseInfo(Dictionary<int, MissionBaseInfo> missionBaseInfo, int missionID) {
		// A missing ID logs an error and returns null.
		if(missionBaseInfo.ContainsKey(missionID)) {
			return missionBaseInfo[missionID];
		}
		CSBaseParam.mCSError.ErrorMessage("missionIDに対するmissionBaseInfoが見つからなかった.");
		
		return null;
	}
}
