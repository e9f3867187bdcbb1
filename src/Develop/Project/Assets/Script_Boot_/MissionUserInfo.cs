/*
 * Extends the mission definition with per-player progress, a state and a count, which are loaded
 * from and saved to a save file of three tab-separated columns per line. Each loaded or newly
 * created user record is filled by copying its definition out of a base-info dictionary keyed by
 * the same mission ID, so base data must be loaded first. On a miss, the lookup helpers either
 * return null or, in two of them, add a new record with state unknown and count 0 to the caller's
 * collection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//!	<summary>
//!	ミッション構造体(ユーザー)
//!	</summary>
public class MissionUserInfo : MissionBaseInfo {
	//!	<summary>
	//!	ミッション状態
	//!	</summary>
	public MissionStateType mMissionState {
		get;
		set;
	}
	
	//!	<summary>
	//!	ミッション必要回数
	//!	</summary>
	public int mRequiredCount {
		get;
		set;
	}
	
	//!	<summary>
	//!	ミッションユーザー情報作成
	//!	</summary>
	public int CreateMissionUserInfo(Dictionary<int, MissionUserInfo> missionUserInfo, Dictionary<int, MissionBaseInfo> missionBaseInfo,
			string filename) {
		//	ファイル読み取り処理
		int missionUserInfoReadCnt = 0;
		int missionUserInfoCnt = 0;
		List<string> missionUserInfoText = new List<string>();
		//	テキストファイル情報を元にmissionUserInfoTextに一行ずつ格納
		CSFile.TextLoadRequest(missionUserInfoText, filename);
		
		//	取得文字列内容数
		missionUserInfoCnt = missionUserInfoText.Count;
		// An empty file means there is no saved progress. Only mission 1 is created, with state
		// able and count 0, and 1 is returned as the record count.
		if(missionUserInfoCnt <= 0) {
			//	新規作成
			MissionUserInfo newExMissionUserInfo = new MissionUserInfo();
			MissionBaseInfo newMissionBaseInfo = new MissionBaseInfo();
			
			//	初期ミッション開放(ID_1)
			newExMissionUserInfo.mMissionID = 1;
			
			//	ベース情報コピー
			newMissionBaseInfo.CopyMissionBaseInfo(
				newExMissionUserInfo,
				newMissionBaseInfo.GetMissionBaseInfo(missionBaseInfo, newExMissionUserInfo.mMissionID));
			
			newExMissionUserInfo.mMissionState = MissionStateType.able;
			newExMissionUserInfo.mRequiredCount = 0;
			
			missionUserInfo[newExMissionUserInfo.mMissionID] = newExMissionUserInfo;
			
			return 1;
		}
		
		//	テキスト情報コピー
		for(missionUserInfoReadCnt = 0; missionUserInfoReadCnt < missionUserInfoCnt; missionUserInfoReadCnt++) {
			//	テキスト情報分割
			string[] stArrayData = missionUserInfoText[missionUserInfoReadCnt].Split('\t');
			
			//	ユーザー情報作成
			MissionUserInfo missionInfo = new MissionUserInfo();
			MissionBaseInfo missionBaseInfo1 = new MissionBaseInfo();
			// The columns are ID, MissionStateType name and count, the order SaveMissionUserInfo
			// writes. If the ID has no definition, the copy logs an error and does nothing,
			// leaving only ID, state and count set.
			missionInfo.mMissionID = int.Parse(stArrayData[0]);
			missionBaseInfo1.CopyMissionBaseInfo(missionInfo, missionBaseInfo1.GetMissionBaseInfo(missionBaseInfo, missionInfo.mMissionID));
			missionInfo.mMissionState = (MissionStateType)Enum.Parse(typeof(MissionStateType), stArrayData[1]);
			missionInfo.mRequiredCount = int.Parse(stArrayData[2]);
			
			//	作成
			missionUserInfo[missionInfo.mMissionID] = missionInfo;
		}
		
		// After the loop the counter equals the number of lines: 3 lines return 3 even if two
		// share an ID and leave 2 dictionary entries.
		return missionUserInfoReadCnt;
	}
	
	//!	<summary>
	//!	ミッションユーザー情報保存
	//!	</summary>
	public void SaveMissionUserInfo(Dictionary<int, MissionUserInfo> missionUserInfo, string filename) {
		string text = string.Empty;
		
		//	書き込み予定文字列化
		foreach(MissionUserInfo mui in missionUserInfo.Values) {
			// Each entry becomes ID, tab, state name, tab, count and a newline, in the
			// dictionary's enumeration order. The enum prints as its name, which Enum.Parse in
			// CreateMissionUserInfo reads back.
			text = text + mui.mMissionID + "\t";
			text = text + mui.mMissionState + "\t";
			text = text + mui.mRequiredCount + "\n";
		}
		
		CSFile.FileWrite(System.Text.Encoding.UTF8.GetBytes(text), filename);
	}
	
	//!	<summary>
	//!	ミッションユーザー情報内容コピー
	//!	</summary>
	public void CopyMissionUserInfo(MissionUserInfo destination, MissionUserInfo source) {
		//	null場合はエラー
		if(destination == null || source == null) {
			CSBaseParam.mCSError.ErrorMessage("argument is null.");
			return;
		}
		
		//	コピー
		destination.CopyMissionBaseInfo(destination, source);
		destination.mMissionState = source.mMissionState;
		destination.mRequiredCount = source.mRequiredCount;
	}
	
	//!	<summary>
	//!	ミッションユーザー情報リストからインデックス取得
	//!	</summary>
	public int GetMissionUserInfoIndex(List<MissionUserInfo> missionUserInfo, int missionID) {
		int missionUserInfoCount = missionUserInfo.Count;
		for(int i = 0; i < missionUserInfoCount; i++) {
			if(missionUserInfo[i].mMissionID == missionID) {
				return i;
			}
		}
		
		// The miss is logged but not treated as a failure. A new record is appended to the
		// caller's list, with definition data from CSBaseParam.mMissionBaseInfo, and its index is
		// returned; a list of 3 yields 3.
		CSBaseParam.mCSError.ErrorMessage("missionUserIDに対するmissionUserInfoが見つからなかった.");
		
		//	無い場合は新規でセットして追加(一応作成時の初期化情報代入)
		MissionUserInfo newMissionUserInfo = new MissionUserInfo();
		MissionBaseInfo missionBaseInfo = new MissionBaseInfo();
		newMissionUserInfo.mMissionID = missionID;
		missionBaseInfo.CopyMissionBaseInfo(newMissionUserInfo, missionBaseInfo.GetMissionBaseInfo(CSBaseParam.mMissionBaseInfo, newMissionUserInfo.mMissionID));
		newMissionUserInfo.mMissionState = MissionStateType.unknown;
		newMissionUserInfo.mRequiredCount = 0;
		missionUserInfo.Add(newMissionUserInfo);
		
		return missionUserInfo.Count - 1;
	}
	
	//!	<summary>
	//!	ミッションユーザー情報取得
	//!	</summary>
	public MissionUserInfo GetMissionUserInfo(Dictionary<int, MissionUserInfo> missionUserInfo, int missionID) {
		//	対象IDがあるかどうか
		if(missionUserInfo.ContainsKey(missionID) == true) {
			return missionUserInfo[missionID];
		}
		
		CSBaseParam.mCSError.ErrorMessage("missionIDに対するmissionUserInfoが見つからなかった.");
		
		return null;
	}
	
	//!	<summary>
	//!	新規ミッションユーザー情報開放
	//!	</summary>
	public MissionUserInfo GetNewMissionUserInfo(Dictionary<int, MissionUserInfo> missionUserInfo, int missionID) {
		//	対象ID確認
		if(missionUserInfo.ContainsKey(missionID) == true) {
			return missionUserInfo[missionID];
		}
		
		//	ミッションユーザー情報初期化&作成
		MissionUserInfo newMissionUserInfo = new MissionUserInfo();
		newMissionUserInfo.mMissionID = missionID;
		newMissionUserInfo.mMissionState = MissionStateType.unknown;
		newMissionUserInfo.mRequiredCount = 0;
		// The new record is stored before its definition is copied, so it stays in the dictionary
		// even when no definition exists; the copy then fills it in place.
		missionUserInfo[newMissionUserInfo.mMissionID] = newMissionUserInfo;

		//	ミッション基礎情報取得&初期化情報代入
		MissionBaseInfo missionBaseInfo = new MissionBaseInfo();
		// A missing definition logs an error here, and the record keeps only its ID, state unknown
		// and count 0.
		missionBaseInfo = missionBaseInfo.GetMissionBaseInfo(CSBaseParam.mMissionBaseInfo, missionID);
		if(missionBaseInfo == null) {
			//	存在しない場合は処理終了.
		} else {
			missionBaseInfo.CopyMissionBaseInfo(newMissionUserInfo, missionBaseInfo);
		}
		
		// Returns the same object inserted above.
		return missionUserInfo[newMissionUserInfo.mMissionID];
	}
}
