/*
 * Holds one row of the equipment table, which is loaded from tab-separated text into a dictionary
 * keyed by equipment ID. The other methods look up rows by ID. They combine the stats of a unit's
 * four equipment slots in several ways: adding them to the unit, totalling them into a separate
 * holder, or working out the change a pending swap would make. They also pick a random skill from
 * the equipped items and the unit's first weapon type. ComposeEquipInfo.Process reads mRareRank
 * and mWeights from these rows when it draws compose results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class EquipBaseInfo {
	// ==========================================================
	//
	// 装備データ　EquipInfo
	//
	// ==========================================================

	public EquipBaseInfo(){
	}
	
	// 装備ID
	public int mEquipID {
		get { return memequipID; }
		set { memequipID = value; }
	}
	
	// 名前
	public string mName {
		get { return mename; }
		set { mename = value; }
	}
	
	// Lv
	public int mLv {
		get { return melv; }
		set { melv = value; }
	}

	// 属性
	public string mAttribute {
		get { return meattribute; }
		set { meattribute = value; }
	}

	// レアランク
	public string mRareRank {
		// Kept as text, but ComposeEquipInfo.Process parses it with int.Parse, so rows used in
		// composing need a numeric rank.
		get { return merareRank; }
		set { merareRank = value; }
	}

	// 種類
	public WeaponType mWeapon {
		get { return meWeapon; }
		set { meWeapon = value; }
	}
	
	// 最大HP
	public int mMHp {
		get { return memhp; }
		set { memhp = value; }
	}
	
	// 防御力
	public int mDef {
		get { return medef; }
		set { medef = value; }
	}
	
	// 腕力
	public int mStr {
		get { return mestr; }
		set { mestr = value; }
	}

	// 技量
	public int mDex {
		get { return medex; }
		set { medex = value; }
	}
	
	// スピード
	public int mSpd {
		get { return mespd; }
		set { mespd = value; }
	}
	
	// 運の強さ
	public int mLuc {
		get { return meluc; }
		set { meluc = value; }
	}

	// スキルID
	public int mSkillID {
		get { return meskillID; }
		set { meskillID = value; }
	}

	// 装備をクラフトするのに必要な素材
	public string mScrap {
		get { return mescrap; }
		set { mescrap = value; }
	}

	// 発動アクション.
	public string mCommand {
		get { return mecommand; }
		set { mecommand = value; }
	}

	// 重み.
	public int mWeights {
		get { return meweights; }
		set { meweights = value; }
	}

	// コメント.
	public string mComment {
		get { return mecomment; }
		set { mecomment = value; }
	}


	
	
	/// <summary>
	/// equipBaseInfoを生成する.
	/// </summary>
	/// <param name="equipBaseInfo">EquipBaseInfo.</param>
	public IEnumerator CreateEquipBaseInfo(Dictionary<int, EquipBaseInfo> equipBaseInfo, string filename) {
		
		// equipBaseInfoファイルをキャッシュに保存して読み込み開始.
		List<string> equipBaseInfoText = new List<string>();
		
		// Loads the same way as the compose data. The lines are read from the shared static
		// CachingLoad.mTextInfo, which holds this file's content only after the yield.
		MonoBehaviour vocadol = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
		CachingLoad caching = CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
		
		yield return vocadol.StartCoroutine (caching.CachingLoadRequest("DataFile", 1, filename, CachingLoad.CallbackTextLoadRequest));
		
		equipBaseInfoText = CachingLoad.mTextInfo;
		
		// ファイル内容をequipBaseInfoに格納.
		int len = equipBaseInfoText.Count;

		for (int i = 0; i < len; ++i) {
			
			// Each line needs at least 17 tab-separated columns in the order assigned below. A bad
			// number or WeaponType name throws and stops the load. Rows are keyed by equipment ID,
			// so a repeated ID keeps the last line.
			string[] stArrayData = equipBaseInfoText[i].Split('\t');
			
			EquipBaseInfo ebInfo = new EquipBaseInfo();

			ebInfo.mEquipID = int.Parse(stArrayData[0]);
			ebInfo.mName = stArrayData[1];
			ebInfo.mLv = int.Parse(stArrayData[2]);
			ebInfo.mAttribute = stArrayData[3];
			ebInfo.mRareRank = stArrayData[4];
			ebInfo.mWeapon = (WeaponType)System.Enum.Parse(typeof(WeaponType), stArrayData[5]);
			ebInfo.mMHp = int.Parse(stArrayData[6]);
			ebInfo.mDef = int.Parse(stArrayData[7]);
			ebInfo.mStr = int.Parse(stArrayData[8]);
			ebInfo.mDex = int.Parse(stArrayData[9]);
			ebInfo.mSpd = int.Parse(stArrayData[10]);
			ebInfo.mLuc = int.Parse(stArrayData[11]);
			ebInfo.mSkillID = int.Parse(stArrayData[12]);
			ebInfo.mScrap = stArrayData[13];
			ebInfo.mCommand = stArrayData[14];
			ebInfo.mWeights = int.Parse(stArrayData[15]);
			ebInfo.mComment = stArrayData[16];
			
			// データ追加.
			equipBaseInfo[ebInfo.mEquipID] = ebInfo;
		}
	}
	
	
	/// <summary>
	/// クラス内のequipBaseInfoのデータをコピーする.
	/// </summary>
	/// <param name="destination">コピー先のクラス.</param>
	/// <param name="source">コピー元のデータ.</param>
	public void CopyEquipBaseInfo(EquipBaseInfo destination, EquipBaseInfo source) {
		
		// On a null argument nothing is copied. Otherwise all 17 values are copied, with strings
		// shared by reference.
		if (destination == null || source == null) {
			
			CSBaseParam.mCSError.ErrorMessage("argument is null.");
			return;
		}
		
		destination.mEquipID = source.mEquipID;
		
		destination.mName = source.mName;
		
		destination.mLv = source.mLv;

		destination.mAttribute = source.mAttribute;

		destination.mRareRank = source.mRareRank;
		
		destination.mWeapon = source.mWeapon;
		
		destination.mMHp = source.mMHp;

		destination.mDef = source.mDef;

		destination.mStr = source.mStr;
		
		destination.mDex = source.mDex;
		
		destination.mSpd = source.mSpd;
		
		destination.mLuc = source.mLuc;

		destination.mSkillID = source.mSkillID;
		
		destination.mScrap = source.mScrap;
		
		destination.mCommand = source.mCommand;
		
		destination.mWeights = source.mWeights;
		
		destination.mComment = source.mComment;
	}
	
	
	
	
	/// <summary>
	/// equipInfo配列からindexを取得する.
	/// </summary>
	/// <returns>The equip info index.</returns>
	/// <param name="equipInfo">EquipBaseInfo配列.</param>
	/// <param name="equipID">EquipID.</param>
	public int GetEquipInfoIndex(List<EquipBaseInfo> equipInfo, int equipID) {

		// Does a linear scan of a list rather than the dictionary. It returns the first matching
		// position, or -1 after reporting an error.
		int len = equipInfo.Count;
		
		for (int i = 0; i < len; ++i) {
			
			if (equipInfo [i].mEquipID == equipID) {
				
				return i;
			}
		}
		
		CSBaseParam.mCSError.ErrorMessage("equipIDに対するequipInfoが見つからなかった.");
		return -1;
	}
	
	
	/// <summary>
	/// equipBaseInfo配列からEquipBaseInfoを取得する.
	/// </summary>
	/// <param name="equipBaseInfo">EquipBaseInfo配列.</param>
	/// <param name="equipID">EquipID.</param>
	public EquipBaseInfo GetEquipBaseInfo(Dictionary<int, EquipBaseInfo> equipBaseInfo, int equipID) {

		// The slot methods below rely on this null to skip a slot, so any slot ID that is not a
		// key also logs this error.
		if (equipBaseInfo.ContainsKey (equipID)) {
			return equipBaseInfo [equipID];
		}
		
		CSBaseParam.mCSError.ErrorMessage("equipIDに対するequipBaseInfoが見つからなかった.");
		return null;
	}
	
	/// <summary>
	/// 装備品の情報をセットする.
	/// </summary>
	/// <param name="equipBaseInfo">Equip base info.</param>
	/// <param name="unitUserInfo">Unit user info.</param>
	public void SetEquipBaseInfo(Dictionary<int, EquipBaseInfo> equipBaseInfo, UnitUserInfo unitUserInfo) {
		List<int> equipIDList = new List<int>() {
			unitUserInfo.mEquip1,
			unitUserInfo.mEquip2,
			unitUserInfo.mEquip3,
			unitUserInfo.mEquip4
		};
		
		foreach(int e in equipIDList) {
		
			EquipBaseInfo equip = GetEquipBaseInfo(equipBaseInfo, e);
		
			if(equip == null) {
				// 装備を持っていない
				continue;
			}
			// Adds onto the unit's current stats without resetting them, so calling twice adds the
			// bonus twice. For example, Str 10 with equipment Str 3 and 5 becomes 18, then 26.
			unitUserInfo.mMHp += equip.mMHp;
			unitUserInfo.mDef += equip.mDef;
			unitUserInfo.mStr += equip.mStr;
			unitUserInfo.mDex += equip.mDex;
			unitUserInfo.mSpd += equip.mSpd;
			unitUserInfo.mLuc += equip.mLuc;
		}
	}
	
	
	
	/// <summary>
	/// ユーザーが持っている装備の各ステータスの和.
	/// </summary>
	public void GetEquipInfo(Dictionary<int, EquipBaseInfo> equipBaseInfo, UnitUserInfo unitUserInfo, UnitUserInfo equipInfo) {
		
		// 装備を格納.
		List<int> equipIDList = new List<int>() {
			unitUserInfo.mEquip1,
			unitUserInfo.mEquip2,
			unitUserInfo.mEquip3,
			unitUserInfo.mEquip4
		};
		
		// Zeroing first makes equipInfo hold only the equipment totals; its other fields are
		// untouched. For example, Def 4 and Def 6 in two slots give Def 10.
		equipInfo.mMHp = 0;
		equipInfo.mDef = 0;
		equipInfo.mStr = 0;
		equipInfo.mDex = 0;
		equipInfo.mSpd = 0;
		equipInfo.mLuc = 0;
		
		foreach(int e in equipIDList) {
			
			EquipBaseInfo equip = GetEquipBaseInfo(equipBaseInfo, e);
			
			if(equip == null) {
				// 装備を持っていない
				continue;
			}
			equipInfo.mMHp += equip.mMHp;
			equipInfo.mDef += equip.mDef;
			equipInfo.mStr += equip.mStr;
			equipInfo.mDex += equip.mDex;
			equipInfo.mSpd += equip.mSpd;
			equipInfo.mLuc += equip.mLuc;
		}
	}
	
	
	/// <summary>
	/// ユーザーが持っている装備の各ステータスの差分を抽出する.
	/// </summary>
	/// <param name="equipBaseInfo">Equip base info.</param>
	/// <param name="unitUserInfo">Unit user info.</param>
	/// <param name="equipDiffInfo">Equip diff info.</param>
	public void GetEquipDiffInfo(Dictionary<int, EquipBaseInfo> equipBaseInfo, UnitUserInfo unitUserInfo, UnitUserInfo equipDiffInfo) {
		
		// 元の装備を格納.
		List<int> equipIDList = new List<int>() {
			unitUserInfo.mEquip1,
			unitUserInfo.mEquip2,
			unitUserInfo.mEquip3,
			unitUserInfo.mEquip4
		};
		
		equipDiffInfo.mMHp = 0;
		equipDiffInfo.mDef = 0;
		equipDiffInfo.mStr = 0;
		equipDiffInfo.mDex = 0;
		equipDiffInfo.mSpd = 0;
		equipDiffInfo.mLuc = 0;
		
		// With no selection the result stays all zeros.
		if (CSUnitEquipmentDetailModalScreen.mSelectingEquipmentingObjercts.Count == 0) {
			return;
		}

		int diffNum = -1;
		
		foreach(var equipUser in CSUnitEquipmentDetailModalScreen.mSelectingEquipmentingObjercts.Values) {
			// Only the last value in the dictionary survives this loop. The slot index is the
			// absolute value of mEUID + 1000, so mEUID -1002 gives 2, the third slot.
			diffNum = Mathf.Abs(equipUser.mEUID + 1000);
		}
		
		// count is the slot position from 0 to 3. It advances for empty slots as well, so it stays
		// aligned with diffNum.
		int count = 0;
		
		foreach(int e in equipIDList) {
			
			EquipBaseInfo equip = GetEquipBaseInfo(equipBaseInfo, e);
			
			if(equip == null) {
				// 装備を持っていない
				count++;
				continue;
			}
			
			// 差分を計算、の前にターゲット取得.
			if(count == diffNum) { // 新たに装備する場所と同じ場所の場合、下がるステータス値.
				
				// Stats of the item now in the targeted slot are subtracted here and the
				// replacement's stats are added below. For example, Str 5 replaced by Str 8 gives
				// +3.
				equipDiffInfo.mMHp -= equip.mMHp;
				equipDiffInfo.mDef -= equip.mDef;
				equipDiffInfo.mStr -= equip.mStr;
				equipDiffInfo.mDex -= equip.mDex;
				equipDiffInfo.mSpd -= equip.mSpd;
				equipDiffInfo.mLuc -= equip.mLuc;
			}
			
			count++;
		}
		
		// This reads mSelectingEquipmentObjercts, a different dictionary from the one that gave
		// the slot index, and every entry in it is added.
		foreach(var equipUser in CSUnitEquipmentDetailModalScreen.mSelectingEquipmentObjercts.Values) {
			
			int equipID = equipUser.mEquipID;
			
			EquipBaseInfo equip = GetEquipBaseInfo(equipBaseInfo, equipID);
			
			if(equip == null) {
				continue;
			}
			
			equipDiffInfo.mMHp += equip.mMHp;
			equipDiffInfo.mDef += equip.mDef;
			equipDiffInfo.mStr += equip.mStr;
			equipDiffInfo.mDex += equip.mDex;
			equipDiffInfo.mSpd += equip.mSpd;
			equipDiffInfo.mLuc += equip.mLuc;
		}
	}
	
	/// <summary>
	/// ユーザーが持っている装備からランダムにスキルIDを抜き出す.
	/// </summary>
	/// <param name="equipBaseInfo">Equip base info.</param>
	/// <param name="unitUserInfo">Unit user info.</param>
	/// <param name="initSkillInfo">Init skill info.</param>
	public int GetSkillID(Dictionary<int, EquipBaseInfo> equipBaseInfo, UnitUserInfo unitUserInfo, Dictionary<int, SkillInfo> initSkillInfo, bool passiveFlag) {
		
		// skillNum always equals skillIDList.Count.
		List<int> skillIDList = new List<int>(4);
		int skillNum = 0;
		
		EquipBaseInfo equip = GetEquipBaseInfo(equipBaseInfo, unitUserInfo.mEquip1);
		SkillInfo skillInfo = new SkillInfo();

		if(equip != null && equip.mSkillID>0 ){
			// With passiveFlag true, only skills in category p1 qualify; with false, only skills
			// in other categories. Empty slots and skill IDs of 0 or less are skipped.
			if(passiveFlag && skillInfo.GetSkillInfo(initSkillInfo, equip.mSkillID).mCategory == SkillCategoryType.p1
			|| (!passiveFlag && skillInfo.GetSkillInfo(initSkillInfo, equip.mSkillID).mCategory != SkillCategoryType.p1)){
				skillIDList.Add(equip.mSkillID);
				skillNum++;
			}
		}
		
		
		equip = GetEquipBaseInfo(equipBaseInfo, unitUserInfo.mEquip2);
		
		if(equip != null && equip.mSkillID>0 ){
			if(passiveFlag && skillInfo.GetSkillInfo(initSkillInfo, equip.mSkillID).mCategory == SkillCategoryType.p1
			|| (!passiveFlag && skillInfo.GetSkillInfo(initSkillInfo, equip.mSkillID).mCategory != SkillCategoryType.p1)){
				skillIDList.Add(equip.mSkillID);
				skillNum++;
			}
		}
		
		
		equip = GetEquipBaseInfo(equipBaseInfo, unitUserInfo.mEquip3);
		
		if(equip != null  && equip.mSkillID>0){
			if(passiveFlag && skillInfo.GetSkillInfo(initSkillInfo, equip.mSkillID).mCategory == SkillCategoryType.p1
			|| (!passiveFlag && skillInfo.GetSkillInfo(initSkillInfo, equip.mSkillID).mCategory != SkillCategoryType.p1)){
				skillIDList.Add(equip.mSkillID);
				skillNum++;
			}
		}
		
		
		equip = GetEquipBaseInfo(equipBaseInfo, unitUserInfo.mEquip4);
		
		if(equip != null  && equip.mSkillID>0){
			if(passiveFlag && skillInfo.GetSkillInfo(initSkillInfo, equip.mSkillID).mCategory == SkillCategoryType.p1
			|| (!passiveFlag && skillInfo.GetSkillInfo(initSkillInfo, equip.mSkillID).mCategory != SkillCategoryType.p1)){
				skillIDList.Add(equip.mSkillID);
				skillNum++;
			}
		}
		
		if(skillNum > 0) {
			// The integer Random.Range excludes its upper bound, so each collected entry is
			// equally likely. A skill carried by two slots is listed twice, which makes it twice
			// as likely.
			return skillIDList[UnityEngine.Random.Range(0, skillNum)];
		}
		else {
			CSBaseParam.mCSError.ErrorMessage("【警告】何も装備していない（スキルIDを選択できない）.");
			return -1;
		}
	}


	/// <summary>
	/// 装備品の武器タイプで、複数ある場合は最初の武器タイプを返す.
	/// </summary>
	/// <returns>The weapon type.</returns>
	public WeaponType GetWeaponType(Dictionary<int, EquipBaseInfo> equipBaseInfo, UnitUserInfo unitUserInfo) {
		
		List<WeaponType> weaponTypeList = new List<WeaponType>(4);
		
		EquipBaseInfo equip = GetEquipBaseInfo(equipBaseInfo, unitUserInfo.mEquip1);
		
		// WeaponType.all and WeaponType.none do not count as a weapon.
		if(equip != null
			&& equip.mWeapon != WeaponType.all
			&& equip.mWeapon != WeaponType.none) {
			weaponTypeList.Add(equip.mWeapon);
		}
		
		
		equip = GetEquipBaseInfo(equipBaseInfo, unitUserInfo.mEquip2);
		
		if(equip != null
			&& equip.mWeapon != WeaponType.all
			&& equip.mWeapon != WeaponType.none) {
			weaponTypeList.Add(equip.mWeapon);
		}
		
		
		equip = GetEquipBaseInfo(equipBaseInfo, unitUserInfo.mEquip3);
		
		if(equip != null
			&& equip.mWeapon != WeaponType.all
			&& equip.mWeapon != WeaponType.none) {
			weaponTypeList.Add(equip.mWeapon);
		}
		
		
		equip = GetEquipBaseInfo(equipBaseInfo, unitUserInfo.mEquip4);
		
		if(equip != null
			&& equip.mWeapon != WeaponType.all
			&& equip.mWeapon != WeaponType.none) {
			weaponTypeList.Add(equip.mWeapon);
		}
		
		
		// Slots are checked from 1 to 4, so the first real weapon type wins. For example, if slot
		// 1 is all and slot 3 holds a weapon, slot 3's type is returned.
		if(weaponTypeList.Count >= 1) {
			return weaponTypeList[0];
		}
		else {
			CSBaseParam.mCSError.ErrorMessage("【警告】何も装備していない（格闘扱い）.");
			return WeaponType.grapple;
		}
	}

	// 装備番号
	int memequipID;

	// 名前
	string mename;

	// Lv
	int melv;

	// 属性
	string meattribute;

	// レアランク
	string merareRank;

	// 武器種類
	WeaponType meWeapon;

	// 最大HP
	int memhp;

	// 防御力
	int medef;
	
	// 腕力
	int mestr;

	// 技量
	int medex;
	
	// スピード
	int mespd;
	
	// 運の強さ
	int meluc;

	// スキルID
	int meskillID;

	// 装備をクラフトするのに必要な素材
	string mescrap;

	// 発動アクション.
	string mecommand;

	// 重み.
	int meweights;

	// コメント.
	string mecomment;
}
