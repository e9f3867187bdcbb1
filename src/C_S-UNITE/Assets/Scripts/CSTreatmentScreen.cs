/// <summary>
/// öܰÂ
/// </summary>
public class CSTreatmentScreen : CSCommonScreen
{
	/// <summary>
	/// Earliest time UpdateHPText may run again. It starts at the default DateTime, so the first
	/// call always passes the check.
	/// </summary>
	private static System.DateTime mLastUpdateDateTimeHP;

	/// <summary>
	/// RXgN^
	/// </summary>
	public CSTreatmentScreen() : base( CSBaseParam.mGameObjectIDDic[TransitionID.treatment], "TreatmentScreen" )
	{
		// The tap on object 109011 goes to CSShopScreen.TransitionShop, which opens page 1 when
		// the last transition ID is treatment or teamBuild.
		this.mGameObjectInfoDic[109011].mTapAction = CSShopScreen.TransitionShop;
		
		this.CreateParentChildRelationship( this.mGameObjectInfo );
		this.SetActiveAll( true );
		this.SetActive( false );
	}
	
	/// <summary>
	/// I𒆂̃j bg
	/// </summary>
	public CSUnit mSelectedUnitObject
	{
		// Set by UnitTapAction when a free bed exists. UpdateBedList reads it and then sets it
		// back to null, so it must be non-null whenever UpdateBedList or StartUnitTreatment runs.
		get;
		set;
	}

	/// <summary>
	/// `æ
	/// </summary>
	public override void View( bool viewFlag )
	{
		this.SetActive( viewFlag );
		if( viewFlag == false ){ return; }

		// Applies pending recovery before the lists are drawn, so they show current HP and energy.
		UpdateSTText();
		
		CSHorizontalTreatmentUnitListScreen treatmentUnitScrollList = (CSHorizontalTreatmentUnitListScreen)CSListView.mScrollListDic[ListViewID.horizontalTreatmentUnitListScreen];
		// The unit list always reopens on its first page.
		treatmentUnitScrollList.mPageIndex = 0;
		CSListView.mScrollListDic[ListViewID.treatmentListScreen].View( viewFlag );
		CSListView.mScrollListDic[ListViewID.horizontalTreatmentUnitListScreen].View( viewFlag );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.mainHeader].View( true );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.userHeader].View( viewFlag );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.coinsHeader].View( viewFlag );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.leftMenu].View( viewFlag );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.subMenu].View( false );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.sort].View( false );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.areaTitle].View( false );
		// The previous and next buttons are rebound on every View to the list object fetched
		// above.
		this.mGameObjectInfoDic[109025].mTapAction = treatmentUnitScrollList.UnitListPrevButtonTapAction;
		this.mGameObjectInfoDic[109026].mTapAction = treatmentUnitScrollList.UnitListNextButtonTapAction;
		this.UpdateParameter();
	}
	
	/// <summary>
	/// pX^[^X
	/// </summary>
	public void UpdateParameter()
	{
		// Refreshes the item count and shows units owned against the unit limit, such as "12/50".
		this.UpdateHPItemValue();
		CSTextGameObject.UpdateText( this.mGameObjectInfoDic[109021], CSBaseParam.mUnitUserInfo.Count + "/" + CSBaseParam.mUserConfigInfo[UserConfigType.USR_UNIT_MAX] );
	}
	
	/// <summary>
	/// ܕiItemW
	/// </summary>
	private void UpdateHPItemValue()
	{
		ItemUserInfo itemUserInfo = new ItemUserInfo();
		// Reads the user's holding of item 122 and shows its possession count in object 109013.
		itemUserInfo = itemUserInfo.GetItemUserInfo( CSBaseParam.mItemUserInfo, 122 );
		CSTextGameObject.UpdateText( this.mGameObjectInfoDic[109013], itemUserInfo.mPossessions.ToString() );
	}
	
	/// <summary>
	/// xbhW
	/// </summary>
	public void UpdateBedList()
	{
		// The bed UUIDs are taken from the list screen's first TreatmentSpaceInfo, while the
		// completion time is written to CSBaseParam.mTreatmentSpaceInfo[0].
		System.Collections.Generic.List<TreatmentSpaceInfo> treatmentSpaceInfoList = ( (CSTreatmentListScreen)CSListView.mScrollListDic[ListViewID.treatmentListScreen] ).mTreatmentSpaceInfoList;
		int index;
		int bedMaxCount = treatmentSpaceInfoList[0].mUUIDList.Count;
		System.DateTime nowTime = CSTimer.GetCompensationNowTime();
		for( index=0; index<bedMaxCount; index++ )
		{
			// Only the first bed that is both available (flag 0) and empty (UUID 0) is filled, and
			// the break stops after that one.
			if( treatmentSpaceInfoList[0].mAvailableFlagList[index] == 0 && treatmentSpaceInfoList[0].mUUIDList[index] == 0 )
			{
				treatmentSpaceInfoList[0].mUUIDList[index] = this.mSelectedUnitObject.mUnitUserInfo.mUUID;
				this.mSelectedUnitObject.mUnitUserInfo.mStatus = UnitUserStatusType.treatment;
				// Completion time is now plus GetRecoveryTime, the minutes needed to bring the
				// unit's HP from its current value to 0.
				CSBaseParam.mTreatmentSpaceInfo[0].mTimeList[index] = nowTime + GetRecoveryTime( this.mSelectedUnitObject.mUnitUserInfo );
				
				//XV
				CSListView.mScrollListDic[ListViewID.treatmentListScreen].View( true );
				CSListView.mScrollListDic[ListViewID.horizontalTreatmentUnitListScreen].View( true );
				
				// Clears the selection so the same unit cannot be placed twice from one selection.
				this.mSelectedUnitObject = null;
				
				new UnitUserInfo().SaveUnitUserInfo( CSBaseParam.mUnitUserInfo, "DataFile/User/UnitUserInfo_txt.bytes" );
				new TreatmentSpaceInfo().SaveTreatmentSpace( CSBaseParam.mTreatmentSpaceInfo, "DataFile/User/TreatmentSpaceInfo_txt.bytes" );
				break;
			}
		}
	}
	
	/// <summary>
	/// X
	/// </summary>
	public static void UpdateSTText()
	{
		// Recovery is applied in whole 3-minute steps counted from CSTimer.mDateTimeST.
		System.DateTime nowTime = CSTimer.GetCompensationNowTime();
		System.TimeSpan compensatingTime = new System.TimeSpan( 0, 0, 3, 0, 0 );
		// Per-step gains by rarity: the first table adds to energy and the second adds to HP.
		System.Collections.Generic.Dictionary<RareRankType,int> ParamPSTValue = new System.Collections.Generic.Dictionary<RareRankType,int>{
			{RareRankType.n,3},{RareRankType.r,3},{RareRankType.hr,3},{RareRankType.sr,2},{RareRankType.ssr,1}};
		System.Collections.Generic.Dictionary<RareRankType,int> ParamGSTValue = new System.Collections.Generic.Dictionary<RareRankType,int>{
			{RareRankType.n,3},{RareRankType.r,2},{RareRankType.hr,1},{RareRankType.sr,1},{RareRankType.ssr,1}};
		
		// Nothing happens until more than 3 minutes have passed since mDateTimeST.
		if( nowTime > CSTimer.mDateTimeST + compensatingTime )
		{
			// Rounds the elapsed time down to whole steps. After 10 minutes, diffMinutes is 9 (3
			// steps), so an sr unit gains 3×2=6 energy and 3×1=3 HP.
			int diffMinutes = (int)( (nowTime - CSTimer.mDateTimeST).TotalMinutes / 3 ) * 3;
			int interfereUnitCount = 0;
			System.Collections.Generic.List<int> interfereUnidID = new System.Collections.Generic.List<int>();
			foreach( TeamInfo teamInfo in CSBaseParam.mInvestigateTeamInfo )
			{
				foreach( int uuid in teamInfo.mUUIDList )
				{
					// A team's UUID list is read only up to its first empty slot.
					if( uuid <= 0 ){ break; }
					// A unit in several teams is counted once.
					if( interfereUnidID.Contains( uuid ) ){ continue; }
					UnitUserInfo unit = CSBaseParam.mUnitUserInfo[uuid];
					// Energy and HP are stored as values of 0 or below, with 0 as the cap. Energy
					// is clamped to −200..0 and HP to −10000..0.
					unit.mEnergy = UnityEngine.Mathf.Clamp( unit.mEnergy+(diffMinutes/3*ParamPSTValue[unit.mRareRank]), -200, 0 );
					unit.mHp = UnityEngine.Mathf.Clamp( unit.mHp+(diffMinutes/3*ParamGSTValue[unit.mRareRank]), -10000, 0 );
					interfereUnidID.Add( uuid );
					interfereUnitCount++;
				}
			}
			foreach( TeamInfo teamInfo in CSBaseParam.mExpeditionTeamInfo )
			{
				foreach( int uuid in teamInfo.mUUIDList )
				{
					if( uuid <= 0 ){ break; }
					if( interfereUnidID.Contains( uuid ) ){ continue; }
					UnitUserInfo unit = CSBaseParam.mUnitUserInfo[uuid];
					unit.mEnergy = UnityEngine.Mathf.Clamp( unit.mEnergy+(diffMinutes/3*ParamPSTValue[unit.mRareRank]), -200, 0 );
					unit.mHp = UnityEngine.Mathf.Clamp( unit.mHp+(diffMinutes/3*ParamGSTValue[unit.mRareRank]), -10000, 0 );
					interfereUnidID.Add( uuid );
					interfereUnitCount++;
				}
			}
			// With no units in any team, the clock is reset to now so idle time is not banked.
			// Otherwise it advances only by the whole steps used, so a spare minute of a 10-minute
			// gap carries over to the next call.
			if( interfereUnitCount == 0 )
			{
				CSTimer.mDateTimeST = CSTimer.GetCompensationNowTime();
				CSTimer.SaveDateTimeInfo();
			}else{
				CSTimer.mDateTimeST += new System.TimeSpan( 0, diffMinutes , 0 );
				CSTimer.SaveDateTimeInfo();
			}
			new UnitUserInfo().SaveUnitUserInfo( CSBaseParam.mUnitUserInfo, "DataFile/User/UnitUserInfo_txt.bytes" );
		}
		
	}
	
	/// <summary>
	/// ܕiԐXV
	/// </summary>
	public static void UpdateHPText()
	{
		// HP is only ticked while the treatment or home screen is current.
		if((CSTransit.mTransitionID != TransitionID.treatment && CSTransit.mTransitionID != TransitionID.home  )){return;}
		if( CSListView.mScrollListDic!=null && !CSListView.mScrollListDic.ContainsKey( ListViewID.treatmentListScreen ) ){ return; }
		//R^s[^CvȊOJĂꍇ͏𔲂
		
		CSTeamContainerSet unitTeamContainerSet = ( (CSTreatmentListScreen)CSListView.mScrollListDic[ListViewID.treatmentListScreen] ).mTeamContainerSetUnitList;
		int index;
		System.DateTime nowTime = CSTimer.GetCompensationNowTime();
		System.TimeSpan updateIntervalTime = new System.TimeSpan( 0, 0, 0, 1, 0 );// ԕKSɋȂ(  1b )

		// Throttles the work to about once per second through mLastUpdateDateTimeHP.
		if( nowTime > mLastUpdateDateTimeHP )
		{
			int bedMaxCount = int.Parse( CSBaseParam.mUserConfigInfo[UserConfigType.USR_BED] );
			
			for( index=0; index<bedMaxCount; index++ )
			{
				// Bed i is drawn by container i*2+1, so bed 0 uses container 1 and bed 2 uses
				// container 5. Empty beds are skipped.
				if( unitTeamContainerSet.mTeamSetList[0].mUnitContainerList[index*2+1].mUnitObject.mUnitUserInfo.mUUID <= 0 ){ continue; }
				
				//ӂ̓{^Ăb񕜏ԂĂ闥ȊO͎
				System.TimeSpan recoveryTime = Recovery( unitTeamContainerSet.mTeamSetList[0].mUnitContainerList[index*2+1].mUnitObject.mUnitUserInfo, nowTime, CSBaseParam.mTreatmentSpaceInfo[0].mTimeList[index] );
				unitTeamContainerSet.mTeamSetList[0].mUnitContainerList[index*2+1].mUnitObject.UpdateHPValueSet();
				
				// The countdown shows only the hours, minutes and seconds parts of the time left.
				System.TimeSpan diffTime = CSBaseParam.mTreatmentSpaceInfo[0].mTimeList[index] - nowTime;
				CSTextGameObject.UpdateText( unitTeamContainerSet.mTeamSetList[0].mUnitContainerList[index*2+1].mUnitObject.mGameObjectInfoDic[501052]
					,diffTime.Hours.ToString("D2")+":"+diffTime.Minutes.ToString("D2")+":"+diffTime.Seconds.ToString("D2") );
				unitTeamContainerSet.mTeamSetList[0].mUnitContainerList[index*2+1].mUnitObject.UpdateTreatmentTime();
			}
			
			//ӂȂR̂Ă܂
			int count = RemoveRecoveryUnit( CSBaseParam.mTreatmentSpaceInfo[0] );
			// When a unit leaves a bed on the treatment screen, the lists are redrawn and the
			// throttle is not pushed forward, so the next call runs immediately.
			if( CSTransit.mTransitionID == TransitionID.treatment && count > 0 )
			{//^뗎ܗȂXV
				CSListView.mScrollListDic[ListViewID.treatmentListScreen].View( true );
				CSListView.mScrollListDic[ListViewID.horizontalTreatmentUnitListScreen].View( true );
			}else
			{
				mLastUpdateDateTimeHP = nowTime + updateIntervalTime;
			}
		}
	}

	/// <summary>
	/// ۉԂ
	/// </summary>
	public static System.TimeSpan GetRecoveryTime( UnitUserInfo unitUserInfo )
	{
		// Minutes needed are the rank's integer value times the HP still missing. If a rank
		// converts to 2 and mHp is −30, the result is 60 minutes.
		int hpValue = -unitUserInfo.mHp;
		int recoveryInterval = (int)unitUserInfo.mRareRank;
		int completeIntervalTotalMinutes = recoveryInterval * hpValue;
		return new System.TimeSpan( 0, completeIntervalTotalMinutes, 0 );
	}
	
	/// <summary>
	/// ܕig
	/// </summary>
	/// <return>
	///	>=  0::
	///	>=  0::
	///	T_0::
	///	T_0::񕜊
	/// </return>
	public static System.TimeSpan Recovery( UnitUserInfo unitUserInfo, System.DateTime nowTime, System.DateTime completeTime )
	{
		//񕜊܂̎Ԃ(١问)
		System.TimeSpan recoveryRestTime = completeTime - nowTime;
		//񕜊܂Ŏc(   )
		int hpValue = -unitUserInfo.mHp;
		int recoveryInterval = (int)unitUserInfo.mRareRank;
		// Raises HP to match the time already spent. With mHp −30, a rank value of 2 and 40
		// minutes left: 30−40/2=10 is at least 1, the ceiling of 30−21 is 9, and mHp becomes −21.
		// The next call with the same time left adds nothing.
		if( hpValue-recoveryRestTime.TotalMinutes/recoveryInterval >= 1 )
		{
			unitUserInfo.mHp += (int)System.Math.Ceiling( hpValue-( recoveryRestTime.TotalMinutes/recoveryInterval + 1 ) );
			// HP never goes above 0.
			if( unitUserInfo.mHp >= 0 )
			{
				unitUserInfo.mHp = 0;
			}
		}
		// Returns the time still needed for the updated HP.
		System.TimeSpan recoveryTime = GetRecoveryTime( unitUserInfo );
		return recoveryTime;
	}
	
	/// <summary>
	/// ܗ̂͏O
	/// </summary>
	/// <return>ܗ̐</return>
	public static int RemoveRecoveryUnit( TreatmentSpaceInfo treatmentSpaceInfo )
	{
		int index,
			bedCount,
			count = 0,
			maxBed = int.Parse( CSBaseParam.mUserConfigInfo[UserConfigType.USR_BED] );
		// Scans only the first USR_BED slots. The caller in this file passes
		// CSBaseParam.mTreatmentSpaceInfo[0], the same data the loop reads UUIDs from.
		bedCount = int.Parse( CSBaseParam.mUserConfigInfo[UserConfigType.USR_BED] );
		for( index=0; index < bedCount; )
		{
			UnitUserInfo unitUserInfo = new UnitUserInfo();
			unitUserInfo = unitUserInfo.GetUnitInfo( CSBaseParam.mUnitUserInfo, CSBaseParam.mTreatmentSpaceInfo[0].mUUIDList[index] );
			// The scan stops at the first empty bed.
			if( CSBaseParam.mTreatmentSpaceInfo[0].mUUIDList[index] <= 0 ){ break; }
			UnitUserInfo supportUnitUserInfo = new UnitUserInfo();
			EquipBaseInfo equipBaseInfo = new EquipBaseInfo();
			equipBaseInfo.GetEquipInfo( CSBaseParam.mEquipBaseInfo, unitUserInfo, supportUnitUserInfo );
			if( unitUserInfo.mHp >= 0 )
			{
				unitUserInfo.mStatus = UnitUserStatusType.normal;
				// An empty slot is inserted at position maxBed before the recovered one is
				// removed. With maxBed 3 and UUIDs [5,7,9,0] where unit 5 is healed, this gives
				// [7,9,0,0], so later patients move forward and the list length is unchanged.
				treatmentSpaceInfo.mUUIDList.Insert( maxBed, 0 );
				treatmentSpaceInfo.mTimeList.Insert( maxBed, new System.DateTime() );
				treatmentSpaceInfo.mUUIDList.RemoveAt( index );
				treatmentSpaceInfo.mTimeList.RemoveAt( index );
				
				MissionEvent.MissionEventAction00017();
				
				new UnitUserInfo().SaveUnitUserInfo( CSBaseParam.mUnitUserInfo, "DataFile/User/UnitUserInfo_txt.bytes" );
				new TreatmentSpaceInfo().SaveTreatmentSpace( CSBaseParam.mTreatmentSpaceInfo, "DataFile/User/TreatmentSpaceInfo_txt.bytes" );
				
				// Index is not advanced, so the unit that moved into this slot is checked next.
				// The active range shrinks by one.
				bedCount--;
				count++;
			}else
			{
				index++;
			}
		}
		return count;
	}
	
	/// <summary>
	/// jbgob NVbN
	/// </summary>
	/// <param name="gameObject">^bvGameObject</param>
	public void UnitTapAction( CSUnit unitObject )
	{
		// For UUID −2, message box 9 is shown only while fewer than 4 beds exist, and nothing else
		// happens.
		if( unitObject.mUnitUserInfo.mUUID == -2 )
		{
			int bedCount = int.Parse( CSBaseParam.mUserConfigInfo[UserConfigType.USR_BED] );
			int maxBed = 4;
			if( bedCount < maxBed )
			{
				( (CSGeneralMessageBox)CSMessageBox.mMessageBoxDic[TransitionID.messageBox] ).View( CSBaseParam.mMessageBoxInfo, 9 );
			}
			return;
		}
		//RysacvȊi㖢o^̉ȌÂƂj̓܂ĂȂꍇ
		if( unitObject.mUnitUserInfo.mUUID <= 0 ){ return; }

		//񕜗͈ȏ̏ꍇ͏𔲂
		if( unitObject.mUnitUserInfo.mHp >= 0 ){ return; }

		// Units with no UUID or with HP already at 0 are ignored above. A unit already in
		// treatment opens its detail modal instead.
		TreatmentSpaceInfo treatmentSpaceInfo = ( (CSTreatmentListScreen)CSListView.mScrollListDic[ListViewID.treatmentListScreen] ).mTreatmentSpaceInfoList[0];
		if( unitObject.mUnitUserInfo.mStatus == UnitUserStatusType.treatment )
		{//Jnςi𒆒f
			
			CSUnitDetailModalScreen unitDetail = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
			unitDetail.mUnitObject = unitObject;
			CSTransit.ViewUnitDetailModalScreen( TransitionID.unitTreatmentDetail );

		}else
		{
			//bhɋ󂫂邩
			int index;
			int bedMaxCount = treatmentSpaceInfo.mUUIDList.Count;
			for( index=0; index<bedMaxCount; index++ )
			{
				// A free bed means available flag 0 and UUID 0. The unit is only remembered here,
				// and message box 2 is shown. No bed is assigned yet.
				if( treatmentSpaceInfo.mAvailableFlagList[index] == 0 && treatmentSpaceInfo.mUUIDList[index] == 0 )
				{
					this.mSelectedUnitObject = unitObject;

					//܏bZ[W{bNX
					( (CSGeneralMessageBox)CSMessageBox.mMessageBoxDic[TransitionID.messageBox] ).View( CSBaseParam.mMessageBoxInfo, 2 );
					return;
				}
			}
			//󂫂ȂꍇZ[W{bNX
			( (CSGeneralMessageBox)CSMessageBox.mMessageBoxDic[TransitionID.messageBox] ).View( CSBaseParam.mMessageBoxInfo, 19 );
		}
	}
	
	/// <summary>
	/// jbg̓܉
	/// </summary>
	public void StartUnitTreatment()
	{
		TreatmentSpaceInfo treatmentSpaceInfo = ( (CSTreatmentListScreen)CSListView.mScrollListDic[ListViewID.treatmentListScreen] ).mTreatmentSpaceInfoList[0];

		int index;
		int bedMaxCount = treatmentSpaceInfo.mUUIDList.Count;
		for( index=0; index<bedMaxCount; index++ )
		{
			// Does nothing if the selected unit already holds a bed, so a repeated call cannot
			// place it twice.
			if( treatmentSpaceInfo.mUUIDList[index] == this.mSelectedUnitObject.mUnitUserInfo.mUUID )
			{
				//OnTouchDown̎ریxƂ140ۂ肠ˑR̃o
				return;
			}
		}
		// Assigns the unit stored in mSelectedUnitObject to the first free bed.
		UpdateBedList();
	}
	
	/// <summary>
	/// Yꂩ2026񂪀
	/// iò܉évtB߁j
	/// </summary>
	public void CallbackMessageBox( UnityEngine.GameObject gameObject )
	{
		int index;
		int bedCount = CSBaseParam.mTreatmentSpaceInfo[0].mAvailableFlagList.Count;
		for( index=0; index<bedCount; index++ )
		{
			// Unlocks only the first bed whose available flag is 1 and raises USR_BED by one, for
			// example "2" becoming "3". Both files are saved.
			if( CSBaseParam.mTreatmentSpaceInfo[0].mAvailableFlagList[index] == 1 )
			{
				CSBaseParam.mTreatmentSpaceInfo[0].mAvailableFlagList[index] = 0;
				int maxBed = int.Parse( CSBaseParam.mUserConfigInfo[UserConfigType.USR_BED] );
				maxBed += 1;
				CSBaseParam.mUserConfigInfo[UserConfigType.USR_BED] = maxBed.ToString();
				new TreatmentSpaceInfo().SaveTreatmentSpace( CSBaseParam.mTreatmentSpaceInfo, "DataFile/User/TreatmentSpaceInfo_txt.bytes" );
				new UserConfigInfo().SaveUserConfigInfo( CSBaseParam.mUserConfigInfo, "DataFile/User/UserConfigInfo_txt.bytes" );
				// If the shop was entered through TransitionShop, returns to the treatment screen.
				if( CSShopScreen.mTransitionShopFlag )
				{
					CSTransit.Transition( TransitionID.treatment );
				}
				break;
			}
		}
	}
}
