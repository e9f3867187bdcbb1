// Game B (VOCADOL CHRONICLE): the rules the jobs rest on, called through the game's own code on the master and user data
// that the game itself loads (booted once per class through the Player, then the code is called directly).
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace GameB
{
	public class ChronicleBoot
	{
		public ChronicleBoot()
		{
			Play.Boot("chronicle");
			Assert.Contains("screen: opening", Play.Run("until 800002 60"));   // the opening screen shown (its start button), not only named
		}
	}

	public class RulesTests : IClassFixture<ChronicleBoot>
	{
		const string UnitFile = "DataFile/User/UnitUserInfo_txt.bytes";
		static Dictionary<int, UnitUserInfo> Units { get { return CSBaseParam.mUnitUserInfo; } }
		static int Config(UserConfigType t) { return int.Parse(CSBaseParam.mUserConfigInfo[t]); }

		// a unit of the player back to its shipped state: full HP and energy, no gains, no level
		static UnitUserInfo Fresh(int uuid)
		{
			UnitUserInfo u = Units[uuid];
			u.mLv = 1; u.mExp = 0; u.mHp = 0; u.mEnergy = 0; u.mStatus = UnitUserStatusType.normal;
			u.mMHp = u.mDef = u.mStr = u.mDex = u.mSpd = u.mLuc = 0;
			u.mRareRank = CSBaseParam.mUnitBaseInfo[u.mUID].mRareRank;
			return u;
		}

		static CSBattleInfo Battle(params int[] team)
		{
			var uuids = team.Concat(Enumerable.Repeat(0, 4 - team.Length)).ToList();
			var battle = new CSBattleInfo(new List<int>(), uuids, CSBaseParam.mUnitEnemyInfo, Units, CSBaseParam.mUnitBaseInfo,
				CSBaseParam.mEquipBaseInfo, CSBaseParam.mSkillInfo, CSBaseParam.mAttributeAttackTable, CSBaseParam.mSpotEnemyInfo, 1);
			battle.BattleStart();
			return battle;
		}

		// catches: wrong win/lose decision, result counters, exp split/bonus (×1.5 for 2 units, ×1.2 on a win, 1/10 to the player),
		// level-up by the exp table, energy/HP carried back to the saved units after a defeat
		[Fact]
		public void Battle_WinGivesSplitExpAndLevels_DefeatLeavesUnitsDownAndExhausted()
		{
			foreach (UnitUserInfo e in CSBaseParam.mUnitEnemyInfo.Values) { e.mStr = 0; e.mExp = 100; }
			Fresh(1).mStr = 500; Fresh(2).mStr = 500;
			int win = Config(UserConfigType.USR_WIN), battles = Config(UserConfigType.USR_BATTLE), userExp = Config(UserConfigType.USR_EXP);
			CSBattleInfo won = Battle(1, 2);
			Assert.Equal(LastBattleResultType.win, CSBaseParam.mLastBattleResult);
			Assert.All(won.mBattleList.Last().mTeamUnitEnemyInfo, e => Assert.True(e.mHp + e.mHpBase + e.mMHp <= 0));
			Assert.Equal(win + 1, Config(UserConfigType.USR_WIN));
			Assert.Equal(battles + 1, Config(UserConfigType.USR_BATTLE));
			// 2 enemies × 100 exp × 1.5 (two units) × 1.2 (win) / 2 units = 180 each: Lv1→4 (20+40+60), 60 left
			Assert.Equal(180, CSBaseParam.mEnemyExp);
			Assert.Equal(4, Units[1].mLv); Assert.Equal(60, Units[1].mExp);
			Assert.Equal(userExp + 18, Config(UserConfigType.USR_EXP));

			foreach (UnitUserInfo e in CSBaseParam.mUnitEnemyInfo.Values) e.mStr = 2000;
			UnitUserInfo weak = Fresh(1);
			weak.mHp = -(weak.mHpBase - 1);
			int lost = Config(UserConfigType.USR_ANNIHILATED);
			Battle(1);
			Assert.Equal(LastBattleResultType.lost, CSBaseParam.mLastBattleResult);
			Assert.Equal(lost + 1, Config(UserConfigType.USR_ANNIHILATED));
			Assert.Equal(-weak.mHpBase, Units[1].mHp);
			Assert.Equal(-200, Units[1].mEnergy);
			Assert.Equal(1, Units[1].mLv); Assert.Equal(0, Units[1].mExp);
			var saved = new Dictionary<int, UnitUserInfo>();
			new UnitUserInfo().CreateUnitUserInfo(saved, CSBaseParam.mUnitBaseInfo, UnitFile, (int)CreateUnitFlag.user).MoveNext();
			Assert.Equal(-200, saved[1].mEnergy);
			foreach (UnitUserInfo e in CSBaseParam.mUnitEnemyInfo.Values) { e.mStr = 0; e.mExp = 0; }
		}

		static CSUnitReinforcementDetailObject Reinforcement(UnitUserInfo target, params int[] materials)
		{
			var detail = (CSUnitDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitDetail];
			var reinforce = ((CSUnitReinforcementDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitReinforcementDetail])
				.mUnitReinforcementDetailSet.mUnitReinforcementDetailObject;
			detail.mUnitObject = ((CSVerticalUnitListScreen)CSListView.mScrollListDic[ListViewID.verticalUnitListScreen])
				.mTeamContainerSetUnitList.mTeamSetList[0].mUnitContainerList[0].mUnitObject;
			detail.mUnitObject.mUnitUserInfo = target;
			reinforce.mTeamInfo.mUUIDList = materials.Concat(Enumerable.Repeat(0, 4 - materials.Length)).ToList();
			reinforce.UpdateStatusValue();
			return reinforce;
		}

		static int Compose(int uuid, int stat) { return int.Parse(Units[uuid].mCompose.Split(':')[stat]); }

		// catches: the cap row chosen by the wrong level band (20/40/60/80/99), the offered gain not the sum of the materials'
		// compose values (hp:def:str:dex:spd:luc) or taken from the empty slots
		[Fact]
		public void Reinforce_CapRowByLevelBandAndGainSummedFromMaterials()
		{
			var rule = new UnitReinforcementInfo();
			Assert.Equal(1020, rule.GetCorrespondenceID(new UnitUserInfo { mUID = 1, mLv = 20 }));
			Assert.Equal(1040, rule.GetCorrespondenceID(new UnitUserInfo { mUID = 1, mLv = 21 }));
			Assert.Equal(2099, rule.GetCorrespondenceID(new UnitUserInfo { mUID = 2, mLv = 81 }));
			UnitUserInfo gain = Reinforcement(Fresh(1), 2, 3).mReinforcementDiffInfo;
			Assert.Equal(new[] { gain.mMHp, gain.mDef, gain.mStr, gain.mDex, gain.mSpd, gain.mLuc },
				Enumerable.Range(0, 6).Select(i => Compose(2, i) + Compose(3, i)));
		}

		// catches: gains not among the fixed factors (1, 0.7, 0.5, 0), gains beyond the cap row, stats already at the cap raised,
		// materials not used up
		[Fact]
		public void Reinforce_EnterAppliesFactorsWithinCapsAndUsesUpMaterials()
		{
			UnitUserInfo target = Fresh(1);
			UnitReinforcementInfo cap = CSBaseParam.mUnitReinforcementInfo[new UnitReinforcementInfo().GetCorrespondenceID(target)];
			target.mMHp = cap.mMHp - 1; target.mStr = cap.mStr;
			var kept = new[] { 2, 3 }.Select(m => { var c = new UnitUserInfo(); c.CopyUnitUserInfo(c, Units[m]); return c; }).ToList();
			CSUnitReinforcementDetailObject reinforce = Reinforcement(target, 2, 3);
			try { reinforce.EnterButtonTapActionCallback(null); }
			finally { foreach (UnitUserInfo c in kept) if (!Units.ContainsKey(c.mUUID)) Units[c.mUUID] = c; else c.mUUID = -c.mUUID; }
			Assert.All(kept, c => Assert.True(c.mUUID > 0, "material " + -c.mUUID + " kept"));
			Assert.Equal(cap.mStr, target.mStr);
			Assert.Equal(0, reinforce.mReinforcementDiffInfo.mStr);
			Assert.Contains(target.mMHp, new[] { cap.mMHp - 1, cap.mMHp });
			Assert.Equal(target.mMHp - (cap.mMHp - 1), reinforce.mReinforcementDiffInfo.mMHp);
			Assert.Contains(target.mDef, new[] { 1f, 0.7f, 0.5f, 0f }.Select(f => (int)((Compose(2, 1) + Compose(3, 1)) * f)));
		}

		// catches: rank weights (light coins shift the draw away from the failed "gold" rank), pieces of another weapon or rank
		[Fact]
		public void Compose_RankIsDrawnByLightCoinWeightsAmongTheChosenWeapon()
		{
			Func<int, WeaponType, Dictionary<int, int>> draw = (light, weapon) => Enumerable.Range(0, 3000)
				.Select(i => ComposeEquipInfo.Process(weapon, light, 0)).GroupBy(x => x).ToDictionary(g => g.Key, g => g.Count());
			var none = draw(0, WeaponType.sword);
			Assert.All(none.Keys, id => Assert.True(id == -1 || CSBaseParam.mEquipBaseInfo[id].mWeapon == WeaponType.sword));
			Assert.InRange(none[-1] / 3000.0, 0.25, 0.35);        // gold 300 of 1000: no piece
			Assert.InRange(none[30001] / 3000.0, 0.60, 0.70);     // purple 649: rank 0
			var three = draw(3, WeaponType.sword);
			Assert.False(three.ContainsKey(-1));                  // gold 0 with three light coins
			Assert.InRange(three[30002] / 3000.0, 0.16, 0.24);    // white 200: rank 1
			Assert.InRange(three[30003] / 3000.0, 0.08, 0.14);    // blue 106: rank 2
			Assert.All(draw(3, WeaponType.archery).Keys, id => Assert.True(id == -1 || id == 30005));
		}

		// catches: an expedition settled before its time, the success roll (team energy), a compulsory character not checked,
		// a completed expedition not counted or not releasing the next one, rewards never given, the team not brought home
		[Fact]
		public void Expedition_SettlesWhenDueBySuccessRollAndCompulsoryMembers()
		{
			CSTransit.Transition(TransitionID.expedition);
			var screen = (CSExpeditionScreen)CSCommonScreen.mCommonScreenDic[TransitionID.expedition];
			Dictionary<int, ExpeditionUserInfo> exp = CSBaseParam.mExpeditionUserInfo;
			ExpeditionUserInfo first = exp[1];
			Action<int, int[], TimeSpan> send = (id, team, due) =>
			{
				foreach (int u in team) Fresh(u).mStatus = UnitUserStatusType.expedition;
				CSBaseParam.mExpeditionTeamInfo[0].mUUIDList = team.Concat(Enumerable.Repeat(0, 4 - team.Length)).ToList();
				ExpeditionUserInfo info = new ExpeditionUserInfo().GetNewExpeditionUserInfo(exp, id);
				info.mExpeditionState = ExpeditionStateType.expediting; info.mTeamID = 1;
				info.mCompleteDateTime = CSTimer.GetCompensationNowTime() + due;
			};

			send(1, new[] { 1, 2 }, TimeSpan.FromMinutes(5));
			screen.ConfirmExpedition(exp);
			Assert.Equal(ExpeditionStateType.expediting, first.mExpeditionState);

			int done = first.mCompleteCount;
			send(1, new[] { 1, 2 }, TimeSpan.FromMinutes(-1));
			screen.ConfirmExpedition(exp);
			Assert.Equal(ExpeditionStateType.complete, first.mExpeditionState);
			Assert.Equal(done + 1, first.mCompleteCount);
			Assert.Equal(ExpeditionStateType.ableStandby, exp[2].mExpeditionState);
			int given = 0;
			for (int i = 0; i < 20; i++)
			{
				send(1, new[] { 1, 2 }, TimeSpan.FromMinutes(-1));
				first.mExpeditionState = ExpeditionStateType.complete;
				first.mRewardItemID1Count = 30;     // counts are in tenths: up to 3
				screen.GetCompleteItem(1);
				given += DropItemInfo.DropItemInfoDic.Count;
			}
			Assert.Equal(ExpeditionStateType.able, first.mExpeditionState);
			Assert.Equal(UnitUserStatusType.normal, Units[1].mStatus);
			Assert.True(given > 0, "no reward in 20 completions");

			send(1, new[] { 1, 2 }, TimeSpan.FromMinutes(-1));
			Units[1].mEnergy = Units[2].mEnergy = -100;
			screen.ConfirmExpedition(exp);
			Assert.Equal(ExpeditionStateType.miss, first.mExpeditionState);

			send(2, new[] { 2, 3 }, TimeSpan.FromMinutes(-1));  // expedition 2 needs character 1
			screen.ConfirmExpedition(exp);
			Assert.Equal(ExpeditionStateType.miss, exp[2].mExpeditionState);
		}

		// catches: daily/weekly/monthly resets (only 101/201/301 re-opened, counts cleared, the 04:59 mark moved and saved),
		// counting by mission events, completion at the required count and the release of the next mission
		[Fact]
		public void Missions_CountCompleteReleaseAndResetByPeriod()
		{
			CSTransit.Transition(TransitionID.missionList);
			var screen = (CSMissionListScreen)CSCommonScreen.mCommonScreenDic[TransitionID.missionList];
			Dictionary<int, MissionUserInfo> m = CSBaseParam.mMissionUserInfo;
			foreach (int id in new[] { 1, 2, 101, 201, 301 }) new MissionUserInfo().GetNewMissionUserInfo(m, id);
			foreach (MissionUserInfo x in m.Values) { x.mMissionState = MissionStateType.disable; x.mRequiredCount = 0; }
			m[1].mMissionState = m[2].mMissionState = MissionStateType.requesting;
			CSTimer.mDateTimeMission = CSTimer.GetCompensationNowTime().AddHours(-1);

			MissionEvent.MissionEventAction00001();
			screen.ConfirmMission(m);
			Assert.Equal(MissionStateType.complete, m[1].mMissionState);
			Assert.Equal(MissionStateType.ableStandby, m[101].mMissionState);
			Assert.Equal(MissionStateType.requesting, m[2].mMissionState);

			DateTime old = CSTimer.GetCompensationNowTime().AddDays(-40);
			CSTimer.mDateTimeMission = old;
			m[2].mRequiredCount = 1;
			screen.ConfirmMission(m);
			foreach (int id in new[] { 101, 201, 301 }) Assert.Equal(MissionStateType.able, m[id].mMissionState);
			foreach (int id in new[] { 1, 2 }) Assert.Equal(MissionStateType.disable, m[id].mMissionState);
			Assert.All(m.Values, x => Assert.Equal(0, x.mRequiredCount));
			TimeSpan since = CSTimer.GetCompensationNowTime() - CSTimer.mDateTimeMission;
			Assert.InRange(since.TotalHours, 0, 24);
			Assert.Equal(59, CSTimer.mDateTimeMission.ToLocalTime().Minute);
			Assert.Contains(CSTimer.mDateTimeMission.ToString("s"), CSBaseParam.mUserConfigInfo[UserConfigType.USR_TIME]);

			// reset on Monday 1 June (the mark 04:59 that day), opened again on Tuesday 2 June: no second weekly or monthly reset
			TimeSpan shift = CSTimer.mTimeSpanDifference;
			CSTimer.mTimeSpanDifference = DateTime.UtcNow - new DateTime(2026, 6, 2, 10, 0, 0, DateTimeKind.Local).ToUniversalTime();
			CSTimer.mDateTimeMission = new DateTime(2026, 6, 1, 4, 59, 0, DateTimeKind.Local).ToUniversalTime();
			m[101].mRequiredCount = m[201].mRequiredCount = m[301].mRequiredCount = 1;
			screen.ConfirmMission(m);
			CSTimer.mTimeSpanDifference = shift;
			Assert.Equal(0, m[101].mRequiredCount);
			Assert.Equal(1, m[201].mRequiredCount);
			Assert.Equal(1, m[301].mRequiredCount);
		}

		// catches: treatment time (rarity minutes per HP lost), partial healing by the time left, release of healed units only
		// with the beds closed up
		[Fact]
		public void Treatment_TimeByRarityHealingByTimeLeftAndRelease()
		{
			UnitUserInfo n = Fresh(1), other = Fresh(2);
			n.mHp = -30;
			Assert.Equal(TimeSpan.FromMinutes(30), CSTreatmentScreen.GetRecoveryTime(n));
			n.mRareRank = RareRankType.r;
			Assert.Equal(TimeSpan.FromMinutes(60), CSTreatmentScreen.GetRecoveryTime(n));
			n.mRareRank = RareRankType.n;

			DateTime now = CSTimer.GetCompensationNowTime();
			CSTreatmentScreen.Recovery(n, now, now.AddMinutes(10));
			Assert.InRange(n.mHp, -11, -10);                      // 10 minutes left at 1 HP a minute
			CSTreatmentScreen.Recovery(n, now, now.AddMinutes(-1));
			Assert.Equal(0, n.mHp);

			other.mHp = -5;
			TreatmentSpaceInfo beds = CSBaseParam.mTreatmentSpaceInfo[0];
			beds.mTimeList = Enumerable.Repeat(now, 4).ToList();
			CSBaseParam.mUserConfigInfo[UserConfigType.USR_BED] = "2";
			beds.mUUIDList[0] = 1; beds.mUUIDList[1] = 2;
			n.mStatus = other.mStatus = UnitUserStatusType.treatment;
			Assert.Equal(1, CSTreatmentScreen.RemoveRecoveryUnit(beds));
			Assert.Equal(UnitUserStatusType.normal, n.mStatus);
			Assert.Equal(UnitUserStatusType.treatment, other.mStatus);
			Assert.Equal(new[] { 2, 0 }, beds.mUUIDList.Take(2));
			Assert.Equal(4, beds.mUUIDList.Count);
			beds.mUUIDList[0] = 0;
		}

		// catches: regeneration by whole 3-minute steps at the rarity rates, limits at full, units outside teams touched,
		// the regeneration clock not moved on by the time used
		[Fact]
		public void Regeneration_TeamsRecoverPerThreeMinutesByRarity()
		{
			foreach (int u in Units.Keys.ToList()) Fresh(u);
			CSBaseParam.mInvestigateTeamInfo[0].mUUIDList = new List<int> { 1, 2, 0, 0 };
			foreach (TeamInfo t in CSBaseParam.mInvestigateTeamInfo.Skip(1).Concat(CSBaseParam.mExpeditionTeamInfo))
				t.mUUIDList = new List<int> { 0, 0, 0, 0 };
			Units[1].mEnergy = -40; Units[1].mHp = -30;
			Units[2].mEnergy = -40; Units[2].mHp = -30; Units[2].mRareRank = RareRankType.sr;
			Units[3].mEnergy = -40; Units[3].mHp = -30;
			Units[1].mHp = -2;
			DateTime start = CSTimer.GetCompensationNowTime().AddMinutes(-10);
			CSTimer.mDateTimeST = start;
			CSTreatmentScreen.UpdateSTText();
			Assert.Equal(-31, Units[1].mEnergy); Assert.Equal(0, Units[1].mHp);      // n: +3/+3 a step, 3 steps, HP held at full
			Assert.Equal(-34, Units[2].mEnergy); Assert.Equal(-27, Units[2].mHp);    // sr: +2/+1 a step
			Assert.Equal(-40, Units[3].mEnergy); Assert.Equal(-30, Units[3].mHp);    // in no team
			Assert.Equal(start.AddMinutes(9), CSTimer.mDateTimeST);
			Units[2].mRareRank = RareRankType.n;
		}

		// catches: wrong order or tie-break of each unit sort, and a sort mode the sort button reaches but the sort cannot do
		[Fact]
		public void Sort_EveryModeOrdersUnitsAndEquipment()
		{
			var units = new Dictionary<int, UnitUserInfo>();
			foreach (UnitUserInfo u in Units.Values)
			{
				var c = new UnitUserInfo(); c.CopyUnitUserInfo(c, u); units[c.mUUID] = c;
				c.mMHp = c.mEquip1 = c.mEquip2 = c.mEquip3 = c.mEquip4 = 0;
			}
			UnitUserInfo a = units[1], b = units[2], c3 = units[3];
			a.mGetDate = "2026-01-02T00:00:00"; b.mGetDate = "2026-01-03T00:00:00"; c3.mGetDate = "2026-01-01T00:00:00";
			a.mLv = 5; b.mLv = 1; c3.mLv = 5;
			a.mEnergy = -10; b.mEnergy = 0; c3.mEnergy = -50;
			a.mRareRank = RareRankType.sr; b.mRareRank = RareRankType.n; c3.mRareRank = RareRankType.r;
			var sort = new CSSort();
			Func<SortTypeUnitList, int[]> order = t => sort.SortUnitList(units, t).Select(x => x.mUUID).ToArray();
			Assert.Equal(new[] { 2, 1, 3 }, order(SortTypeUnitList.getDateDescending));
			Assert.Equal(new[] { 3, 1, 2 }, order(SortTypeUnitList.getDateAscending));
			Assert.Equal(new[] { 1, 3, 2 }, order(SortTypeUnitList.levelDescending));   // tie by UID
			Assert.Equal(new[] { 2, 1, 3 }, order(SortTypeUnitList.leveAscending));
			Assert.Equal(new[] { 2, 1, 3 }, order(SortTypeUnitList.stDescending));
			Assert.Equal(new[] { 1, 3, 2 }, order(SortTypeUnitList.maxHpDescending));   // 100, 95, 90
			Assert.Equal(new[] { 1, 2, 3 }, order(SortTypeUnitList.charNameAscending));
			Assert.Equal(new[] { 1, 2, 3 }, order(SortTypeUnitList.attribute));         // fi, wi, ea
			Assert.Equal(new[] { 1, 3, 2 }, order(SortTypeUnitList.raritydDescending));
			Assert.Equal(new[] { 2, 3, 1 }, order(SortTypeUnitList.raritydAscending));
			// the sort buttons step through every mode of the enums (CSSystemSort): each must sort
			foreach (SortTypeUnitList t in Enum.GetValues(typeof(SortTypeUnitList))) Assert.Equal(3, order(t).Length);
			foreach (SortTypeTeamUnitBuild t in Enum.GetValues(typeof(SortTypeTeamUnitBuild))) sort.SortTeamUnitBuild(units, t);
			foreach (SortTypeReinforcementDetail t in Enum.GetValues(typeof(SortTypeReinforcementDetail))) sort.SortReinforcementDetail(units, t);
			var equips = CSBaseParam.mEquipUserInfo;
			Assert.Equal(equips.Values.OrderBy(e => e.mWeapon).Select(e => e.mWeapon),
				sort.SortEquipment(equips, SortTypeEquipment.weaponType).Select(e => e.mWeapon));
			Assert.Equal(equips.Keys.OrderByDescending(k => k), sort.SortEquipment(equips, SortTypeEquipment.getDateDescending).Select(e => e.mEUID));
			foreach (SortTypeEquipment t in Enum.GetValues(typeof(SortTypeEquipment))) Assert.Equal(equips.Count, sort.SortEquipment(equips, t).Count);
		}

		// catches: a field lost or shifted between save and load of the unit file, plain and encrypted (Rijndael-256, zero padding),
		// and the timers of USR_TIME not read back
		[Fact]
		public void UserFiles_RoundTripPlainAndEncrypted()
		{
			var units = new Dictionary<int, UnitUserInfo>();
			foreach (UnitUserInfo x in Units.Values) { var c = new UnitUserInfo(); c.CopyUnitUserInfo(c, x); units[c.mUUID] = c; }
			UnitUserInfo u = units[2];
			u.mStatus = UnitUserStatusType.treatment; u.mLv = 7; u.mExp = 33; u.mEnergy = -12; u.mHp = -9;
			u.mMHp = 1; u.mDef = 2; u.mStr = 3; u.mDex = 4; u.mSpd = 5; u.mLuc = 6; u.mEquip1 = 2; u.mEquip4 = 1; u.mLockFlag = 1;
			Func<UnitUserInfo, string> row = x => string.Join("|", x.mUUID, x.mUID, x.mStatus, x.mGetDate, x.mLv, x.mExp, x.mEnergy, x.mHp,
				x.mMHp, x.mDef, x.mStr, x.mDex, x.mSpd, x.mLuc, x.mEquip1, x.mEquip2, x.mEquip3, x.mEquip4, x.mLockFlag, x.mHpBase);
			foreach (bool encrypted in new[] { false, true })
			{
				CSBaseParam.EncryptionFlag = encrypted;
				try
				{
					new UnitUserInfo().SaveUnitUserInfo(units, UnitFile);
					Assert.Equal(encrypted, !System.IO.File.ReadAllText(UnityEngine.Application.persistentDataPath + "/" + UnitFile).Contains("\ttreatment\t"));   // unit 2 in plain text
					var loaded = new Dictionary<int, UnitUserInfo>();
					new UnitUserInfo().CreateUnitUserInfo(loaded, CSBaseParam.mUnitBaseInfo, UnitFile, (int)CreateUnitFlag.user).MoveNext();
					Assert.Equal(units.Values.Select(row).OrderBy(s => s), loaded.Values.Select(row).OrderBy(s => s));
				}
				finally { CSBaseParam.EncryptionFlag = false; }
			}

			DateTime mission = new DateTime(2026, 3, 1, 19, 59, 0, DateTimeKind.Utc), st = new DateTime(2026, 3, 2, 1, 2, 3, DateTimeKind.Utc);
			CSTimer.mDateTimeMission = mission; CSTimer.mDateTimeST = st;
			CSTimer.SaveDateTimeInfo();
			var config = new Dictionary<UserConfigType, string>();
			new UserConfigInfo().CreateUserConfigInfo(config, "DataFile/User/UserConfigInfo_txt.bytes");
			CSTimer.mDateTimeMission = CSTimer.mDateTimeST = default(DateTime);
			CSBaseParam.mUserConfigInfo[UserConfigType.USR_TIME] = config[UserConfigType.USR_TIME];
			CSTimer.LoadDateTimeInfo();
			Assert.Equal(mission, CSTimer.mDateTimeMission);
			Assert.Equal(st, CSTimer.mDateTimeST);
		}
	}
}
