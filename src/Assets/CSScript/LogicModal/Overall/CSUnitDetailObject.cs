/*
 * Drives the buttons and stat texts of the unit detail modal and handles taps on its action
 * buttons. Each method first looks up the CSUnitDetailModalScreen registered under
 * TransitionID.unitDetail and works on its mUnitReferenceObject when that is set, otherwise on its
 * mUnitObject. The constructor binds tap handlers to entries of mGameObjectInfoDic, the Update
 * methods read the unit's UnitUserInfo and the CSBaseParam tables to toggle objects or write text,
 * and the tap handlers check preconditions before calling CSTransit. UpdateEquipmentInfo fills
 * mEquipInfo, which the HP, max HP, HP bar and STR/DEF/DEX/SPD/LUC methods read, so it must run
 * before any of them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// UnitDetail画面のオブジェクトクラス
/// </summary>
public class CSUnitDetailObject : CSObject
{
	/// <summary>
	/// CSUnitDetailObjectクラスのコンストラクタ
	/// </summary>
	public CSUnitDetailObject (List<int> unitDetailObjectID) : base (unitDetailObjectID)
	{
		// Binds each action button entry to its handler; the indexer throws KeyNotFoundException
		// if an ID is absent from the list passed to the base constructor, so all seven IDs must
		// be part of unitDetailObjectID.
		mGameObjectInfoDic [10101004].mTapAction = new Action<GameObject>(UnitEquipmentButtonTapActiton);
		mGameObjectInfoDic [10101005].mTapAction = new Action<GameObject>(UnitReinforcementButtonTapActiton);
		mGameObjectInfoDic [10101006].mTapAction = new Action<GameObject>(UnitEvolutionButtonTapActiton);
		mGameObjectInfoDic [10101007].mTapAction = new Action<GameObject>(TreatmentButtonTapActiton);
		mGameObjectInfoDic [10101008].mTapAction = new Action<GameObject>(LockButtonTapActiton);
		// Both lock objects get the same toggle handler, because UpdateLockButton shows only one
		// of them at a time and either one must flip the flag back.
		mGameObjectInfoDic [10101056].mTapAction = new Action<GameObject>(LockButtonTapActiton);
		mGameObjectInfoDic [10101009].mTapAction = new Action<GameObject>(UnitDeleteButtonTapActiton);
	}

	/// <summary>
	/// Equipment bonus totals for the current unit, filled by UpdateEquipmentInfo; it stays null
	/// until that runs, so the stat methods that add its mMHp, mStr, mDef, mDex, mSpd or mLuc throw
	/// NullReferenceException if called first.
	/// </summary>
	public UnitUserInfo mEquipInfo {
		get;
		set;
	}

	//------------------------------------------------------------------------------
	// 概　　要：UnitDetailのボタン(3-4-1.原隊へ配置～3-4-5.削除 )の表示/非表示の処理
	// 作　成　日：2015/05/07
	//------------------------------------------------------------------------------
	public void UpdateButtonView(bool viewFlag)
	{
		// Each button ID sits beside its alternate object (10101005/10101053, 10101006/10101054,
		// 10101007/10101055, 10101008/10101056); passing true activates both objects of every pair
		// until the matching Update...Button call leaves only one of them visible.
		foreach(int objectID in new List<int>(){
			10101004,
			10101005, 10101053,
			10101006, 10101054,
			10101007, 10101055,
			10101008, 10101056,
			10101009
		})
		{
			CSGameObject.SetActive(mGameObjectInfoDic[objectID].mGameObject, viewFlag);
		}
	}

	//------------------------------------------------------------------------------
	// 概　　要：ユニット強化ボタン表示の処理
	// 作　成　日：2015/05/07
	//------------------------------------------------------------------------------
	public void UpdateUnitReinforcementButton()
	{
		// Picks the unit shown in the modal: the reference object wins when set, otherwise the
		// screen's own unit; the cast throws if the dictionary entry for unitDetail is of another
		// screen type.
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		bool ViewFlag = true;
		CSUnit _CSUnit = null;

		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}

		// GetCorrespondenceID maps the unit to a key of CSBaseParam.mUnitReinforcementInfo whose
		// six per-stat caps are compared, in the same order, against the unit's six current
		// reinforcement values.
		UnitReinforcementInfo _UnitReinforcementInfo = new UnitReinforcementInfo();

		//対応するreinforcementIDの最大値を取得
		int _ID = _UnitReinforcementInfo.GetCorrespondenceID(_CSUnit.mUnitUserInfo);

		//対応するreinforcementMaxValueを取得
		List<int> _ReinforcementMaxValueList = new List<int>(){
			CSBaseParam.mUnitReinforcementInfo[_ID].mMHp,
			CSBaseParam.mUnitReinforcementInfo[_ID].mDef,
			CSBaseParam.mUnitReinforcementInfo[_ID].mStr,
			CSBaseParam.mUnitReinforcementInfo[_ID].mDex,
			CSBaseParam.mUnitReinforcementInfo[_ID].mSpd,
			CSBaseParam.mUnitReinforcementInfo[_ID].mLuc
		};

		//Unitの強化値を取得
		List<int> _UnitReinforcementVlaue = new List<int>(){
			_CSUnit.mUnitUserInfo.mMHp,
			_CSUnit.mUnitUserInfo.mDef,
			_CSUnit.mUnitUserInfo.mStr,
			_CSUnit.mUnitUserInfo.mDex,
			_CSUnit.mUnitUserInfo.mSpd,
			_CSUnit.mUnitUserInfo.mLuc
		};

		// ViewFlag stays true only if no cap exceeds its value; for example caps MHp 50 and Def 30
		// against values 50 and 10 stop the loop at Def with ViewFlag false, while values at or
		// above every cap keep it true.
		int i;
		int listCount = 0;
		//強化数値が最大に達していないかチェック
		for(i = 0, listCount = _ReinforcementMaxValueList.Count; i < listCount; i++){
			//最大に達していない場合
			if(_ReinforcementMaxValueList[i] > _UnitReinforcementVlaue[i]){
				//ボタンの非表示フラグ
				ViewFlag = false;
				break;
			}
		}

		//現在の強化数値が最大値ではない場合
		CSGameObject.SetActive(mGameObjectInfoDic[10101005].mGameObject, !ViewFlag);
		// 10101005 (bound to the reinforcement tap) is active when some stat is still below its
		// cap, and 10101053 is active instead once every stat has reached its cap.
		CSGameObject.SetActive(mGameObjectInfoDic[10101053].mGameObject, ViewFlag);
	}

	//------------------------------------------------------------------------------
	// 概　　要：ユニット進化ボタン表示の処理
	// 作　成　日：2015/05/07
	//------------------------------------------------------------------------------
	public void UpdateUnitEvolutionButton()
	{
		// Evolution is offered only when the unit has an mEvolveUID above 0 and its level has
		// reached mEvolveLv; the tap object 10101006 and its alternate 10101054 are set opposite
		// to each other.
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		bool ViewFlag = true;
		CSUnit _CSUnit = null;

		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}

		//ユニットの進化条件の確認
		if(_CSUnit.mUnitUserInfo.mEvolveUID <= 0 ||
		_CSUnit.mUnitUserInfo.mEvolveLv > _CSUnit.mUnitUserInfo.mLv){
			// For example mEvolveLv 20 with mLv 19 hides the evolution button and shows 10101054;
			// mLv 20 with a positive mEvolveUID shows the button.
			ViewFlag = false;
		}
			
		CSGameObject.SetActive(mGameObjectInfoDic[10101006].mGameObject, ViewFlag);
		CSGameObject.SetActive(mGameObjectInfoDic[10101054].mGameObject, !ViewFlag);
	}

	//------------------------------------------------------------------------------
	// 概　　要：治療ボタン表示の処理
	// 作　成　日：2015/05/07
	//------------------------------------------------------------------------------
	public void UpdateTreatmentButton()
	{
		// The treatment button is shown only when mHp or mEnergy is negative; with both at zero or
		// above, 10101055 is shown instead.
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		bool ViewFlag = true;
		CSUnit _CSUnit = null;

		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}

		//ユニットの治療条件の確認
		if(_CSUnit.mUnitUserInfo.mHp >= 0 &&
		_CSUnit.mUnitUserInfo.mEnergy >= 0){
			// For example mHp -30 with mEnergy 0 keeps ViewFlag true and shows the treatment
			// button, while mHp 0 and mEnergy 5 hide it.
			ViewFlag = false;
		}
			
		CSGameObject.SetActive(mGameObjectInfoDic[10101007].mGameObject, ViewFlag);
		CSGameObject.SetActive(mGameObjectInfoDic[10101055].mGameObject, !ViewFlag);
	}

	//------------------------------------------------------------------------------
	// 概　　要：ロックボタン表示の処理
	// 作　成　日：2015/05/07
	//------------------------------------------------------------------------------
	public void UpdateLockButton()
	{
		// Only mLockFlag equal to 1 counts as locked; 0 or any other value is treated as unlocked
		// here.
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		bool ViewFlag = false;
		CSUnit _CSUnit = null;

		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}

		if(_CSUnit.mUnitUserInfo.mLockFlag == 1){
			ViewFlag = true;
		}

		// This indicator belongs to the modal screen's own dictionary rather than this object's,
		// so it is reached through myScreen.
		CSGameObject.SetActive(myScreen.mGameObjectInfoDic[10199011].mGameObject, ViewFlag);
		// Also refreshes the unit's own lock icon so it matches the flag just read.
		_CSUnit.UpdateLockIcon();
		// Exactly one of the two lock objects is active: 10101008 while unlocked, 10101056 while
		// locked, and both run the same toggle on tap.
		CSGameObject.SetActive(mGameObjectInfoDic[10101008].mGameObject, !ViewFlag);
		CSGameObject.SetActive(mGameObjectInfoDic[10101056].mGameObject, ViewFlag);
	}

	//------------------------------------------------------------------------------
	// 概　　要：削除ボタン表示の処理
	// 作　成　日：2015/05/07
	//------------------------------------------------------------------------------
	public void UpdateUnitDeleteButton()
	{
		// The delete button is hidden while mLockFlag is 1 and shown for any other value, so
		// LockButtonTapActiton calls this after toggling.
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		bool ViewFlag = true;
		CSUnit _CSUnit = null;

		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}

		if(_CSUnit.mUnitUserInfo.mLockFlag == 1){
			ViewFlag = false;
		}
			
		CSGameObject.SetActive(mGameObjectInfoDic[10101009].mGameObject, ViewFlag);
	}

	//------------------------------------------------------------------------------
	// 概　　要：装備情報を取得する処理
	// 作　成　日：2015/05/07
	//------------------------------------------------------------------------------
	public void UpdateEquipmentInfo()
	{
		// Rebuilds mEquipInfo from the unit's equipment and CSBaseParam.mEquipBaseInfo; call it
		// whenever the unit or its equipment changes, before the stat and HP methods.
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		CSUnit _CSUnit = null;
		
		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}

		// A new UnitUserInfo is created on each call, so GetEquipInfo fills fresh totals instead
		// of adding to the previous unit's.
		mEquipInfo = new UnitUserInfo();
		EquipBaseInfo _EquipBaseInfo = new EquipBaseInfo();
		_EquipBaseInfo.GetEquipInfo(CSBaseParam.mEquipBaseInfo, _CSUnit.mUnitUserInfo, mEquipInfo);
	}

	//------------------------------------------------------------------------------
	// 概　　要：HPの更新処理
	// 作　成　日：2015/05/07
	//------------------------------------------------------------------------------
	public void UpdateHP()
	{
		// Shows current HP as mHp plus max HP, so mHp holds an offset from max; for example
		// mHpBase 100, mMHp 20, equipment mMHp 10 and mHp -30 display 100.
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		CSUnit _CSUnit = null;
		
		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}

		CSTextGameObject.UpdateText(mGameObjectInfoDic[10101022], (_CSUnit.mUnitUserInfo.mHp + (_CSUnit.mUnitUserInfo.mHpBase + _CSUnit.mUnitUserInfo.mMHp + mEquipInfo.mMHp)).ToString());
	}

	//------------------------------------------------------------------------------
	// 概　　要：最大HPの更新処理
	// 作　成　日：2015/05/07
	//------------------------------------------------------------------------------
	public void UpdateMaxHP()
	{
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		CSUnit _CSUnit = null;
		
		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}

		// Max HP is base plus reinforcement plus equipment; the example values of 100, 20 and 10
		// display 130.
		CSTextGameObject.UpdateText(mGameObjectInfoDic[10101023], (_CSUnit.mUnitUserInfo.mHpBase + _CSUnit.mUnitUserInfo.mMHp + mEquipInfo.mMHp).ToString());
	}

	//------------------------------------------------------------------------------
	// 概　　要：EXPの更新処理
	// 作　成　日：2015/05/14
	//------------------------------------------------------------------------------
	public void UpdateEXP()
	{
		// Shows total experience: the mNextExp entries for every level already passed plus mExp
		// within the current level.
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		CSUnit _CSUnit = null;
		
		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}

		int _Exp = 0;

		// The loop covers indices 0 through mLv-2; with mLv 3 and mNextExp starting 100, 200 it
		// adds 300 to mExp, and at mLv 1 it adds nothing and shows mExp alone.
		for(int i = 0, iMax = (_CSUnit.mUnitUserInfo.mLv - 1); i < iMax; i++){
			_Exp += CSBaseParam.mNextExp[i];
		}
		CSTextGameObject.UpdateText(mGameObjectInfoDic[10101027], (_Exp + _CSUnit.mUnitUserInfo.mExp).ToString());
	}

	//------------------------------------------------------------------------------
	// 概　　要：NEXT EXPの更新処理
	// 作　成　日：2015/05/14
	//------------------------------------------------------------------------------
	public void UpdateNextEXP()
	{
		// Shows the cumulative experience needed to leave the current level, summing mNextExp up
		// to and including the current level's entry.
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		CSUnit _CSUnit = null;
		
		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}

		int _NextExp = 0;

		// With mLv 3 and mNextExp starting 100, 200, 300 this shows 600; mNextExp needs at least
		// mLv entries or the index throws.
		for(int i = 0, iMax = (_CSUnit.mUnitUserInfo.mLv); i < iMax; i++){
			_NextExp += CSBaseParam.mNextExp[i];
		}

		CSTextGameObject.UpdateText(mGameObjectInfoDic[10101031], _NextExp.ToString());
	}

	//------------------------------------------------------------------------------
	// 概　　要：STの更新処理
	// 作　成　日：2015/07/24
	//------------------------------------------------------------------------------
	public void UpdateST()
	{
		// The ST value is mEnergy offset from a fixed base of 100.
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		CSUnit _CSUnit = null;
		
		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}

		const int cInitialValue = 100;
		// For example mEnergy -20 displays 80 and mEnergy 0 displays 100.
		CSTextGameObject.UpdateText(mGameObjectInfoDic[10101058], (_CSUnit.mUnitUserInfo.mEnergy + cInitialValue).ToString());
	}
	
	//------------------------------------------------------------------------------
	// 概　　要：STRの更新処理
	// 作　成　日：2015/05/15
	//------------------------------------------------------------------------------
	public void UpdateSTR()
	{
		// Each of STR, DEF, DEX, SPD and LUC is shown as base value plus reinforcement plus
		// equipment bonus from mEquipInfo.
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		CSUnit _CSUnit = null;
		
		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}

		CSTextGameObject.UpdateText(mGameObjectInfoDic[10101033], (_CSUnit.mUnitUserInfo.mStrBase + _CSUnit.mUnitUserInfo.mStr + mEquipInfo.mStr).ToString());
	}

	//------------------------------------------------------------------------------
	// 概　　要：DEFの更新処理
	// 作　成　日：2015/05/15
	//------------------------------------------------------------------------------
	public void UpdateDEF()
	{
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		CSUnit _CSUnit = null;
		
		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}

		// Same base plus reinforcement plus equipment sum as STR, using the Def fields.
		CSTextGameObject.UpdateText(mGameObjectInfoDic[10101035], (_CSUnit.mUnitUserInfo.mDefBase + _CSUnit.mUnitUserInfo.mDef + mEquipInfo.mDef).ToString());
	}

	//------------------------------------------------------------------------------
	// 概　　要：DEXの更新処理
	// 作　成　日：2015/05/15
	//------------------------------------------------------------------------------
	public void UpdateDEX()
	{
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		CSUnit _CSUnit = null;
		
		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}

		// Same sum using the Dex fields.
		CSTextGameObject.UpdateText(mGameObjectInfoDic[10101037], (_CSUnit.mUnitUserInfo.mDexBase + _CSUnit.mUnitUserInfo.mDex + mEquipInfo.mDex).ToString());
	}

	//------------------------------------------------------------------------------
	// 概　　要：SPDの更新処理
	// 作　成　日：2015/05/15
	//------------------------------------------------------------------------------
	public void UpdateSPD()
	{
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		CSUnit _CSUnit = null;
		
		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}

		// Same sum using the Spd fields.
		CSTextGameObject.UpdateText(mGameObjectInfoDic[10101039], (_CSUnit.mUnitUserInfo.mSpdBase + _CSUnit.mUnitUserInfo.mSpd + mEquipInfo.mSpd).ToString());
	}

	//------------------------------------------------------------------------------
	// 概　　要：LUCの更新処理
	// 作　成　日：2015/05/15
	//------------------------------------------------------------------------------
	public void UpdateLuc()
	{
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		CSUnit _CSUnit = null;
		
		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}

		// Same sum using the Luc fields.
		CSTextGameObject.UpdateText(mGameObjectInfoDic[10101041], (_CSUnit.mUnitUserInfo.mLucBase + _CSUnit.mUnitUserInfo.mLuc + mEquipInfo.mLuc).ToString());
	}

	//------------------------------------------------------------------------------
	// 概　　要：装備名の更新処理
	// 作　成　日：2015/05/15
	//------------------------------------------------------------------------------
	public void UpdateEquipmentName01()
	{
		// Writes the name of the item in equipment slot 1, or "-----" when no base entry matches
		// mEquip1.
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		CSUnit _CSUnit = null;
		
		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}

		string _Name;
		EquipBaseInfo _EquipBaseInfo = new EquipBaseInfo();
		// A null result from GetEquipBaseInfo means the slot matched nothing in
		// CSBaseParam.mEquipBaseInfo and leads to the placeholder.
		EquipBaseInfo _GetEquipBase = _EquipBaseInfo.GetEquipBaseInfo(CSBaseParam.mEquipBaseInfo, _CSUnit.mUnitUserInfo.mEquip1);
		if(_GetEquipBase != null)
		{
			_Name = _GetEquipBase.mName;
		}
		else{
			_Name = "-----";
		}
		// Names longer than 10 characters are cut to their first 9 plus "...", so a 12-character
		// name shows as 9 characters and "..."; a 10-character name is kept whole, and a null
		// mName passes through as null.
		if(_Name != null && _Name.Length > 10){
			_Name = _Name.Substring(0,9) + "...";
		}

		CSTextGameObject.UpdateText(mGameObjectInfoDic[10101043], _Name);
	}

	//------------------------------------------------------------------------------
	// 概　　要：装備名の更新処理
	// 作　成　日：2015/05/15
	//------------------------------------------------------------------------------
	public void UpdateEquipmentName02()
	{
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		CSUnit _CSUnit = null;
		
		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}

		string _Name;
		EquipBaseInfo _EquipBaseInfo = new EquipBaseInfo();
		// Same lookup and 9-character cut as slot 1, for mEquip2.
		EquipBaseInfo _GetEquipBase = _EquipBaseInfo.GetEquipBaseInfo(CSBaseParam.mEquipBaseInfo, _CSUnit.mUnitUserInfo.mEquip2);
		if(_GetEquipBase != null)
		{
			_Name = _GetEquipBase.mName;
		}
		else{
			_Name = "-----";
		}
		if(_Name != null && _Name.Length > 10){
			_Name = _Name.Substring(0,9) + "...";
		}

		CSTextGameObject.UpdateText(mGameObjectInfoDic[10101044], _Name);
	}

	//------------------------------------------------------------------------------
	// 概　　要：装備名の更新処理
	// 作　成　日：2015/05/15
	//------------------------------------------------------------------------------
	public void UpdateEquipmentName03()
	{
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		CSUnit _CSUnit = null;
		
		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}

		string _Name;
		EquipBaseInfo _EquipBaseInfo = new EquipBaseInfo();
		// Same lookup and 9-character cut, for mEquip3.
		EquipBaseInfo _GetEquipBase = _EquipBaseInfo.GetEquipBaseInfo(CSBaseParam.mEquipBaseInfo, _CSUnit.mUnitUserInfo.mEquip3);
		if(_GetEquipBase != null)
		{
			_Name = _GetEquipBase.mName;
		}
		else{
			_Name = "-----";
		}
		if(_Name != null && _Name.Length > 10){
			_Name = _Name.Substring(0,9) + "...";
		}

		CSTextGameObject.UpdateText(mGameObjectInfoDic[10101045], _Name);
	}

	//------------------------------------------------------------------------------
	// 概　　要：装備名の更新処理
	// 作　成　日：2015/05/15
	//------------------------------------------------------------------------------
	public void UpdateEquipmentName04()
	{
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		CSUnit _CSUnit = null;
		
		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}

		string _Name;
		EquipBaseInfo _EquipBaseInfo = new EquipBaseInfo();
		// Same lookup as slot 1, for mEquip4.
		EquipBaseInfo _GetEquipBase = _EquipBaseInfo.GetEquipBaseInfo(CSBaseParam.mEquipBaseInfo, _CSUnit.mUnitUserInfo.mEquip4);
		if(_GetEquipBase != null)
		{
			_Name = _GetEquipBase.mName;
		}
		else{
			_Name = "-----";
		}
		if(_Name != null && _Name.Length > 10){
			// In this slot a name over 10 characters keeps its first 10 characters before "...",
			// so a 12-character name shows 10 characters and "...".
			_Name = _Name.Substring(0,10) + "...";
		}

		CSTextGameObject.UpdateText(mGameObjectInfoDic[10101046], _Name);
	}

	//------------------------------------------------------------------------------
	// 概　　要：スキル名の更新処理
	// 作　成　日：2015/08/10
	//------------------------------------------------------------------------------
	public void UpdateSkillName01()
	{
		// Shows the skill carried by the item in slot 1, looked up through its mSkillID in
		// CSBaseParam.mSkillInfo.
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		CSUnit _CSUnit = null;
		
		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}

		SkillInfo _SkillBaseInfo = new SkillInfo();
		string _Name;
		EquipBaseInfo _EquipBaseInfo = new EquipBaseInfo();
		EquipBaseInfo _GetEquipBase = _EquipBaseInfo.GetEquipBaseInfo(CSBaseParam.mEquipBaseInfo, _CSUnit.mUnitUserInfo.mEquip1);

		// The placeholder is used when either the equipment or its skill is missing; GetSkillInfo
		// runs once for the check and again to read mName, and names over 10 characters are cut to
		// 9 plus "...".
		if(_GetEquipBase != null &&
		_SkillBaseInfo.GetSkillInfo(CSBaseParam.mSkillInfo, _GetEquipBase.mSkillID) != null)
		{
			_Name = _SkillBaseInfo.GetSkillInfo(CSBaseParam.mSkillInfo, _GetEquipBase.mSkillID).mName;
		}
		else{
			_Name = "-----";
		}
		if(_Name != null && _Name.Length > 10){
			_Name = _Name.Substring(0,9) + "...";
		}
		CSTextGameObject.UpdateText(mGameObjectInfoDic[10101048], _Name);
	}

	//------------------------------------------------------------------------------
	// 概　　要：スキル名の更新処理
	// 作　成　日：2015/08/10
	//------------------------------------------------------------------------------
	public void UpdateSkillName02()
	{
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		CSUnit _CSUnit = null;
		
		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}

		SkillInfo _SkillBaseInfo = new SkillInfo();
		string _Name;
		EquipBaseInfo _EquipBaseInfo = new EquipBaseInfo();
		// Same two-step lookup as UpdateSkillName01, for slot 2.
		EquipBaseInfo _GetEquipBase = _EquipBaseInfo.GetEquipBaseInfo(CSBaseParam.mEquipBaseInfo, _CSUnit.mUnitUserInfo.mEquip2);

		if(_GetEquipBase != null &&
		_SkillBaseInfo.GetSkillInfo(CSBaseParam.mSkillInfo, _GetEquipBase.mSkillID) != null)
		{
			_Name = _SkillBaseInfo.GetSkillInfo(CSBaseParam.mSkillInfo, _GetEquipBase.mSkillID).mName;
		}
		else{
			_Name = "-----";
		}
		if(_Name != null && _Name.Length > 10){
			_Name = _Name.Substring(0,9) + "...";
		}
		CSTextGameObject.UpdateText(mGameObjectInfoDic[10101049], _Name);
	}


	//------------------------------------------------------------------------------
	// 概　　要：スキル名の更新処理
	// 作　成　日：2015/08/10
	//------------------------------------------------------------------------------
	public void UpdateSkillName03()
	{
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		CSUnit _CSUnit = null;
		
		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}

		SkillInfo _SkillBaseInfo = new SkillInfo();
		string _Name;
		EquipBaseInfo _EquipBaseInfo = new EquipBaseInfo();
		// Same two-step lookup, for slot 3.
		EquipBaseInfo _GetEquipBase = _EquipBaseInfo.GetEquipBaseInfo(CSBaseParam.mEquipBaseInfo, _CSUnit.mUnitUserInfo.mEquip3);

		if(_GetEquipBase != null &&
		_SkillBaseInfo.GetSkillInfo(CSBaseParam.mSkillInfo, _GetEquipBase.mSkillID) != null)
		{
			_Name = _SkillBaseInfo.GetSkillInfo(CSBaseParam.mSkillInfo, _GetEquipBase.mSkillID).mName;
		}
		else{
			_Name = "-----";
		}
		if(_Name != null && _Name.Length > 10){
			_Name = _Name.Substring(0,9) + "...";
		}
		CSTextGameObject.UpdateText(mGameObjectInfoDic[10101050], _Name);
	}
	//------------------------------------------------------------------------------
	// 概　　要：スキル名の更新処理
	// 作　成　日：2015/08/10
	//------------------------------------------------------------------------------
	public void UpdateSkillName04()
	{
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		CSUnit _CSUnit = null;
		
		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}

		SkillInfo _SkillBaseInfo = new SkillInfo();
		string _Name;
		EquipBaseInfo _EquipBaseInfo = new EquipBaseInfo();
		// Same two-step lookup, for slot 4, keeping the 9-character cut.
		EquipBaseInfo _GetEquipBase = _EquipBaseInfo.GetEquipBaseInfo(CSBaseParam.mEquipBaseInfo, _CSUnit.mUnitUserInfo.mEquip4);

		if(_GetEquipBase != null &&
		_SkillBaseInfo.GetSkillInfo(CSBaseParam.mSkillInfo, _GetEquipBase.mSkillID) != null)
		{
			_Name = _SkillBaseInfo.GetSkillInfo(CSBaseParam.mSkillInfo, _GetEquipBase.mSkillID).mName;
		}
		else{
			_Name = "-----";
		}
		if(_Name != null && _Name.Length > 10){
			_Name = _Name.Substring(0,9) + "...";
		}
		CSTextGameObject.UpdateText(mGameObjectInfoDic[10101051], _Name);
	}

	//------------------------------------------------------------------------------
	// 概　　要：HPバーの拡縮の更新処理
	// 作　成　日：2015/05/07
	//------------------------------------------------------------------------------
	public void UpdateHPBarAnimation()
	{
		// Sizes the HP bar against the background object 10101025: the bar's target width is the
		// HP ratio times the background's x scale, and its centre is moved left by half the
		// missing width so its left edge stays at the background's left edge.
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		CSUnit _CSUnit = null;
		
		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}
		
		//デフォルトの画像情報を取得
		Vector3 spriteScale = mGameObjectInfoDic[10101025].mGameObject.transform.localScale;
		//デフォルトのオブジェクトの座標情報を取得
		Vector3 baseObjectPosition = mGameObjectInfoDic[10101025].mGameObject.transform.localPosition;
		//CSUnitのステータスを取得
		int _Hp = _CSUnit.mUnitUserInfo.mHp + (_CSUnit.mUnitUserInfo.mHpBase + _CSUnit.mUnitUserInfo.mMHp + mEquipInfo.mMHp);
		// Both values repeat UpdateHP and UpdateMaxHP; for example HP 100 of 130 with a background
		// x scale of 2 gives a width of about 1.538 and a centre about 0.231 left of the
		// background's centre.
		int _MaxHp = _CSUnit.mUnitUserInfo.mHpBase + _CSUnit.mUnitUserInfo.mMHp + mEquipInfo.mMHp;
		//対象のオブジェクトの拡縮情報			
		float _HpBarScale = (_Hp / (float)_MaxHp) * (spriteScale.x);
		//対象のオブジェクトのポジション
		float _HpBarPosition = baseObjectPosition.x - ((spriteScale.x -_HpBarScale) / 2);
		
		// The bar is first collapsed to zero width at the background's left edge, giving the start
		// point for the movement toward the target values below.
		UpdateLocalScale(mGameObjectInfoDic[10101024], new Vector3(0, mGameObjectInfoDic[10101024].mGameObject.transform.localScale.y, mGameObjectInfoDic[10101024].mGameObject.transform.localScale.z));
		// After this the target position and width are handed to a new ExpandedAnimationInfo on
		// the bar's entry, replacing any earlier one.
		UpdateLocalPosition(mGameObjectInfoDic[10101024], new Vector3((baseObjectPosition.x - spriteScale.x /2), mGameObjectInfoDic[10101024].mGameObject.transform.localPosition.y, mGameObjectInfoDic[10101024].mGameObject.transform.localPosition.z));

		//対象のオブジェクトの拡縮情報、座標情報の更新
		mGameObjectInfoDic[10101024].mExpandedAnimationInfo = new ExpandedAnimationInfo(mGameObjectInfoDic[10101024], true, MoveFlag.stop, 0,  
		                                                                                                       new Vector3[] {new Vector3(_HpBarPosition, mGameObjectInfoDic[10101024].mGameObject.transform.localPosition.y, mGameObjectInfoDic[10101024].mGameObject.transform.localPosition.z)}, 
		                                                                                                       new MoveDirectionFlag[] {MoveDirectionFlag.continuation}, 
		                                                                                                       2f, null,
		                                                                                                       new Color(0.0f, 0.0f, 0.0f, 0.0f), new Color(1.0f, 1.0f, 1.0f, 1.0f),
		                                                                                                       null,
		                                                                                                       ResizeFlag.stop, 0, new Vector3[] {new Vector3(_HpBarScale, mGameObjectInfoDic[10101024].mGameObject.transform.localScale.y, mGameObjectInfoDic[10101024].mGameObject.transform.localScale.z)}, 
		                                                                                                       2f, null, -1, null);
	}

	//------------------------------------------------------------------------------
	// 概　　要：EXPバーの拡縮の更新処理
	// 作　成　日：2015/05/14
	//------------------------------------------------------------------------------
	public void UpdateExpBarAnimation()
	{
		// Sizes the EXP bar against background 10101029, using only the current level's
		// requirement, and places it the same way as the HP bar.
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		CSUnit _CSUnit = null;
		
		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}

		int _ExpTotal = 0;

		// The loop runs exactly once, at index mLv-1, so _ExpTotal is just mNextExp for the
		// current level; with that entry 300 and mExp 150 the bar takes half the background's
		// width.
		for(int i = (_CSUnit.mUnitUserInfo.mLv - 1), iMax = (_CSUnit.mUnitUserInfo.mLv); i < iMax; i++){
			_ExpTotal += CSBaseParam.mNextExp[i];
		}

		//デフォルトの画像情報を取得
		Vector3 spriteScale = mGameObjectInfoDic[10101029].mGameObject.transform.localScale;
		//デフォルトのオブジェクトの座標情報を取得
		Vector3 baseObjectPosition = mGameObjectInfoDic[10101029].mGameObject.transform.localPosition;
		//CSUnitのステータスを取得
		int _Exp = _CSUnit.mUnitUserInfo.mExp;
		//対象のオブジェクトの拡縮情報	
		float _ExpBarScale = (_Exp / (float)_ExpTotal) * (spriteScale.x);
		//対象のオブジェクトのポジション
		float _ExpBarPosition = baseObjectPosition.x - ((spriteScale.x -_ExpBarScale) / 2);
		
		// Collapses the EXP bar to zero width at the background's left edge before the target
		// animation info is assigned.
		UpdateLocalScale(mGameObjectInfoDic[10101028], new Vector3(0, mGameObjectInfoDic[10101028].mGameObject.transform.localScale.y, mGameObjectInfoDic[10101028].mGameObject.transform.localScale.z));
		UpdateLocalPosition(mGameObjectInfoDic[10101028], new Vector3((baseObjectPosition.x - spriteScale.x / 2), mGameObjectInfoDic[10101028].mGameObject.transform.localPosition.y, mGameObjectInfoDic[10101028].mGameObject.transform.localPosition.z));

		//対象のオブジェクトの拡縮情報、座標情報の更新
		mGameObjectInfoDic[10101028].mExpandedAnimationInfo = new ExpandedAnimationInfo(mGameObjectInfoDic[10101028], true, MoveFlag.stop, 0,  
		                                                                                                       new Vector3[] {new Vector3(_ExpBarPosition, mGameObjectInfoDic[10101028].mGameObject.transform.localPosition.y, mGameObjectInfoDic[10101028].mGameObject.transform.localPosition.z)}, 
		                                                                                                       new MoveDirectionFlag[] {MoveDirectionFlag.continuation}, 
		                                                                                                       2f, null,
		                                                                                                       new Color(0.0f, 0.0f, 0.0f, 0.0f), new Color(1.0f, 1.0f, 1.0f, 1.0f),
		                                                                                                       null,
		                                                                                                       ResizeFlag.stop, 0, new Vector3[] {new Vector3(_ExpBarScale, mGameObjectInfoDic[10101028].mGameObject.transform.localScale.y, mGameObjectInfoDic[10101028].mGameObject.transform.localScale.z)}, 
		                                                                                                       2f, null, -1, null);
	}

	//------------------------------------------------------------------------------
	// 概　　要：ユニット装備ボタンが押された場合の処理
	// 作　成　日：2015/05/01
	//------------------------------------------------------------------------------
	private void UnitEquipmentButtonTapActiton (GameObject gameObject)
	{
		//UnitEquipmentDetail画面に遷移する処理 
		CSTransit.ViewUnitDetailModalScreen(TransitionID.unitEquipmentDetail);
	}
	
	//------------------------------------------------------------------------------
	// 概　　要：ユニット強化ボタンが押された場合の処理
	// 作　成　日：2015/05/01
	//------------------------------------------------------------------------------
	private void UnitReinforcementButtonTapActiton (GameObject gameObject)
	{
		//UnitReinforcementDetail画面に遷移する処理 
		CSTransit.ViewUnitDetailModalScreen(TransitionID.unitReinforcementDetail);
	}
	
	//------------------------------------------------------------------------------
	// 概　　要：ユニット進化ボタンが押された場合の処理
	// 作　成　日：2015/05/01
	//------------------------------------------------------------------------------
	private void UnitEvolutionButtonTapActiton (GameObject gameObject)
	{	
		// Refuses evolution for units placed in a team or under treatment, showing a message box
		// and staying on this screen; otherwise opens the evolution detail.
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		CSUnit _CSUnit = null;
		
		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}
		
		// Up to 4 teams of 4 members are scanned; the Count checks skip team indices beyond each
		// list, but every mUUIDList read needs at least 4 entries.
		const int cMaxTeam = 4;
		const int cMaxMember = 4;
		//選択部隊内に自分のUnitが入っていないかをチェックする
		for(int i = 0; i < cMaxTeam; i++)
		{
			// A match in either the expedition team list or the investigate team list stops the
			// scan on the first hit.
			for(int j = 0; j < cMaxMember; j++)
			{
				//自分のCSUnitのUUIDが遠征もしくは初期パーティに登場していないかをチェックする
				if((i < CSBaseParam.mExpeditionTeamInfo.Count && CSBaseParam.mExpeditionTeamInfo[i].mUUIDList[j] == _CSUnit.mUnitUserInfo.mUUID) ||
				   (i < CSBaseParam.mInvestigateTeamInfo.Count && CSBaseParam.mInvestigateTeamInfo[i].mUUIDList[j] == _CSUnit.mUnitUserInfo.mUUID)){					
					//遠征中、初期パーティのユニットでは、進化できない旨のメッセージを表示。状態遷移はしない
					((CSGeneralMessageBox)(CSMessageBox.mMessageBoxDic[TransitionID.messageBox])).View(CSBaseParam.mMessageBoxInfo, 4);
					// Returning here skips the treatment check and the transition.
					return;
				}
			}
		}
		
		//治療中のユニットは進化を行えないように制御
		//CSUnitのステータスを取得
		if(_CSUnit.mUnitUserInfo.mStatus == UnitUserStatusType.treatment){
			//治療中の場合、治療中である旨のメッセージを表示。状態遷移はしない
			((CSGeneralMessageBox)(CSMessageBox.mMessageBoxDic[TransitionID.messageBox])).View(CSBaseParam.mMessageBoxInfo, 5);
			// Returning here leaves the modal as it is; only units passing both checks reach the
			// transition.
			return;
		}

		//UnitEvolutionDetail画面に遷移する処理 
		CSTransit.ViewUnitDetailModalScreen(TransitionID.unitEvolutionDetail);
	}
	
	//------------------------------------------------------------------------------
	// 概　　要：治療ボタンが押された場合の処理
	// 作　成　日：2015/05/01
	//------------------------------------------------------------------------------
	private void TreatmentButtonTapActiton (GameObject gameObject)
	{
		//TreatmentDetail画面に遷移する処理 
		CSTransit.ViewUnitDetailModalScreen(TransitionID.unitTreatmentDetail);
	}

	//------------------------------------------------------------------------------
	// 概　　要：ロックボタンが押された場合の処理
	// 作　成　日：2015/09/03
	//------------------------------------------------------------------------------
	private void LockButtonTapActiton (GameObject gameObject)
	{
		// Flips mLockFlag between 1 and 0, saves the unit user data and refreshes the lock and
		// delete buttons; a flag with any other value is left unchanged but is still saved.
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		CSUnit _CSUnit = null;
		
		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}

		//ユニットのロックフラグを切り替え
		if(_CSUnit.mUnitUserInfo.mLockFlag == 1){
			_CSUnit.mUnitUserInfo.mLockFlag = 0;
		}
		else if(_CSUnit.mUnitUserInfo.mLockFlag == 0){
			_CSUnit.mUnitUserInfo.mLockFlag = 1;
		}

		// The whole CSBaseParam.mUnitUserInfo collection is written to the given data file;
		// afterwards UpdateLockButton swaps the two lock objects and UpdateUnitDeleteButton hides
		// or shows delete for the new state.
		new UnitUserInfo().SaveUnitUserInfo(CSBaseParam.mUnitUserInfo, "DataFile/User/UnitUserInfo_txt.bytes");

		//ロックフラグ切り替えに従ってボタン表示を編集
		UpdateLockButton();
		UpdateUnitDeleteButton();
	}
	
	//------------------------------------------------------------------------------
	// 概　　要：削除ボタンが押された場合の処理
	// 作　成　日：2015/05/28
	//------------------------------------------------------------------------------
	private void UnitDeleteButtonTapActiton (GameObject gameObject)
	{
		// Runs three refusal checks in order, event lock, team membership, then treatment, and
		// opens the delete detail only if all pass.
		CSUnitDetailModalScreen myScreen = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
		CSUnit _CSUnit = null;
		
		//CSUnit情報を取得
		if(myScreen.mUnitReferenceObject == null){
			_CSUnit = myScreen.mUnitObject;
		}
		else{
			_CSUnit = myScreen.mUnitReferenceObject;
		}

		UnitUserInfo _UnitUserInfo = new UnitUserInfo();
		// CheckEventLockFlag compares the unit against the whole unit list; a false result leads
		// to message entry 22 and no transition.
		bool isEventLock = false;
		//選択しているユニットのUUIDが、取得しているイベントのEventLockUUIDと一致するかチェックする
		isEventLock = _UnitUserInfo.CheckEventLockFlag(CSBaseParam.mUnitUserInfo, _CSUnit.mUnitUserInfo);
		//一致するユニットがいた場合、削除できない旨のメッセージを表示。状態遷移はしない
		if(!isEventLock)
		{
			//削除できない旨のメッセージを表示
			((CSGeneralMessageBox)(CSMessageBox.mMessageBoxDic[TransitionID.messageBox])).View(CSBaseParam.mMessageBoxInfo, 22);
			// Returning here means the team and treatment checks are never reached for this unit.
			return;
		}

		// Same 4-by-4 team scan as the evolution tap, with the same need for 4 entries in each
		// mUUIDList.
		const int cMaxTeam = 4;
		const int cMaxMember = 4;
		//選択部隊内に自分のUnitが入っていないかをチェックする
		for(int i = 0; i < cMaxTeam; i++)
		{
			for(int j = 0; j < cMaxMember; j++)
			{
				//自分のCSUnitのUUIDが遠征もしくは初期パーティに登場していないかをチェックする
				if((i < CSBaseParam.mExpeditionTeamInfo.Count && CSBaseParam.mExpeditionTeamInfo[i].mUUIDList[j] == _CSUnit.mUnitUserInfo.mUUID) ||
				   (i < CSBaseParam.mInvestigateTeamInfo.Count && CSBaseParam.mInvestigateTeamInfo[i].mUUIDList[j] == _CSUnit.mUnitUserInfo.mUUID)){					
					//遠征中、初期パーティのユニットでは、削除できない旨のメッセージを表示。状態遷移はしない
					((CSGeneralMessageBox)(CSMessageBox.mMessageBoxDic[TransitionID.messageBox])).View(CSBaseParam.mMessageBoxInfo, 4);
					// A unit found in either team list gets message entry 4 and no transition.
					return;
				}
			}
		}
		
		//治療中のユニットは削除を行えないように制御
		//CSUnitのステータスを取得
		if(_CSUnit.mUnitUserInfo.mStatus == UnitUserStatusType.treatment){
			//治療中の場合、治療中である旨のメッセージを表示。状態遷移はしない
			((CSGeneralMessageBox)(CSMessageBox.mMessageBoxDic[TransitionID.messageBox])).View(CSBaseParam.mMessageBoxInfo, 5);
			// A unit in treatment status gets message entry 5; only after this check does the
			// delete detail open.
			return;
		}

		//UnitDeleteDetail画面に遷移する処理 
		CSTransit.ViewUnitDetailModalScreen(TransitionID.unitDeleteDetail);
	}
}
