/*
 * Represents a player-owned unit on top of its unit master data, and manages the collection of
 * these units. It loads the collection from a bundled asset or a local file, saves it back in the
 * same column layout, creates, evolves and deletes units, and looks them up by UUID. A static pool
 * of free UUIDs is built when loading from a local file, taken from when a unit is created and
 * refilled when one is deleted. The unit master dictionary must be loaded before this class loads
 * units or creates new ones.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
public class UnitUserInfo : UnitBaseInfo{
	public UnitUserInfo(){}
	public int mUUID{get;set;}
	public UnitUserStatusType mStatus{get;set;}
	public string mGetDate{get;set;}
	public int mLv{get;set;}
	public int mExp{get;set;}
	public int mEnergy{get;set;}
	public int mHp{get;set;}
	public int mMHp{get;set;}
	public int mDef{get;set;}
	public int mStr{get;set;}
	public int mDex{get;set;}
	public int mSpd{get;set;}
	public int mLuc{get;set;}
	public int mEquip1{get;set;}
	public int mEquip2{get;set;}
	public int mEquip3{get;set;}
	public int mEquip4{get;set;}
	public int mLockFlag{get;set;}
	/// <summary>
	/// Static pool of free UUIDs shared by every instance. It stays null until a non-asset load
	/// builds it, so creating or deleting a unit before that fails.
	/// </summary>
	public static List<int> mEmptyUUIDList{get;set;}

	/// <summary>
	/// With the asset flag, this waits on the caching loader; otherwise it reads the file through
	/// CSFile without yielding, but the method must still be iterated as a coroutine for anything
	/// to run. Column 1 is a UID whose master data is copied in first, and the remaining 17 columns
	/// set the user fields.
	/// </summary>
	public IEnumerator CreateUnitUserInfo(Dictionary<int,UnitUserInfo> unitInfo, 
	                                      Dictionary<int,UnitBaseInfo> unitBaseInfo, 
	                                      string filename,
	                                      int flag){
		List<string> unitInfoText = new List<string>();

		int length;
		if(flag == (int)CreateUnitFlag.asset){
			MonoBehaviour mono = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
			CachingLoad load = CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
	
			yield return mono.StartCoroutine(load.CachingLoadRequest( "DataFile", 1, filename, CachingLoad.CallbackTextLoadRequest ));
			
			unitInfoText = CachingLoad.mTextInfo;
		
			length = unitInfoText.Count;
		}
		else{
			CSFile.TextLoadRequest(unitInfoText, filename);
			length = unitInfoText.Count;
		}
		
		// The pool is rebuilt as 1..MaxUnitDef.num, and each loaded UUID is then removed from it.
		// For example, loaded UUIDs 1 and 3 leave the pool as 2, 4, 5, and so on. Asset loads
		// leave the pool untouched.
		if(flag != (int)CreateUnitFlag.asset){
			mEmptyUUIDList = new List<int>();
			for(int index = 0; index < (int)MaxUnitDef.num; index++){
				mEmptyUUIDList.Add(index + 1);
			}
		}
		
		for(int index = 0; index < length; index++){
			string[] stArrayData = unitInfoText[index].Split('\t');
			UnitUserInfo uuInfo = new UnitUserInfo();
			UnitBaseInfo ubInfo = new UnitBaseInfo();
			
			uuInfo.mUUID = int.Parse(stArrayData[0]);
			ubInfo.CopyUnitBaseInfo(uuInfo, ubInfo.GetUnitBaseInfo(unitBaseInfo, int.Parse(stArrayData[1])));
			uuInfo.mStatus = (UnitUserStatusType)System.Enum.Parse(typeof(UnitUserStatusType), stArrayData[2]);
			uuInfo.mGetDate = stArrayData[3];
			uuInfo.mLv = int.Parse(stArrayData[4]);
			uuInfo.mExp = int.Parse(stArrayData[5]);
			uuInfo.mEnergy = int.Parse(stArrayData[6]);
			uuInfo.mHp = int.Parse(stArrayData[7]);
			uuInfo.mMHp = int.Parse(stArrayData[8]);
			uuInfo.mDef = int.Parse(stArrayData[9]);
			uuInfo.mStr = int.Parse(stArrayData[10]);
			uuInfo.mDex = int.Parse(stArrayData[11]);
			uuInfo.mSpd = int.Parse(stArrayData[12]);
			uuInfo.mLuc = int.Parse(stArrayData[13]);
			uuInfo.mEquip1 = int.Parse(stArrayData[14]);
			uuInfo.mEquip2 = int.Parse(stArrayData[15]);
			uuInfo.mEquip3 = int.Parse(stArrayData[16]);
			uuInfo.mEquip4 = int.Parse(stArrayData[17]);
			uuInfo.mLockFlag = int.Parse(stArrayData[18]);
			
			unitInfo[uuInfo.mUUID] = uuInfo;
			if(flag != (int)CreateUnitFlag.asset){
				mEmptyUUIDList.Remove(uuInfo.mUUID);
			}
		}
	}
	
	/// <summary>
	/// Writes the same 19 columns, in the order CreateUnitUserInfo reads them, with one row per
	/// unit ending in a newline. The status is written by enum name, which Enum.Parse reads back.
	/// Rows follow the dictionary's enumeration order, and an empty dictionary writes empty text.
	/// </summary>
	public void SaveUnitUserInfo(Dictionary<int,UnitUserInfo> unitInfo, string filename){
		string textDatas = string.Empty;
		foreach(var kvp in unitInfo){
			textDatas += kvp.Value.mUUID + "\t";
			textDatas += kvp.Value.mUID + "\t";
			textDatas += kvp.Value.mStatus + "\t";
			textDatas += kvp.Value.mGetDate + "\t";
			textDatas += kvp.Value.mLv + "\t";
			textDatas += kvp.Value.mExp + "\t";
			textDatas += kvp.Value.mEnergy + "\t";
			textDatas += kvp.Value.mHp + "\t";
			textDatas += kvp.Value.mMHp + "\t";
			textDatas += kvp.Value.mDef + "\t";
			textDatas += kvp.Value.mStr + "\t";
			textDatas += kvp.Value.mDex + "\t";
			textDatas += kvp.Value.mSpd + "\t";
			textDatas += kvp.Value.mLuc + "\t";
			textDatas += kvp.Value.mEquip1 + "\t";
			textDatas += kvp.Value.mEquip2 + "\t";
			textDatas += kvp.Value.mEquip3 + "\t";
			textDatas += kvp.Value.mEquip4 + "\t";
			textDatas += kvp.Value.mLockFlag + "\n";
		}

		CSFile.FileWrite(System.Text.Encoding.UTF8.GetBytes(textDatas), filename);
	}
	
	/// <summary>
	/// Insert shifts later entries up rather than replacing the slot, and List.Insert throws if
	/// teamIndex is greater than the list's current count, even when it passes the range check.
	/// </summary>
	public void SetTeamUnitInfo(List<int> teamUUID, UnitUserInfo unitInfo, int teamIndex){
		if(teamIndex < 0 || teamIndex >= (int)TeamIndexDef.num){
			CSBaseParam.mCSError.ErrorMessage("teamIndex is out of index.");
			return;
		}
		teamUUID.Insert(teamIndex, unitInfo.mUUID);
	}
	/// <summary>
	/// Master and character fields are copied through CopyUnitBaseInfo first, then the user fields.
	/// A null argument logs an error and changes nothing.
	/// </summary>
	public void CopyUnitUserInfo(UnitUserInfo destination, UnitUserInfo source){
		if(destination == null || source == null){
			CSBaseParam.mCSError.ErrorMessage("argument is null.");
			return;
		}
		
		destination.CopyUnitBaseInfo(destination, source);
		destination.mUUID = source.mUUID;
		destination.mStatus = source.mStatus;
		destination.mGetDate = source.mGetDate;
		destination.mLv = source.mLv;
		destination.mExp = source.mExp;
		destination.mEnergy = source.mEnergy;
		destination.mHp = source.mHp;
		destination.mMHp = source.mMHp;
		destination.mDef = source.mDef;
		destination.mStr = source.mStr;
		destination.mDex = source.mDex;
		destination.mSpd = source.mSpd;
		destination.mLuc = source.mLuc;
		destination.mEquip1 = source.mEquip1;
		destination.mEquip2 = source.mEquip2;
		destination.mEquip3 = source.mEquip3;
		destination.mEquip4 = source.mEquip4;
		destination.mLockFlag = source.mLockFlag;
	}
	
	/// <summary>
	/// A UUID of zero or below returns an unstored placeholder with that UUID. A missing key logs
	/// an error and returns null.
	/// </summary>
	public UnitUserInfo GetUnitInfo(Dictionary<int, UnitUserInfo> unitInfo, int uuid){
		if(uuid <= 0){
			return new UnitUserInfo{mUUID = uuid};
		}
		if(unitInfo.ContainsKey(uuid)){
			return unitInfo[uuid];
		}
		else{
			CSBaseParam.mCSError.ErrorMessage("uuidに対応するunitInfoが見つからなかった.");
		}
		return null;
	}
	/// <summary>
	/// Linear scan that returns the first matching position, or logs an error and returns -1.
	/// </summary>
	public int GetUnitInfoIndex(List<UnitUserInfo> unitInfo, int uuid){
		int length = unitInfo.Count;
		for(int index = 0; index < length; index++){
			if(unitInfo[index].mUUID == uuid){
				return index;
			}
		}
		CSBaseParam.mCSError.ErrorMessage("uuidに対応するunitInfoが見つからなかった.");
		return -1;
	}
	
	/// <summary>
	/// The new unit gets the master data for newUID, starts at level 1 with zero stats and energy,
	/// and leaves exp, equipment, lock and status at their defaults. Its UUID is the head of the
	/// free pool. If the pool is empty, the UUID is the count of CSBaseParam.mUnitUserInfo plus 1,
	/// which need not be the dictionary passed in. The get date uses the sortable
	/// yyyy-MM-ddTHH:mm:ss format. The unit is stored, and then the album screen is told about its
	/// UUID.
	/// </summary>
	public UnitUserInfo GetNewUnitUser(Dictionary<int,UnitBaseInfo> unitBaseInfo, Dictionary<int, UnitUserInfo> unitUserInfo, int newUID){
		int userMax = int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_UNIT_MAX]);
		userMax = userMax > 100 ? 100 : userMax;

		UnitUserInfo newUnitUser = new UnitUserInfo();
		CopyUnitBaseInfo(newUnitUser, GetUnitBaseInfo(unitBaseInfo, newUID));
		newUnitUser.mLv = 1;
		newUnitUser.mMHp = 0;
		newUnitUser.mHp = 0;
		newUnitUser.mDef = 0;
		newUnitUser.mStr = 0;
		newUnitUser.mDex = 0;
		newUnitUser.mSpd = 0;
		newUnitUser.mLuc = 0;
		newUnitUser.mEnergy = 0;
		if(mEmptyUUIDList.Count <= 0){
			newUnitUser.mUUID = CSBaseParam.mUnitUserInfo.Count + 1;
		}
		else{
			newUnitUser.mUUID = mEmptyUUIDList[0];
			mEmptyUUIDList.Remove(newUnitUser.mUUID);
		}

		newUnitUser.mGetDate = CSTimer.GetCompensationNowTime().ToString("s");
		
		unitUserInfo[newUnitUser.mUUID] = newUnitUser;
		
		CSAlbumScreen albumScreen = (CSAlbumScreen)CSCommonScreen.mCommonScreenDic[TransitionID.album];
		albumScreen.UpdateAlbumData(newUnitUser.mUUID);
		
		return newUnitUser;
	}

	/// <summary>
	/// The new unit is created from the old unit's mEvolveUID and inherits its six stat values,
	/// while its HP stays 0. The old unit is deleted last, so its UUID goes to the end of the pool.
	/// </summary>
	public UnitUserInfo GetEvolutionUnitUser(Dictionary<int,UnitBaseInfo> unitBaseInfo, Dictionary<int, UnitUserInfo> unitUserInfo, UnitUserInfo deleteUnitUserInfo){
		int newUID = deleteUnitUserInfo.mEvolveUID;
		UnitUserInfo newUnitUser = GetNewUnitUser(unitBaseInfo, unitUserInfo, newUID);
		
		newUnitUser.mMHp = deleteUnitUserInfo.mMHp;
		newUnitUser.mDef = deleteUnitUserInfo.mDef;
		newUnitUser.mStr = deleteUnitUserInfo.mStr;
		newUnitUser.mDex = deleteUnitUserInfo.mDex;
		newUnitUser.mSpd = deleteUnitUserInfo.mSpd;
		newUnitUser.mLuc = deleteUnitUserInfo.mLuc;

		DeleteUnitUser(unitUserInfo, deleteUnitUserInfo);

		return newUnitUser;
	}
	
	/// <summary>
	/// A UUID of zero or below returns -1 without any lookup. For an unknown UUID, GetUnitInfo logs
	/// an error and returns null, and the overload below then returns -1.
	/// </summary>
	public int DeleteUnitUser(Dictionary<int, UnitUserInfo> unitUserInfo, int uuid){
		if(uuid <= 0 ){
			return -1;
		}
		UnitUserInfo deleteUnitUserInfo = GetUnitInfo(unitUserInfo, uuid);
		int deleteUnitUUID = DeleteUnitUser(unitUserInfo, deleteUnitUserInfo);

		return deleteUnitUUID;
	}

	/// <summary>
	/// A freed UUID is appended to the end of the pool, so it is reused only after the free UUIDs
	/// already ahead of it. Deleting the same unit twice adds its UUID to the pool twice.
	/// </summary>
	public int DeleteUnitUser(Dictionary<int, UnitUserInfo> unitUserInfo, UnitUserInfo deleteUnitUserInfo){
		int deleteUUID = -1;
		if(deleteUnitUserInfo == null){
			return deleteUUID;
		}
		deleteUUID = deleteUnitUserInfo.mUUID;
		unitUserInfo.Remove(deleteUUID);

		mEmptyUUIDList.Add(deleteUUID);
		return deleteUUID;
	}

	/// <summary>
	/// A unit without the event lock always passes. Otherwise it passes only if at least two
	/// entries in the dictionary share its character ID, and the unit itself counts if it is stored
	/// there. For example, a locked unit whose character appears once in the dictionary returns
	/// false.
	/// </summary>
	public bool CheckEventLockFlag(Dictionary<int, UnitUserInfo> unitUserInfoList, UnitUserInfo unitUserInfo){
		if(unitUserInfo.mEventLockFlag == 0){
			return true;
		}

		int count = 0;
		foreach(var kvp in unitUserInfoList){
			if(kvp.Value.mChID == unitUserInfo.mChID){
				count++;

				if(count >= 2){
					return true;
				}
			}
		}

		return count >= 2 ? true : false;
	}
}
