/*
 * Simulates one auto-resolved battle between the player's party and an enemy team, then settles
 * its rewards. The constructor resolves the enemy team and builds a starting BattleInfo snapshot.
 * That snapshot holds working objects for both teams plus per-unit critical and miss modifiers,
 * and becomes entry 0 of mBattleList. BattleStart then runs up to ten rounds through
 * MakeOneTurnBattle, where each unit action copies the latest snapshot, resolves a normal attack
 * or a skill (SkillTarget, then SetOperatorParam) and appends the result, so mBattleList ends as a
 * step-by-step log. UpdateBattle reads the last snapshot to grant experience, levels, drops and
 * outcome counters, writes HP and energy back to the unit records and saves both user files.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
	
public class CSBattleInfo {

	/// <summary>
	/// Unit records for the player keyed by UUID; UpdateBattle writes each participant's final HP,
	/// energy, experience and level back into this dictionary.
	/// </summary>
	private Dictionary<int, UnitUserInfo>	mInitUnitUserInfo;
	private Dictionary<int, UnitBaseInfo>	mInitUnitBaseInfo;
	private Dictionary<int, EquipBaseInfo>	mInitEquipBaseInfo;
	private Dictionary<int, SkillInfo>		mInitSkillInfo;
	/// <summary>
	/// Attribute multiplier rows: SetNormalAttack picks the row by the attacker's attribute and the
	/// column by the defender's attribute value minus one.
	/// </summary>
	private Dictionary<AttributeType, float[]> mAttributeAttackTable;

	/// <summary>
	/// Records returned by GetUnitInfo in team order; the fight itself changes the separate
	/// UnitUserInfo objects held in each BattleInfo.
	/// </summary>
	public List<UnitUserInfo>	mInitTeamUnitEnemyInfo { get; set; }
	public List<UnitUserInfo>	mInitTeamUnitUserInfo { get; set; }
	/// <summary>
	/// Enemy slot count, counting every listed enemy whatever its HP; the team loops in every
	/// method run to these two counts.
	/// </summary>
	public int					mInitTeamUnitEnemyInfoCount { get; set; }
	/// <summary>
	/// Number of nonzero UUIDs among the first four user slots.
	/// </summary>
	public int					mInitTeamUnitUserInfoCount { get; set; }

	/// <summary>
	/// Enemy team entry used for this battle; ItemDrop reads its item and unit drop tables.
	/// </summary>
	public SpotEnemyInfo		mSpotEnemyInfo { get; set; }

	/// <summary>
	/// Battle log: entry 0 is the starting state and each later entry is the state after one unit's
	/// action, so the last entry is the current state.
	/// </summary>
	public List<BattleInfo>		mBattleList	{ get; set; }

	/// <summary>
	/// teamUserUUID needs at least four entries with the nonzero UUIDs packed at the front, because
	/// the count loop reads four slots but the fill loop reads only the first count entries.
	/// teamEnemyUUID is rewritten in place to the chosen team.
	/// </summary>
	public CSBattleInfo( List<int> teamEnemyUUID, List<int> teamUserUUID,
						Dictionary<int, UnitUserInfo> unitEnemyInfo, Dictionary<int, UnitUserInfo> unitUserInfo,
						Dictionary<int, UnitBaseInfo> unitBaseInfo, Dictionary<int, EquipBaseInfo> equipBaseInfo,
						Dictionary<int, SkillInfo> skillInfo, Dictionary<AttributeType, float[]> attributeAttackTable,
						Dictionary<int, SpotEnemyInfo> spotEnemyInfo, 
						int enemyTeamID ) {

		UnitUserInfo	cc_unitUserInfo = new UnitUserInfo();
		EquipBaseInfo	cc_equipInfo    = new EquipBaseInfo();
		BattleInfo		battleInfo      = new BattleInfo();

		// Each battle starts with no drops and a draw result; MakeOneTurnBattle overwrites the
		// result only when one side is wiped out.
		DropItemInfo.DropItemInfoDic.Clear();
		CSBaseParam.mLastBattleResult = LastBattleResultType.draw;

		// A negative enemyTeamID asks CreateTeamEnemyInfo for a team at the current map area and
		// spot and uses the ID it returns. Otherwise the listed team's four UUID slots are read
		// and only positive ones kept, so slots 1 and 3 filled give a two-entry list.
		if ( enemyTeamID < 0 ) {
			SpotEnemyInfo cc_spotEnemyInfo = new SpotEnemyInfo();
			enemyTeamID = cc_spotEnemyInfo.CreateTeamEnemyInfo ( teamEnemyUUID, CSBaseParam.mMapAreaID, CSBaseParam.mMapSpotID, spotEnemyInfo );
		} else {
			teamEnemyUUID.Clear();
			if ( spotEnemyInfo[enemyTeamID].mUnitEnemyUUID1 > 0 ) teamEnemyUUID.Add ( spotEnemyInfo[enemyTeamID].mUnitEnemyUUID1 );
			if ( spotEnemyInfo[enemyTeamID].mUnitEnemyUUID2 > 0 ) teamEnemyUUID.Add ( spotEnemyInfo[enemyTeamID].mUnitEnemyUUID2 );
			if ( spotEnemyInfo[enemyTeamID].mUnitEnemyUUID3 > 0 ) teamEnemyUUID.Add ( spotEnemyInfo[enemyTeamID].mUnitEnemyUUID3 );
			if ( spotEnemyInfo[enemyTeamID].mUnitEnemyUUID4 > 0 ) teamEnemyUUID.Add ( spotEnemyInfo[enemyTeamID].mUnitEnemyUUID4 );
		}
		mSpotEnemyInfo = spotEnemyInfo [enemyTeamID];

		mInitTeamUnitEnemyInfoCount = teamEnemyUUID.Count;
		mInitTeamUnitUserInfoCount = 0;
		for ( int index = 0; index < 4; index++ ) {
			if ( teamUserUUID[index] != 0 ) mInitTeamUnitUserInfoCount ++;
		}

		mInitTeamUnitEnemyInfo = new List<UnitUserInfo>( mInitTeamUnitEnemyInfoCount );
		mInitTeamUnitUserInfo  = new List<UnitUserInfo>( mInitTeamUnitUserInfoCount );
		mInitUnitUserInfo = unitUserInfo;
		mInitUnitBaseInfo = unitBaseInfo;
		mInitEquipBaseInfo = equipBaseInfo;
		mInitSkillInfo = skillInfo;
		mAttributeAttackTable = attributeAttackTable;

		mBattleList	= new List<BattleInfo>();

		// Per-unit modifiers that SetNormalAttack applies to an attacker's miss and critical
		// chances. Every unit starts at 1.0 with operator "*", which leaves the chance unchanged
		// until a p1 skill replaces the entry.
		battleInfo.mSkillEffectCriticalDic = new Dictionary<string, float>();
		battleInfo.mSkillEffectCriticalOperatorDic = new Dictionary<string, string>();
		battleInfo.mSkillEffectMissDic = new Dictionary<string, float>();
		battleInfo.mSkillEffectMissOperatorDic = new Dictionary<string, string>();
		
		battleInfo.mTeamUnitEnemyInfo = new List<UnitUserInfo>( mInitTeamUnitEnemyInfoCount );
		battleInfo.mTeamUnitEnemyInfoCount = mInitTeamUnitEnemyInfoCount;
		for ( int index = 0; index < mInitTeamUnitEnemyInfoCount; index++ ) {
			// Each enemy's record is looked up, then a new UnitUserInfo is filled from it and
			// given its equipment, so later steps change the new object rather than the one kept
			// in mInitTeamUnitEnemyInfo.
			mInitTeamUnitEnemyInfo.Insert( index, cc_unitUserInfo.GetUnitInfo( unitEnemyInfo, teamEnemyUUID[index] ) );
			battleInfo.mTeamUnitEnemyInfo.Insert( index, new UnitUserInfo() );
			cc_unitUserInfo.CopyUnitUserInfo( battleInfo.mTeamUnitEnemyInfo[index], mInitTeamUnitEnemyInfo[index] );
			cc_equipInfo.SetEquipBaseInfo( mInitEquipBaseInfo, battleInfo.mTeamUnitEnemyInfo[index] );

			// Unit key is the UUID followed by the UID zero-padded to five digits: UUID 12 with
			// UID 20001 gives "1220001", and with UID 7 gives "1200007". SetNormalAttack and
			// SetOperatorParam build the same string, so the format must stay in step.
			string unitInfoKey = battleInfo.mTeamUnitEnemyInfo[index].mUUID.ToString () + battleInfo.mTeamUnitEnemyInfo[index].mUID.ToString ( "D5" );
			battleInfo.mSkillEffectCriticalDic[unitInfoKey] = 1.0f;
			battleInfo.mSkillEffectCriticalOperatorDic[unitInfoKey] = "*";
			battleInfo.mSkillEffectMissDic[unitInfoKey] = 1.0f;
			battleInfo.mSkillEffectMissOperatorDic[unitInfoKey] = "*";
		}

		battleInfo.mTeamUnitUserInfo = new List<UnitUserInfo>( mInitTeamUnitUserInfoCount );
		// Unlike the enemy count, the user count starts at zero and counts only units whose
		// effective HP (mHp + mHpBase + mMHp) is above zero; a party already wiped out leaves it
		// at zero, which makes BattleStart skip the fight.
		battleInfo.mTeamUnitUserInfoCount = 0;
		for ( int index = 0; index < mInitTeamUnitUserInfoCount; index++ ) {
			mInitTeamUnitUserInfo.Insert( index, cc_unitUserInfo.GetUnitInfo( unitUserInfo, teamUserUUID[index] ) );
			battleInfo.mTeamUnitUserInfo.Insert( index, new UnitUserInfo() );
			cc_unitUserInfo.CopyUnitUserInfo( battleInfo.mTeamUnitUserInfo[index], mInitTeamUnitUserInfo[index] );
			cc_equipInfo.SetEquipBaseInfo( mInitEquipBaseInfo, battleInfo.mTeamUnitUserInfo[index] );
			if ( battleInfo.mTeamUnitUserInfo[index].mHp + ( battleInfo.mTeamUnitUserInfo[index].mHpBase + battleInfo.mTeamUnitUserInfo[index].mMHp ) > 0 )
				battleInfo.mTeamUnitUserInfoCount ++;

			string unitInfoKey = battleInfo.mTeamUnitUserInfo[index].mUUID.ToString () + battleInfo.mTeamUnitUserInfo[index].mUID.ToString ( "D5" );
			battleInfo.mSkillEffectCriticalDic[unitInfoKey] = 1.0f;
			battleInfo.mSkillEffectCriticalOperatorDic[unitInfoKey] = "*";
			battleInfo.mSkillEffectMissDic[unitInfoKey] = 1.0f;
			battleInfo.mSkillEffectMissOperatorDic[unitInfoKey] = "*";

			// Entering battle costs twice the rarity rank in energy, clamped to -200..0: energy
			// -10 with rank 3 becomes -16, and -195 with rank 5 becomes -200.
			battleInfo.mTeamUnitUserInfo[index].mEnergy = Mathf.Clamp ( battleInfo.mTeamUnitUserInfo[index].mEnergy + (int)battleInfo.mTeamUnitUserInfo[index].mRareRank * -2, -200, 0 );
		}

		mBattleList.Add ( battleInfo );
	}
	
	public void BattleStart() {
		if ( mBattleList == null ) {
			CSBaseParam.mCSError.ErrorMessage( "\"mBattleList\" is null." );
			return;
		}

		// With no living party member no round runs; if the result is still the draw set in the
		// constructor, UpdateBattle compares 0 survivors with the enemy count and books a loss at
		// draw.
		if ( mBattleList[0].mTeamUnitUserInfoCount <= 0 ) {
			CSBaseParam.mCSError.ErrorMessage( "前回の戦闘で味方が全滅しているのにも関わらず, シナリオが継続されている." );
			UpdateBattle();
			return;
		}

		// The enemy count here is the number of enemy slots, so this fires only for an empty enemy
		// team.
		if ( mBattleList[0].mTeamUnitEnemyInfoCount <= 0 ) {
			CSBaseParam.mCSError.ErrorMessage( "敵ユニットの初期HPが全員0設定になっている." );
			UpdateBattle();
			return;
		}

		int battleCount = 0;
		// At most ten rounds; MakeOneTurnBattle returns -1 as soon as a side is wiped out, which
		// ends the loop with battleCount below ten.
		for ( ; battleCount < 10; battleCount++) {
			if (MakeOneTurnBattle(battleCount) <= 0) {
				break;
			}
		}

		// Reaching ten rounds means neither side was wiped out, so the result is a draw and
		// UpdateBattle decides the outcome by counting survivors.
		if (battleCount >= 10) {
			CSBaseParam.mLastBattleResult = LastBattleResultType.draw;
		}

		UpdateBattle ();
	}

	/// <summary>
	/// Plays one round in which each living unit acts in speed order, and every action is appended
	/// to mBattleList as a new snapshot. Returns -1 when a side is wiped out or mBattleList is
	/// null, else 1.
	/// </summary>
	int MakeOneTurnBattle(int battleCount) {

		// The turn order holds the unit objects of the snapshot at the start of the round; later
		// snapshots hold other objects, so liveness and the attacker are looked up again by UID
		// and UUID.
		List<UnitUserInfo> mCompareUnitInfo = new List<UnitUserInfo> ();
		UnitUserInfo       cc_unitUserInfo = new UnitUserInfo();

		if ( mBattleList == null ) {
			CSBaseParam.mCSError.ErrorMessage( "\"mBattleList\" is null." );
			return -1;
		}

		BattleInfo	lastBattleInfo = mBattleList[mBattleList.Count - 1];

		for ( int index = 0; index < mInitTeamUnitEnemyInfoCount; index++ ) {
			mCompareUnitInfo.Add ( lastBattleInfo.mTeamUnitEnemyInfo[index] );
		}
		for ( int index = 0; index < mInitTeamUnitUserInfoCount; index++ ) {
			mCompareUnitInfo.Add ( lastBattleInfo.mTeamUnitUserInfo[index] );
		}

		// Orders fastest first by mSpdBase + mSpd; units with equal speed may come in any order.
		mCompareUnitInfo.Sort (CompareUnitUserInfoSpd);

		for ( int mCompareUnitInfoIndex = 0; mCompareUnitInfoIndex < mInitTeamUnitEnemyInfoCount + mInitTeamUnitUserInfoCount; mCompareUnitInfoIndex++ ) {

			// Hp = 0 の機とは攻撃しない
			if ( mCompareUnitInfoIndex >= 0 ) {
				// Skips a unit that has already died this round by checking its entry in the
				// latest snapshot, which lastBattleInfo follows after each action.
				bool isSkipUnit = false;
				foreach ( UnitUserInfo unitInfoEnemy in lastBattleInfo.mTeamUnitEnemyInfo ) {
					if ( unitInfoEnemy.mUID == mCompareUnitInfo[mCompareUnitInfoIndex].mUID
						&& unitInfoEnemy.mUUID == mCompareUnitInfo[mCompareUnitInfoIndex].mUUID ) {
						if ( unitInfoEnemy.mHp + ( unitInfoEnemy.mHpBase + unitInfoEnemy.mMHp ) <= 0 ) isSkipUnit = true;
						break;
					}
				}
				foreach ( UnitUserInfo unitInfoUser in lastBattleInfo.mTeamUnitUserInfo ) {
					if ( unitInfoUser.mUID == mCompareUnitInfo[mCompareUnitInfoIndex].mUID
						&& unitInfoUser.mUUID == mCompareUnitInfo[mCompareUnitInfoIndex].mUUID ) {
						if ( unitInfoUser.mHp + ( unitInfoUser.mHpBase + unitInfoUser.mMHp ) <= 0 ) isSkipUnit = true;
						break;
					}
				}
				if ( isSkipUnit ) continue;
			}

			// Each action starts from a full copy of the latest snapshot, so earlier log entries
			// keep the state they had.
			BattleInfo	battleInfo = new BattleInfo();
			
			battleInfo.mTeamUnitEnemyInfo = new List<UnitUserInfo>( mInitTeamUnitEnemyInfoCount );
			battleInfo.mTeamUnitUserInfo  = new List<UnitUserInfo>( mInitTeamUnitUserInfoCount );

			battleInfo.mTeamUnitEnemyInfoCount = lastBattleInfo.mTeamUnitEnemyInfoCount;
			battleInfo.mTeamUnitUserInfoCount  = lastBattleInfo.mTeamUnitUserInfoCount;

			for ( int index = 0; index < mInitTeamUnitEnemyInfoCount; index++ ) {
				battleInfo.mTeamUnitEnemyInfo.Insert( index, new UnitUserInfo() );
				cc_unitUserInfo.CopyUnitUserInfo( battleInfo.mTeamUnitEnemyInfo[index], lastBattleInfo.mTeamUnitEnemyInfo[index] );
			}

			for ( int index = 0; index < mInitTeamUnitUserInfoCount; index++ ) {
				battleInfo.mTeamUnitUserInfo.Insert( index, new UnitUserInfo() );
				cc_unitUserInfo.CopyUnitUserInfo( battleInfo.mTeamUnitUserInfo[index], lastBattleInfo.mTeamUnitUserInfo[index] );
			}

			// The modifier dictionaries are copied too, so a p1 skill's changes appear from this
			// entry onward without altering earlier entries.
			battleInfo.mSkillEffectCriticalDic = new Dictionary<string, float>( lastBattleInfo.mSkillEffectCriticalDic );
			battleInfo.mSkillEffectCriticalOperatorDic = new Dictionary<string, string>( lastBattleInfo.mSkillEffectCriticalOperatorDic );
			battleInfo.mSkillEffectMissDic = new Dictionary<string, float>( lastBattleInfo.mSkillEffectMissDic );
			battleInfo.mSkillEffectMissOperatorDic = new Dictionary<string, string>( lastBattleInfo.mSkillEffectMissOperatorDic );

			// The attacker is resolved by UUID inside the new snapshot so that its changes land on
			// the copy.
			SetAttacker ( battleInfo, mCompareUnitInfo[mCompareUnitInfoIndex].mUID, mCompareUnitInfo[mCompareUnitInfoIndex].mUUID );

			// Opening round: a unit acts only if it has a skill and a roll passes, with
			// mProbability in thousandths (250 gives a 25% chance); otherwise the copied snapshot
			// is dropped and the unit does nothing. This path does not check the category, so it
			// is the only place a p1 skill fires, because SetAttackType turns p1 into a normal
			// attack.
			if ( battleCount == 0 ) {
				EquipBaseInfo		cc_equipBaseInfo = new EquipBaseInfo();
				SkillInfo			cc_skillInfo = new SkillInfo();
				int					skillID = cc_equipBaseInfo.GetSkillID ( mInitEquipBaseInfo , battleInfo.mAttackerUnit, mInitSkillInfo, true );
				cc_skillInfo = cc_skillInfo.GetSkillInfo ( mInitSkillInfo, skillID );
				if ( skillID > 0 && UnityEngine.Random.Range (0.0f, 1.0f) < cc_skillInfo.mProbability / 1000.0f ) {
					battleInfo.mAttackType = AttackType.skill;
					battleInfo.mSkillID = cc_skillInfo.mSkillID;
					SetSkillAttack ( battleInfo, cc_skillInfo );
				} else {
					continue;
				}
			} else {
				SetAttackType ( battleInfo );
			}

			// After a skill in a later round the same unit acts again; GetLastAttackTypeIsSkill
			// then returns true, so the repeat is a normal attack and the unit cannot chain a
			// second skill.
			if ( battleCount > 0 && battleInfo.mAttackType == AttackType.skill ) mCompareUnitInfoIndex--;

			mBattleList.Add ( battleInfo );
			// The next action copies from the entry just added.
			lastBattleInfo = mBattleList[mBattleList.Count - 1];

			// 敵味方のどちらかが全滅した場合, 処理を中止
			if ( battleInfo.mTeamUnitEnemyInfoCount <= 0 || battleInfo.mTeamUnitUserInfoCount <= 0 ) {
				// Losing costs every party member 100 energy within -200..0; winning adds the
				// rarity rank to each survivor's energy, so -16 with rank 3 becomes -13.
				if ( battleInfo.mTeamUnitUserInfoCount <= 0 ) {
					// 敵味方どちらかが全滅した場合, 条件分岐で他要素を用いて判断するために結果を保存しておく.
					CSBaseParam.mLastBattleResult = LastBattleResultType.lost;
					for ( int index = 0; index < mInitTeamUnitUserInfoCount; index++ ) {
						battleInfo.mTeamUnitUserInfo[index].mEnergy = Mathf.Clamp ( battleInfo.mTeamUnitUserInfo[index].mEnergy + -100, -200, 0 );
					}
				} else if ( battleInfo.mTeamUnitEnemyInfoCount <= 0 ) {
					// 敵味方どちらかが全滅した場合, 条件分岐で他要素を用いて判断するために結果を保存しておく.
					CSBaseParam.mLastBattleResult = LastBattleResultType.win;
					// ミッション処理
					MissionEvent.MissionEventAction00002();
					for ( int index = 0; index < mInitTeamUnitUserInfoCount; index++ ) {
						if ( battleInfo.mTeamUnitUserInfo[index].mHp + ( battleInfo.mTeamUnitUserInfo[index].mHpBase + battleInfo.mTeamUnitUserInfo[index].mMHp ) > 0 ) {
							battleInfo.mTeamUnitUserInfo[index].mEnergy = Mathf.Clamp ( battleInfo.mTeamUnitUserInfo[index].mEnergy + (int)battleInfo.mTeamUnitUserInfo[index].mRareRank * 1, -200, 0 );
						}
					}
				}
				return -1;	// 敵味方どちらかが全滅した場合, -1を返して戦闘処理を中止する.
			}
		}
		return 1;
	}

	/// <summary>
	/// Comparer for List.Sort: a negative result puts x first, so higher speed sorts earlier.
	/// </summary>
	static int CompareUnitUserInfoSpd ( UnitUserInfo x, UnitUserInfo y ) {
		int	variation = UnityEngine.Random.Range ( 8, 12 );

		if ( ( x.mSpdBase + x.mSpd ) * variation > ( y.mSpdBase + y.mSpd ) * variation ) {
			return -1;
		}
		if ( ( x.mSpdBase + x.mSpd ) * variation < ( y.mSpdBase + y.mSpd ) * variation ) {
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// A UID of 20000 or above selects the enemy list and anything lower the user list; the unit is
	/// found by UUID, and its slot is kept for the front-slot bonus and self-targeting.
	/// </summary>
	void SetAttacker ( BattleInfo battleInfo, int uid, int uuid ) {
		UnitUserInfo	cc_unitUserInfo = new UnitUserInfo();

		if ( uid >= 20000 ) {
			battleInfo.mAttackerUnitIndex = cc_unitUserInfo.GetUnitInfoIndex ( battleInfo.mTeamUnitEnemyInfo, uuid );
			battleInfo.mAttackerUnit = battleInfo.mTeamUnitEnemyInfo[battleInfo.mAttackerUnitIndex];
		} else {
			battleInfo.mAttackerUnitIndex = cc_unitUserInfo.GetUnitInfoIndex ( battleInfo.mTeamUnitUserInfo, uuid );
			battleInfo.mAttackerUnit = battleInfo.mTeamUnitUserInfo[battleInfo.mAttackerUnitIndex];
		}
	}

	/// <summary>
	/// mDefenderUnit is the whole team list; mDefenderUnitIndex picks one member, or is -1 for the
	/// whole team.
	/// </summary>
	void SetDefender ( BattleInfo battleInfo, List<UnitUserInfo> defenderUnitInfo ) {
		battleInfo.mDefenderUnit = defenderUnitInfo;
	}
	
	/// <summary>
	/// fm targets the attacker's own slot, fa and ea set -1 to mean every unit in the list, and any
	/// other type picks one living unit at random. For fm the list passed must be the attacker's
	/// own team, which SkillTarget's tables give.
	/// </summary>
	void SetDefenderIndex ( BattleInfo battleInfo, int defenderInitUnitInfoCount, List<UnitUserInfo> defenderUnitInfo, SkillTargetType skillTargetType ) {
		UnitUserInfo			cc_unitUserInfo = new UnitUserInfo();
		List<int>				cc_defenderUidList = new List<int>( defenderInitUnitInfoCount );

		if ( skillTargetType == SkillTargetType.fm ) {
			battleInfo.mDefenderUnitIndex = battleInfo.mAttackerUnitIndex;
		} else if ( skillTargetType == SkillTargetType.fa || skillTargetType == SkillTargetType.ea ) {
			battleInfo.mDefenderUnitIndex = -1;
		} else {
			// Collects the UUIDs of living units and picks one uniformly, so living UUIDs 5 and 9
			// each have a 50% chance; the UUID is then mapped back to its slot, and at least one
			// living unit is needed.
			for ( int index = 0; index < defenderInitUnitInfoCount; index++ ) {
				if ( defenderUnitInfo[index].mHp + ( defenderUnitInfo[index].mHpBase + defenderUnitInfo[index].mMHp ) > 0 ) {
					cc_defenderUidList.Add ( defenderUnitInfo[index].mUUID );
				}
			}
			battleInfo.mDefenderUnitIndex = cc_unitUserInfo.GetUnitInfoIndex ( defenderUnitInfo, cc_defenderUidList[UnityEngine.Random.Range( 0, cc_defenderUidList.Count )] );
		}
	}

	/// <summary>
	/// Chooses between a skill and a normal attack for every round after the first.
	/// </summary>
	void SetAttackType ( BattleInfo battleInfo ) {

		int							nextDefenderInitUnitInfoCount;
		List<UnitUserInfo>			nextDefenderUnitInfo;
		EquipBaseInfo				cc_equipBaseInfo = new EquipBaseInfo();
		SkillInfo					cc_skillInfo = new SkillInfo();

		int	skillID = cc_equipBaseInfo.GetSkillID ( mInitEquipBaseInfo, battleInfo.mAttackerUnit, mInitSkillInfo, false );
		cc_skillInfo = cc_skillInfo.GetSkillInfo ( mInitSkillInfo, skillID );
				
		// A normal attack is chosen when there is no skill (negative ID), the previous log entry
		// was a skill, the skill is p1, or a roll in 0..1 exceeds mProbability / 1000.
		if ( skillID < 0 || GetLastAttackTypeIsSkill() || cc_skillInfo.mCategory == SkillCategoryType.p1 || UnityEngine.Random.Range (0.0f, 1.0f) > cc_skillInfo.mProbability / 1000.0f ) {
			// Enemies hit the party and party members hit enemies, each time on one random living
			// target (type es).
			if ( battleInfo.mAttackerUnit.mUID >= 20000 ) {
				nextDefenderInitUnitInfoCount = mInitTeamUnitUserInfoCount;
				nextDefenderUnitInfo = battleInfo.mTeamUnitUserInfo;
			} else {
				nextDefenderInitUnitInfoCount = mInitTeamUnitEnemyInfoCount;
				nextDefenderUnitInfo = battleInfo.mTeamUnitEnemyInfo;
			}
			
			SetDefenderIndex (  battleInfo, nextDefenderInitUnitInfoCount, nextDefenderUnitInfo, SkillTargetType.es );
			SetDefender ( battleInfo, nextDefenderUnitInfo );

			SetNormalAttack( battleInfo );
		} else {
			battleInfo.mAttackType = AttackType.skill;
			battleInfo.mSkillID = cc_skillInfo.mSkillID;

			SetSkillAttack ( battleInfo, cc_skillInfo );
		}
	}

	/// <summary>
	/// Reads the newest log entry, which is the action before the one being built, because the new
	/// BattleInfo is appended only later.
	/// </summary>
	bool GetLastAttackTypeIsSkill () {
		if ( mBattleList[mBattleList.Count - 1].mAttackType == AttackType.skill ) return true;
		return false;
	}

	/// <summary>
	/// Attack is strength, ×1.2 from slot 0, plus level, times a random 0.8 to 1.2, times the
	/// attribute factor. Example: strength 50 in slot 0 gives 60, level 10 gives 70, a roll of 1.0
	/// keeps 70, and factor 1.5 gives 105.
	/// </summary>
	void SetNormalAttack( BattleInfo battleInfo ) {
		// ATTACKER
		battleInfo.mAttackValue = (float)( battleInfo.mAttackerUnit.mStrBase + battleInfo.mAttackerUnit.mStr );
		if ( battleInfo.mAttackerUnitIndex == 0 ) {							// 前衛補正
			battleInfo.mAttackValue = battleInfo.mAttackValue * 1.2f;
		}
		battleInfo.mAttackValue += (float)( battleInfo.mAttackerUnit.mLv );			// 攻撃者のレベルで加算
		battleInfo.mAttackValue *= UnityEngine.Random.Range( 0.8f, 1.2f );

		// The loop looks for the attacker's attribute row; if the table has none, no attribute
		// factor is applied.
		foreach (AttributeType key in mAttributeAttackTable.Keys) {												// 属性補正
			if ( key == battleInfo.mAttackerUnit.mAttribute ) {
				// Attribute values are used as 1-based columns, so attribute 1 reads column 0.
				int index = (int)battleInfo.mDefenderUnit[battleInfo.mDefenderUnitIndex].mAttribute - 1;
				float	attributeCorrection = mAttributeAttackTable[key][index];
				battleInfo.mAttackValue = battleInfo.mAttackValue * attributeCorrection;		
				break;
			}
		}

		// DEFENDER

		int mTempDef = battleInfo.mDefenderUnit[battleInfo.mDefenderUnitIndex].mDefBase + battleInfo.mDefenderUnit[battleInfo.mDefenderUnitIndex].mDef;

		// Defense is built like attack without the attribute factor: defense 40 in slot 0 gives
		// 48, level 10 makes it 58, then the 0.8 to 1.2 roll.
		battleInfo.mDefenderValue = (float)mTempDef;	// 基礎防御値

		if ( battleInfo.mDefenderUnitIndex == 0 ) {						// 前衛補正
			battleInfo.mDefenderValue = battleInfo.mDefenderValue * 1.2f;
		}

		battleInfo.mDefenderValue += (float)( battleInfo.mDefenderUnit[battleInfo.mDefenderUnitIndex].mLv );

		battleInfo.mDefenderValue *= UnityEngine.Random.Range( 0.8f, 1.2f );

		// CRITICAL
		float	random = UnityEngine.Random.Range ( 0.0f, 1.0f );
		float	missProb;
		float	criticalProb;

		// Miss
		int	mTempDxB = battleInfo.mAttackerUnit.mDexBase + battleInfo.mAttackerUnit.mDex;
		int mTempTDxB = battleInfo.mDefenderUnit[battleInfo.mDefenderUnitIndex].mDexBase + battleInfo.mDefenderUnit[battleInfo.mDefenderUnitIndex].mDex;

		// Miss chance from attacker dex D and target dex T is 0.05 when 4T ≤ D, 0.9 when T ≥ 4D,
		// otherwise 0.2 × (1 − (D − T)/D). With D 100: T 50 gives 0.1, T 100 gives 0.2 and T 300
		// gives 0.6. One random draw taken above serves both the miss and critical tests.
		if ( 4 * mTempTDxB <= mTempDxB ) {
			missProb = 0.05f;
		} else if ( 4 * mTempTDxB > mTempDxB && mTempTDxB < 4 * mTempDxB ) {
			missProb = 0.2f * ( 1 - (float)( mTempDxB - mTempTDxB ) / mTempDxB );
		} else {
			missProb = 0.9f;
		}
		
		Func<float, float, float> mClculationFunc;
		// Modifiers are read under the attacker's key, so a p1 skill that changed a unit's entries
		// alters that unit's own chances when it attacks; the key exists because the constructor
		// seeded every unit.
		string unitInfoKey = battleInfo.mAttackerUnit.mUUID.ToString () + battleInfo.mAttackerUnit.mUID.ToString ( "D5" );
		mClculationFunc = Calculation.CalculationFunc ( battleInfo.mSkillEffectMissOperatorDic[unitInfoKey] );

		if ( mClculationFunc != null ) {
			missProb = mClculationFunc ( missProb, battleInfo.mSkillEffectMissDic[unitInfoKey] );
		}

		// Critical
		int	mTempLuc = battleInfo.mAttackerUnit.mLucBase + battleInfo.mAttackerUnit.mLuc;
		int	mTempTLuc = battleInfo.mDefenderUnit[battleInfo.mDefenderUnitIndex].mLucBase + battleInfo.mDefenderUnit[battleInfo.mDefenderUnitIndex].mLuc;

		// Critical chance from attacker luck L and target luck M is 0.3 × (1 − (L − M)/L) while M
		// < 2L, else 0: L 100 with M 50 gives 0.15, and with M 100 gives 0.3.
		if ( mTempTLuc < 2 * mTempLuc ) {
			criticalProb = 0.3f * ( 1 - (float)( mTempLuc - mTempTLuc ) / mTempLuc );
		} else {
			criticalProb = 0.0f;
		}

		unitInfoKey = battleInfo.mAttackerUnit.mUUID.ToString () + battleInfo.mAttackerUnit.mUID.ToString ( "D5" );
		mClculationFunc = Calculation.CalculationFunc ( battleInfo.mSkillEffectCriticalOperatorDic[unitInfoKey] );

		if ( mClculationFunc != null ) {
			criticalProb = mClculationFunc ( criticalProb, battleInfo.mSkillEffectCriticalDic[unitInfoKey] );
		}

		// 上限設定
		if ( missProb < 0.0f ) missProb = 0.0f;
		// The clamps apply after the modifiers, so a modified chance stays within 0..0.9 for miss
		// and 0..0.6 for critical.
		if ( missProb > 0.9f ) missProb = 0.9f;
		if ( criticalProb < 0.0f ) criticalProb = 0.0f;
		if ( criticalProb > 0.6f ) criticalProb = 0.6f;
		
		// 判定
		if ( random >= 0.0f && random <= missProb ) {			// Miss
			// The draw falls into bands: up to missProb is a miss, the next criticalProb is a
			// critical that doubles attack, and the rest is a normal hit; with miss 0.1 and
			// critical 0.15, a draw of 0.2 is a critical.
			battleInfo.mAttackValue = 0.0f;
			battleInfo.mAttackType = AttackType.miss;
		} else if ( random > missProb && random <= missProb + criticalProb ) {	// Critical
			battleInfo.mAttackValue = battleInfo.mAttackValue * 2.0f;
			battleInfo.mAttackType = AttackType.critical;
		} else {																// Normal
			battleInfo.mAttackValue = battleInfo.mAttackValue * 1.0f;
			battleInfo.mAttackType = AttackType.normal;
		}

		// Damage is truncated attack minus truncated defense, floored at zero, and any zero-damage
		// hit is reported as a miss: attack 105.7 against defense 58.9 deals 47.
		battleInfo.mDamage = (int)battleInfo.mAttackValue - (int)battleInfo.mDefenderValue;
		
		if ( battleInfo.mDamage < 0 || battleInfo.mAttackType == AttackType.miss ) {
			battleInfo.mDamage = 0;
		}
		if ( battleInfo.mDamage == 0 ) {
			battleInfo.mAttackType = AttackType.miss;
		}

		// A normal attack subtracts the damage from the chosen target.
		UpdateHp ( battleInfo, battleInfo.mDefenderUnitIndex, "-", battleInfo.mDamage );
	}
	
	/// <summary>
	/// Target must be resolved first, because SetOperatorParam applies its effects through
	/// mDefenderUnit and mDefenderUnitIndex.
	/// </summary>
	void SetSkillAttack ( BattleInfo battleInfo, SkillInfo skillInfo ) {
		SkillTarget ( battleInfo, skillInfo );
		SetOperatorParam ( battleInfo, skillInfo );
	}

	/// <summary>
	/// Pairs a target type with the team list and slot count it resolves to.
	/// </summary>
	class SkillAttackInfo {

		public SkillAttackInfo ( SkillTargetType skillTargetType, int defenderInitUnitInfoCount, List<UnitUserInfo> defenderUnitInfo ) {
			mSkillTargetType = skillTargetType;
			mDefenderInitUnitInfoCount = defenderInitUnitInfoCount;
			mDefenderUnitInfo = defenderUnitInfo;
		}

		public SkillTargetType	mSkillTargetType { get; set; }
		public int				mDefenderInitUnitInfoCount { get; set; }
		public List<UnitUserInfo> mDefenderUnitInfo { get; set; }
	}

	/// <summary>
	/// Maps the skill's target type to a team seen from the attacker: f types resolve to the
	/// attacker's own team and e types to the opposing one, with the two tables mirrored for party
	/// and enemy attackers.
	/// </summary>
	void SkillTarget ( BattleInfo battleInfo, SkillInfo skillInfo ) {
		SkillTargetType			battleSkillTargetType;
		List<UnitUserInfo>		defenderUnitInfo = null;

		SkillAttackInfo[]		userAttack = new SkillAttackInfo[] {
									new SkillAttackInfo ( SkillTargetType.fs, mInitTeamUnitUserInfoCount, battleInfo.mTeamUnitUserInfo ),
									new SkillAttackInfo ( SkillTargetType.fa, mInitTeamUnitUserInfoCount, battleInfo.mTeamUnitUserInfo ),
									new SkillAttackInfo ( SkillTargetType.fm, mInitTeamUnitUserInfoCount, battleInfo.mTeamUnitUserInfo ),
									new SkillAttackInfo ( SkillTargetType.es, mInitTeamUnitEnemyInfoCount, battleInfo.mTeamUnitEnemyInfo ),
									new SkillAttackInfo ( SkillTargetType.ea, mInitTeamUnitEnemyInfoCount, battleInfo.mTeamUnitEnemyInfo ) };

		SkillAttackInfo[]		enemyAttack = new SkillAttackInfo[] {
									new SkillAttackInfo ( SkillTargetType.fs, mInitTeamUnitEnemyInfoCount, battleInfo.mTeamUnitEnemyInfo ),
									new SkillAttackInfo ( SkillTargetType.fa, mInitTeamUnitEnemyInfoCount, battleInfo.mTeamUnitEnemyInfo ),
									new SkillAttackInfo ( SkillTargetType.fm, mInitTeamUnitEnemyInfoCount, battleInfo.mTeamUnitEnemyInfo ),
									new SkillAttackInfo ( SkillTargetType.es, mInitTeamUnitUserInfoCount, battleInfo.mTeamUnitUserInfo ),
									new SkillAttackInfo ( SkillTargetType.ea, mInitTeamUnitUserInfoCount, battleInfo.mTeamUnitUserInfo ) };

		battleInfo.mSkillTargetType = skillInfo.mTarget;
		battleSkillTargetType = skillInfo.mTarget;

		// The loop stops at the first matching type; a type missing from the tables leaves
		// defenderUnitInfo null and reports an error.
		for ( int index = 0; index < userAttack.Length; index++ ) {
			if ( battleInfo.mAttackerUnit.mUID >= 20000 ) {
				if ( battleSkillTargetType == enemyAttack[index].mSkillTargetType ) {
					
					defenderUnitInfo = enemyAttack[index].mDefenderUnitInfo;
					SetDefenderIndex (  battleInfo, 
											enemyAttack[index].mDefenderInitUnitInfoCount, 
											enemyAttack[index].mDefenderUnitInfo, enemyAttack[index].mSkillTargetType );
					break;
				}
			} else {
				if ( battleSkillTargetType == userAttack[index].mSkillTargetType ) {
					defenderUnitInfo = userAttack[index].mDefenderUnitInfo;
					SetDefenderIndex (  battleInfo, 
											userAttack[index].mDefenderInitUnitInfoCount, 
											userAttack[index].mDefenderUnitInfo, userAttack[index].mSkillTargetType );
					break;
				}
			}
		}
		if ( defenderUnitInfo == null ) {
			CSBaseParam.mCSError.ErrorMessage( "一致するターゲットがない." );
			return;
		}
		
		SetDefender ( battleInfo, defenderUnitInfo );
	}
	
	/// <summary>
	/// Parses the skill's effect string and applies it. mParam must split on ':' into at least six
	/// fields (HP, Def, Str, Dex, Spd, Luc), and mCritical and mMiss are appended, giving eight
	/// tokens.
	/// </summary>
	void SetOperatorParam ( BattleInfo battleInfo, SkillInfo skillInfo ) {
		int						count;
		Func<float, float, float> mClculationFunc;
		string[]				singleOperatorParam = skillInfo.mParam.Split ( ':' );
		List<string>			strOpe = new List<string> () { singleOperatorParam[0], singleOperatorParam[1], singleOperatorParam[2], singleOperatorParam[3], singleOperatorParam[4], singleOperatorParam[5], skillInfo.mCritical, skillInfo.mMiss };
		float					mValue;

		count = strOpe.Count;
		// Each token becomes one operator character plus a number: "30" becomes "+30", "-30" stays
		// (subtract 30), "0.5" becomes "00.5" (operator "0", read as add) and "150%" becomes
		// "*1.5". Tokens already starting with + - * / or a digit are kept, and any other token,
		// or any whose tail is not a number, becomes "00", which adds zero.
		for ( int index = 0; index < count; index++ ) {
			if ( float.TryParse ( strOpe[index], out mValue ) ) {
				if ( strOpe[index].Substring ( 0, 1 ) == "0" ) {
					strOpe[index] = "0" + strOpe[index];
				} else if ( strOpe[index].Substring ( 0, 1 ) == "-" ) {
				} else {
					strOpe[index] = "+" + strOpe[index];
				}
			} else if ( strOpe[index].EndsWith ( "%" ) ) {
				strOpe[index] = strOpe[index].Substring ( 0, strOpe[index].Length - 1 );
				strOpe[index] = ( float.Parse ( strOpe[index] ) / 100 ).ToString ();
				strOpe[index] = "*" + strOpe[index];
			} else if ( float.TryParse ( strOpe[index].Substring ( 0, 1 ), out mValue ) 
				|| strOpe[index].Substring ( 0, 1 ) == "+"
				|| strOpe[index].Substring ( 0, 1 ) == "-"
				|| strOpe[index].Substring ( 0, 1 ) == "*"
				|| strOpe[index].Substring ( 0, 1 ) == "/" ) {
					//OK
			} else {
				strOpe[index] = "00";
			}
			if ( !float.TryParse ( strOpe[index].Substring ( 1 ), out mValue ) ) {
				strOpe[index] = "00";
			}
		}

		// Operator characters by token position; positions 6 and 7 hold the critical and miss
		// operators.
		battleInfo.mSkillEffectOperator = new List<string>() { strOpe[0].Substring( 0, 1 ), strOpe[1].Substring( 0, 1 ), strOpe[2].Substring( 0, 1 ), strOpe[3].Substring( 0, 1 ), strOpe[4].Substring( 0, 1 ), strOpe[5].Substring( 0, 1 ), strOpe[6].Substring( 0, 1 ), strOpe[7].Substring( 0, 1 ) };

		battleInfo.mSkillEffectHp =   float.Parse ( strOpe[0].Substring( 1 ) );
		battleInfo.mSkillEffectDef =  float.Parse ( strOpe[1].Substring( 1 ) );
		battleInfo.mSkillEffectStr =  float.Parse ( strOpe[2].Substring( 1 ) );
		battleInfo.mSkillEffectDex =  float.Parse ( strOpe[3].Substring( 1 ) );
		battleInfo.mSkillEffectSpd =  float.Parse ( strOpe[4].Substring( 1 ) );
		battleInfo.mSkillEffectLuc =  float.Parse ( strOpe[5].Substring( 1 ) );

		// p1 skills turn nonzero critical and miss values into lasting modifiers on the target, or
		// on each living target for whole-team skills, replacing earlier ones; SetNormalAttack
		// applies them to that unit's later attacks. Other skills only record the values on this
		// BattleInfo.
		if ( skillInfo.mCategory == SkillCategoryType.p1 ) {
			if ( float.Parse ( strOpe[6].Substring( 1 ) ) != 0.0f || float.Parse ( strOpe[7].Substring( 1 ) ) != 0.0f ) {
				if ( battleInfo.mDefenderUnitIndex < 0 ) {
					for ( int index = 0; index < battleInfo.mDefenderUnit.Count; index++ ) {
						if ( battleInfo.mDefenderUnit[index].mHp + ( battleInfo.mDefenderUnit[index].mHpBase + battleInfo.mDefenderUnit[index].mMHp ) <= 0 ) {
							continue;
						}

						string unitInfoKey = battleInfo.mDefenderUnit[index].mUUID.ToString () + battleInfo.mDefenderUnit[index].mUID.ToString ( "D5" );
						if ( float.Parse ( strOpe[6].Substring( 1 ) ) != 0.0f ) {
							battleInfo.mSkillEffectCriticalDic[unitInfoKey] = float.Parse ( strOpe[6].Substring( 1 ) );
							battleInfo.mSkillEffectCriticalOperatorDic[unitInfoKey] = battleInfo.mSkillEffectOperator[6];
						}
						if ( float.Parse ( strOpe[7].Substring( 1 ) ) != 0.0f ) {
							battleInfo.mSkillEffectMissDic[unitInfoKey] = float.Parse ( strOpe[7].Substring( 1 ) );
							battleInfo.mSkillEffectMissOperatorDic[unitInfoKey] = battleInfo.mSkillEffectOperator[7];
						}
					}
				} else {
					string unitInfoKey = battleInfo.mDefenderUnit[battleInfo.mDefenderUnitIndex].mUUID.ToString () + battleInfo.mDefenderUnit[battleInfo.mDefenderUnitIndex].mUID.ToString ( "D5" );
					if ( float.Parse ( strOpe[6].Substring( 1 ) ) != 0.0f ) {
						battleInfo.mSkillEffectCriticalDic[unitInfoKey] = float.Parse ( strOpe[6].Substring( 1 ) );
						battleInfo.mSkillEffectCriticalOperatorDic[unitInfoKey] = battleInfo.mSkillEffectOperator[6];
					}
					if ( float.Parse ( strOpe[7].Substring( 1 ) ) != 0.0f ) {
						battleInfo.mSkillEffectMissDic[unitInfoKey] = float.Parse ( strOpe[7].Substring( 1 ) );
						battleInfo.mSkillEffectMissOperatorDic[unitInfoKey] = battleInfo.mSkillEffectOperator[7];
					}
				}
			}
		} else {
			battleInfo.mSkillEffectCritical = float.Parse ( strOpe[6].Substring( 1 ) );
			battleInfo.mSkillEffectMiss = float.Parse ( strOpe[7].Substring( 1 ) );
		}

		// Whole-team skills (slot -1) apply the HP and stat effects to each living member, and
		// single-target skills to the chosen slot. Stats become op(current, value) truncated to
		// int, so Str 30 with "*1.5" becomes 45.
		if ( battleInfo.mDefenderUnitIndex < 0 ) {
			for ( int index = 0; index < battleInfo.mDefenderUnit.Count; index++ ) {
				if ( battleInfo.mDefenderUnit[index].mHp + ( battleInfo.mDefenderUnit[index].mHpBase + battleInfo.mDefenderUnit[index].mMHp ) <= 0 ) {
					continue;
				}

				// HP changes go through UpdateHp so that death handling and the team counts stay
				// consistent.
				mClculationFunc = Calculation.CalculationFunc ( battleInfo.mSkillEffectOperator[0] );
				if ( mClculationFunc != null ) {
					UpdateHp ( battleInfo, index, battleInfo.mSkillEffectOperator[0], battleInfo.mSkillEffectHp );
				}

				mClculationFunc = Calculation.CalculationFunc ( battleInfo.mSkillEffectOperator[1] );
				if ( mClculationFunc != null ) {
					battleInfo.mDefenderUnit[index].mDef = (int)( mClculationFunc ( (float)battleInfo.mDefenderUnit[index].mDef, battleInfo.mSkillEffectDef ) );
				}

				mClculationFunc = Calculation.CalculationFunc ( battleInfo.mSkillEffectOperator[2] );
				if ( mClculationFunc != null ) {
					battleInfo.mDefenderUnit[index].mStr = (int)( mClculationFunc ( (float)battleInfo.mDefenderUnit[index].mStr, battleInfo.mSkillEffectStr ) );
				}

				mClculationFunc = Calculation.CalculationFunc ( battleInfo.mSkillEffectOperator[3] );
				if ( mClculationFunc != null ) {
					battleInfo.mDefenderUnit[index].mDex = (int)( mClculationFunc ( (float)battleInfo.mDefenderUnit[index].mDex, battleInfo.mSkillEffectDex ) );
				}

				mClculationFunc = Calculation.CalculationFunc ( battleInfo.mSkillEffectOperator[4] );
				if ( mClculationFunc != null ) {
					battleInfo.mDefenderUnit[index].mSpd = (int)( mClculationFunc ( (float)battleInfo.mDefenderUnit[index].mSpd, battleInfo.mSkillEffectSpd ) );
				}

				mClculationFunc = Calculation.CalculationFunc ( battleInfo.mSkillEffectOperator[5] );
				if ( mClculationFunc != null ) {
					battleInfo.mDefenderUnit[index].mLuc = (int)( mClculationFunc ( (float)battleInfo.mDefenderUnit[index].mLuc, battleInfo.mSkillEffectLuc ) );
				}
			}
		} else {
			mClculationFunc = Calculation.CalculationFunc ( battleInfo.mSkillEffectOperator[0] );
			if ( mClculationFunc != null ) {
				UpdateHp ( battleInfo, battleInfo.mDefenderUnitIndex, battleInfo.mSkillEffectOperator[0], battleInfo.mSkillEffectHp );
			}

			mClculationFunc = Calculation.CalculationFunc ( battleInfo.mSkillEffectOperator[1] );
			if ( mClculationFunc != null ) {
				battleInfo.mDefenderUnit[battleInfo.mDefenderUnitIndex].mDef = (int)( mClculationFunc ( (float)battleInfo.mDefenderUnit[battleInfo.mDefenderUnitIndex].mDef, battleInfo.mSkillEffectDef ) );
			}

			mClculationFunc = Calculation.CalculationFunc ( battleInfo.mSkillEffectOperator[2] );
			if ( mClculationFunc != null ) {
				battleInfo.mDefenderUnit[battleInfo.mDefenderUnitIndex].mStr = (int)( mClculationFunc ( (float)battleInfo.mDefenderUnit[battleInfo.mDefenderUnitIndex].mStr, battleInfo.mSkillEffectStr ) );
			}

			mClculationFunc = Calculation.CalculationFunc ( battleInfo.mSkillEffectOperator[3] );
			if ( mClculationFunc != null ) {
				battleInfo.mDefenderUnit[battleInfo.mDefenderUnitIndex].mDex = (int)( mClculationFunc ( (float)battleInfo.mDefenderUnit[battleInfo.mDefenderUnitIndex].mDex, battleInfo.mSkillEffectDex ) );
			}

			mClculationFunc = Calculation.CalculationFunc ( battleInfo.mSkillEffectOperator[4] );
			if ( mClculationFunc != null ) {
				battleInfo.mDefenderUnit[battleInfo.mDefenderUnitIndex].mSpd = (int)( mClculationFunc ( (float)battleInfo.mDefenderUnit[battleInfo.mDefenderUnitIndex].mSpd, battleInfo.mSkillEffectSpd ) );
			}

			mClculationFunc = Calculation.CalculationFunc ( battleInfo.mSkillEffectOperator[5] );
			if ( mClculationFunc != null ) {
				battleInfo.mDefenderUnit[battleInfo.mDefenderUnitIndex].mLuc = (int)( mClculationFunc ( (float)battleInfo.mDefenderUnit[battleInfo.mDefenderUnitIndex].mLuc, battleInfo.mSkillEffectLuc ) );
			}
		}
	}

	/// <summary>
	/// Applies op(mHp, amount) to a living unit, keeping mHp at or below zero as an offset from
	/// full HP (mHpBase + mMHp). With base 100, bonus 20 and mHp 0, "-" 30 gives mHp -30, leaving
	/// 90. Dead units are ignored, so a death is counted only once.
	/// </summary>
	void UpdateHp ( BattleInfo battleInfo, int index, string Operator, float damage ) {
		if ( battleInfo.mDefenderUnit[index].mHp + ( battleInfo.mDefenderUnit[index].mHpBase + battleInfo.mDefenderUnit[index].mMHp ) > 0 ) {
			Func<float, float, float> mClculationFunc = Calculation.CalculationFunc ( Operator );
			if ( mClculationFunc == null ) {
				CSBaseParam.mCSError.ErrorMessage( "一致する符号がない." );
				return;
			}
			battleInfo.mDefenderUnit[index].mHp = (int)( mClculationFunc ( (float)battleInfo.mDefenderUnit[index].mHp, damage ) );
			// A nonzero amount that leaves mHp at zero or above resets it to zero, capping healing
			// at full: "+" 50 from -30 gives 20, which becomes 0.
			if ( damage != 0.0f && battleInfo.mDefenderUnit[index].mHp >= 0 ) {
				battleInfo.mDefenderUnit[index].mHp = 0;
			}
			// On death mHp is set so that effective HP is exactly zero (base 100 and bonus 20 give
			// -120), energy drops by 100 within -200..0, and the owning team's living count falls
			// by one, which MakeOneTurnBattle checks to end the battle.
			if ( battleInfo.mDefenderUnit[index].mHp + ( battleInfo.mDefenderUnit[index].mHpBase + battleInfo.mDefenderUnit[index].mMHp ) <= 0 ) {
				battleInfo.mDefenderUnit[index].mHp = -( battleInfo.mDefenderUnit[index].mHpBase + battleInfo.mDefenderUnit[index].mMHp );
				battleInfo.mDefenderUnit[index].mEnergy = Mathf.Clamp ( battleInfo.mDefenderUnit[index].mEnergy + -100, -200, 0 );

				if ( battleInfo.mDefenderUnit[index].mUID >= 20000 ) {//防御側が敵
					battleInfo.mTeamUnitEnemyInfoCount --;
					MissionEvent.MissionEventAction00018 ( battleInfo.mDefenderUnit[index].mAttribute );
				} else {
					battleInfo.mTeamUnitUserInfoCount --;
				}
			}
		}

	}


	// クリアー報酬
	void UpdateBattle() {
		// Settlement works from the last snapshot; these are the team counts at the end of the
		// battle.
		int	mLifeEnemyCount = mBattleList [mBattleList.Count - 1].mTeamUnitEnemyInfoCount;
		int	mLifeUserCount = mBattleList [mBattleList.Count - 1].mTeamUnitUserInfoCount;
		int	mAllEnemyExp = 0;

		// 撃破敵から得た経験値を算定
		for ( int index = 0; index < mInitTeamUnitEnemyInfoCount; index++ ) {
			// The pool is the sum of mExp over enemies whose effective HP is zero or less.
			if ( mBattleList [mBattleList.Count - 1].mTeamUnitEnemyInfo[index].mHp + (mBattleList[mBattleList.Count - 1].mTeamUnitEnemyInfo[index].mHpBase + mBattleList[mBattleList.Count - 1].mTeamUnitEnemyInfo[index].mMHp ) <= 0 ) {
				mAllEnemyExp += mBattleList [mBattleList.Count - 1].mTeamUnitEnemyInfo[index].mExp;
			}
		}

		// Party-size multiplier keyed by the starting party count, which must be 1 to 4; three
		// members double the pool.
		Dictionary<int, float>	mExpPrize = new Dictionary<int, float>() { 
													{1, 1.00f },
													{2, 1.50f},
													{3, 2.00f},
													{4, 2.50f}, };
		mAllEnemyExp = (int)( mAllEnemyExp * mExpPrize[mInitTeamUnitUserInfoCount] );

		// 勝敗によって得た経験値を算定
		if ( CSBaseParam.mLastBattleResult == LastBattleResultType.win ) {				// 全滅まで戦い切って勝利
			// A wipe-out win gives ×1.2 and drops, and a loss gives nothing. After ten rounds the
			// survivor counts decide: equal gives ×0.8, fewer gives ×0.4, and more gives ×1.0 with
			// drops. Each outcome bumps its own counter in mUserConfigInfo, and USR_BATTLE rises
			// for every settlement.
			mAllEnemyExp = (int)( mAllEnemyExp * 1.2f );
			ItemDrop ();
			int	usrWin = int.Parse ( CSBaseParam.mUserConfigInfo[UserConfigType.USR_WIN] );
			usrWin ++;
			CSBaseParam.mUserConfigInfo[UserConfigType.USR_WIN] = usrWin.ToString ();
		} else if ( CSBaseParam.mLastBattleResult == LastBattleResultType.lost ) {		// 全滅して敗北
			mAllEnemyExp = 0;
			int	usrAnnihilated = int.Parse ( CSBaseParam.mUserConfigInfo[UserConfigType.USR_ANNIHILATED] );
			usrAnnihilated ++;
			CSBaseParam.mUserConfigInfo[UserConfigType.USR_ANNIHILATED] = usrAnnihilated.ToString ();
		} else if ( mLifeUserCount == mLifeEnemyCount ) {									// 画面配置できる上限まで戦って生存数同等で引き分け
			mAllEnemyExp = (int)( mAllEnemyExp * 0.8f );
			int	usrDraw = int.Parse ( CSBaseParam.mUserConfigInfo[UserConfigType.USR_DRAW] );
			usrDraw ++;
			CSBaseParam.mUserConfigInfo[UserConfigType.USR_DRAW] = usrDraw.ToString ();
		} else if ( mLifeUserCount < mLifeEnemyCount ) {									// 画面配置できる上限まで戦って生存数の少なさで敗北
			mAllEnemyExp = (int)( mAllEnemyExp * 0.4f );
			int	usrLoseAtDraw = int.Parse ( CSBaseParam.mUserConfigInfo[UserConfigType.USR_LOSE_AT_DRAW] );
			usrLoseAtDraw ++;
			CSBaseParam.mUserConfigInfo[UserConfigType.USR_LOSE_AT_DRAW] = usrLoseAtDraw.ToString ();
		} else if ( mLifeUserCount > mLifeEnemyCount ) {									// 画面配置できる上限まで戦って生存数の多さで勝利
			mAllEnemyExp = (int)( mAllEnemyExp * 1.0f );
			ItemDrop ();
			int	usrWinAtDraw = int.Parse ( CSBaseParam.mUserConfigInfo[UserConfigType.USR_WIN_AT_DRAW] );
			usrWinAtDraw ++;
			CSBaseParam.mUserConfigInfo[UserConfigType.USR_WIN_AT_DRAW] = usrWinAtDraw.ToString ();
		}

		int	usrBattle = int.Parse ( CSBaseParam.mUserConfigInfo[UserConfigType.USR_BATTLE] );
		usrBattle ++;
		CSBaseParam.mUserConfigInfo[UserConfigType.USR_BATTLE] = usrBattle.ToString ();

		// With any survivor the pool is split by the starting party size, dead members included:
		// enemies worth 100 and 60 with three members give 160 × 2.0 = 320, ×1.2 on a win = 384, /
		// 3 = 128 each.
		if ( mLifeUserCount != 0 ) {
			mAllEnemyExp /= mInitTeamUnitUserInfoCount;
		}

		CSBaseParam.mEnemyExp = mAllEnemyExp;

		// ユーザーExpとLv処理
		int	mUsrExp = int.Parse ( (int.Parse ( CSBaseParam.mUserConfigInfo[UserConfigType.USR_EXP] ) + 
									(int)( mAllEnemyExp / 10.0f ) ).ToString () ); //経験値も 1/10 に修正
		// The player gains a tenth of the per-unit share, truncated (128 gives 12), and levels up
		// while experience reaches mNextExp for the current level, carrying the remainder: 95 + 12
		// = 107 against 100 gives one level with 7 left.
		int	mUsrLv = int.Parse ( CSBaseParam.mUserConfigInfo[UserConfigType.USR_LV] );

		while ( mUsrExp >= CSBaseParam.mNextExp[mUsrLv - 1] ) {
			mUsrExp -= CSBaseParam.mNextExp[mUsrLv - 1];
			mUsrLv ++;
		}
		CSBaseParam.mUserConfigInfo[UserConfigType.USR_EXP] = mUsrExp.ToString ();
		CSBaseParam.mUserConfigInfo[UserConfigType.USR_LV] = mUsrLv.ToString ();

		// 参加パーティーのexp/Hpを更新
		int	mTempACUnitInfoCount = mInitTeamUnitUserInfoCount;

		// Writes each participant's final HP and energy back to its record by UUID, whether it
		// survived or not.
		for ( int index = 0; index < mTempACUnitInfoCount; index++ ) {
			int	mTempUUID = mInitTeamUnitUserInfo[index].mUUID;

			// for encounted units
			mInitUnitUserInfo[mTempUUID].mHp = mBattleList [mBattleList.Count - 1].mTeamUnitUserInfo[index].mHp;
			mInitUnitUserInfo[mTempUUID].mEnergy = mBattleList [mBattleList.Count - 1].mTeamUnitUserInfo[index].mEnergy;

			// 敵を倒して得た経験値を加算するユニットの条件は生存していること
			if ( mBattleList [mBattleList.Count - 1].mTeamUnitUserInfo[index].mHp + ( mBattleList [mBattleList.Count - 1].mTeamUnitUserInfo[index].mHpBase + mBattleList [mBattleList.Count - 1].mTeamUnitUserInfo[index].mMHp ) > 0 ) {
				// Only survivors receive the share; each level gained resets mHp and mEnergy to
				// zero, and since mHp is an offset, zero means full HP.
				mInitUnitUserInfo[mTempUUID].mExp += mAllEnemyExp;

				while ( mInitUnitUserInfo[mTempUUID].mExp >= CSBaseParam.mNextExp[mInitUnitUserInfo[mTempUUID].mLv - 1] ) {
					mInitUnitUserInfo[mTempUUID].mExp -= CSBaseParam.mNextExp[mInitUnitUserInfo[mTempUUID].mLv - 1];
					mInitUnitUserInfo[mTempUUID].mLv ++;
					mInitUnitUserInfo[mTempUUID].mHp = 0;
					mInitUnitUserInfo[mTempUUID].mEnergy = 0;
				}
			}

			// 個別上限枠
			if ( mInitUnitUserInfo[mTempUUID].mLv >= 60 ) {
				// Level 60 is the cap, and a capped unit keeps no experience.
				mInitUnitUserInfo[mTempUUID].mLv = 60;
				mInitUnitUserInfo[mTempUUID].mExp = 0;
			}
		}

		// -1 is a negative team ID, which the constructor treats as a request to generate a team.
		CSBaseParam.mEnemyTeamID = -1;
		// Saves the unit table and the config table to their data files.
		new UnitUserInfo ().SaveUnitUserInfo ( CSBaseParam.mUnitUserInfo, "DataFile/User/UnitUserInfo_txt.bytes" );
		new UserConfigInfo().SaveUserConfigInfo ( CSBaseParam.mUserConfigInfo, "DataFile/User/UserConfigInfo_txt.bytes" );
	}

	/// <summary>
	/// Rolls drops for a win. Each item slot gets its own draw from 1 to 999 (the int Range upper
	/// bound is exclusive) against a per-mille chance, because addPercent is back at 0 on every
	/// pass; chance 300 drops on draws 1 to 300.
	/// </summary>
	void ItemDrop() {

		int								count;
		int								randomPercent;
		int								addPercent;
		List<int>						dropItem_Probability = new List<int> () {  mSpotEnemyInfo.mDropItemID1Probability, mSpotEnemyInfo.mDropItemID2Probability, mSpotEnemyInfo.mDropItemID3Probability };
		List<int>						dropItem_ID = new List<int> () {  mSpotEnemyInfo.mDropItemID1, mSpotEnemyInfo.mDropItemID2, mSpotEnemyInfo.mDropItemID3 };
		List<int>						dropItem_Count = new List<int> () {  mSpotEnemyInfo.mDropItemID1Count, mSpotEnemyInfo.mDropItemID2Count, mSpotEnemyInfo.mDropItemID3Count };

		count = dropItem_Probability.Count;
		for ( int index = 0; index < count; index++ ) {
			randomPercent = UnityEngine.Random.Range ( 1, 1000 );
			addPercent = 0;
			if ( dropItem_ID[index] > 0 && randomPercent >= addPercent + 1 && randomPercent <= dropItem_Probability[index] + addPercent ) {
				DropItemInfo.AddItem ( dropItem_ID[index], dropItem_Count[index] );
				MissionEvent.MissionEventAction00019 ( dropItem_ID[index], dropItem_Count[index] );
			}
			addPercent += dropItem_Probability[index];
		}

		DropUnitInfo										cc_dropUnitInfo = new DropUnitInfo ();
		List<DropUnitInfo>									dropUnitInfo;
		dropUnitInfo = cc_dropUnitInfo.GetDropUnitInfo ( CSBaseParam.mDropUnitInfo, mSpotEnemyInfo.mDropUID );
		// Unit drops share one draw across entries with stacked ranges: chances 100 and 200 cover
		// draws 1 to 100 and 101 to 300, so with non-negative chances at most one unit drops.
		randomPercent = UnityEngine.Random.Range ( 1, 1000 );
		addPercent = 0;
		count = dropUnitInfo.Count;
		for ( int index = 0; index < count; index++ ) {
			if ( dropUnitInfo[index].mUID > 0 && randomPercent >= addPercent + 1 && randomPercent <= (int)dropUnitInfo[index].mDropProbability + addPercent ) {
				DropItemInfo.AddItem ( dropUnitInfo[index].mUID, 1 );
				MissionEvent.MissionEventAction00012 ();
			}
			addPercent += (int)dropUnitInfo[index].mDropProbability;
		}
	}

	/// <summary>
	/// Maps operator characters to float functions for skill effects and the critical and miss
	/// modifiers.
	/// </summary>
	private class Calculation {
		public static Calculation[] calculationTable = new Calculation[] {
			new Calculation ( "+", 	new Func<float, float, float> ( Summation ) ),
			new Calculation ( "-", 	new Func<float, float, float> ( Difference ) ),
			new Calculation ( "*", 	new Func<float, float, float> ( Product ) ),
			new Calculation ( "/", 	new Func<float, float, float> ( Quotient ) )
		};

		public Calculation() {}
		Calculation( string Operator, Func<float, float, float> calculationFunc ) {
			mOperator = Operator;
			mClculationFunc = calculationFunc;
		}

		private static float Summation ( float x, float y ) {
			return x + y;
		}
		private static float Difference ( float x, float y ) {
			return x - y;
		}
		private static float Product ( float x, float y ) {
			return x * y;
		}
		private static float Quotient ( float x, float y ) {
			return x / y;
		}

		public string	mOperator { get; set; }
		public Func<float, float, float> mClculationFunc { get; set; }

		/// <summary>
		/// Operator "0", produced for tokens written with a leading zero, is treated as "+". An
		/// unknown operator reports an error and returns null, and SetNormalAttack and
		/// SetOperatorParam then skip that effect.
		/// </summary>
		public static Func<float, float, float> CalculationFunc ( string Operator ) {
			if ( Operator == "0" ) {
				Operator = "+";
			}
			for ( int index = 0; index < calculationTable.Length; index++ ) {
				if ( calculationTable[index].mOperator == Operator ) {
					return calculationTable[index].mClculationFunc;
				}
			}
			CSBaseParam.mCSError.ErrorMessage( "Operatorに対応する計算関数が見つからなかった." );
			return null;
		}
	}

}
