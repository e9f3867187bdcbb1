/*
 * Plays the battle screen's attack animations. Each turn the attacker's unit container steps
 * forward and an activation effect plays on it. A shot effect then flies to one or more targets,
 * and an impact effect plus a variation effect (critical, miss, buff or debuff) play on each
 * target. Finally the attacker steps back and the battle screen is told to run the next turn. Each
 * stage is a prefab instance driven by an ExpandedAnimationInfo, and its end calls
 * CallbackAttackEffect, which picks the next stage by finding the finished object's ID in the
 * phase tables built by the constructor; targets are tied to effect objects by a string flag made
 * of the unit's UUID and five-digit UID. View(true) must run before any turn, since it reads the
 * turn index, unit containers and battle list and builds the cut-in containers that ExitParameter
 * later destroys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-battle state is kept in the private properties below, while the turn data is read from the
/// battle screen and the two list screens through the static screen dictionaries, so those screens
/// must be registered before any method here runs.
/// </summary>
public class CSBattleEffects : CSEffect
{
	//===============================
	// 定義
	//===============================
	public enum VariationEffectType
	{
		/// <summary>
		/// In this class these values serve as keys into mVariationEffectDic; the allPluses and
		/// allMinuses pair is chosen when a skill hits a whole side, and CallbackAttackEffect
		/// treats those two IDs specially so the turn advances once.
		/// </summary>
		miss			= 1,
		critical		= 2,
		pluses			= 11,
		minuses			= 12,
		allPluses		= 21,
		allMinuses		= 22,
	}

	//===============================
	// プロパティ
	//===============================
	private CSBattleInfo mBattleInfo { get; set; }
	/// <summary>
	/// Turn records of the current battle, indexed by mTurnIndex; each record names attacker and
	/// defender slot indexes, attack type, skill target type, skill ID, damage and, for skills, the
	/// operator list used to choose a buff or debuff effect.
	/// </summary>
	private List<BattleInfo> mBattleList { get; set; }
	/// <summary>
	/// Set only by UpdateParameter from the battle message index; every stage of the effect chain
	/// reads the record at this index, so a change while a chain is still running makes its later
	/// stages act on another turn's record.
	/// </summary>
	private int mTurnIndex { get; set; }
	/// <summary>
	/// Containers of the first team set on each side; the attacker and defender indexes in the turn
	/// records address slots in these two lists.
	/// </summary>
	private List<CSUnitContainer> mEnemyContainerList { get; set; }
	private List<CSUnitContainer> mUnitContainerList { get; set; }
	/// <summary>
	/// Built once per battle by InitParameter, one per initial unit of that side, and set back to
	/// null by ExitParameter so the next View rebuilds them for the next lineup.
	/// </summary>
	private List<CSUnitContainer> mCutInEnemyContainerList { get; set; }
	private List<CSUnitContainer> mCutInUnitContainerList { get; set; }
	/// <summary>
	/// Same lifetime as the portrait cut-in lists; each entry holds a skill-name label whose text
	/// is written just before it slides in.
	/// </summary>
	private List<CSSkillNameCutInContainer> mSkillNameCutInEnemyContainerList { get; set; }
	private List<CSSkillNameCutInContainer> mSkillNameCutInUnitContainerList { get; set; }
	/// <summary>
	/// Read from GameObjectInfo records in the constructor; when the cut-ins are placed only the z
	/// value is taken from these, while x and y come from the screen-edge offsets and each
	/// container's scale.
	/// </summary>
	private Vector3 mCutInEnemyInitContainerPosition { get; set; }
	private Vector3 mCutInUnitInitContainerPosition { get; set; }
	private Vector3 mSkillNameCutInEnemyInitContainerPosition { get; set; }
	private Vector3 mSkillNameCutInUnitInitContainerPosition { get; set; }

	//===============================
	// メンバ変数
	//===============================
	private Dictionary<GameObject, CSObject> mEffectObjectList;					//エフェクトオブジェクトリスト
	/// <summary>
	/// Effect IDs per weapon type and attack phase: the hundreds block marks the phase (000 weapon
	/// activation, 100 weapon shot, 200 weapon impact, 500, 600 and 700 the same three for skills)
	/// and the last two digits the weapon, 99 for all. CallbackAttackEffect tells the phases apart
	/// only by which table contains an ID, so the tables must not share IDs; -1 for none is in all
	/// six, and an object with that ID lands in the first branch tested, skill activation.
	/// </summary>
	public Dictionary<WeaponType, int> mActivateWeaponEffectDic;				//起動武器エフェクト管理ディクショナリー
	public Dictionary<WeaponType, int> mShootWeaponEffectDic;					//発射武器エフェクト管理ディクショナリー
	public Dictionary<WeaponType, int> mImpactWeaponEffectDic;					//命中武器エフェクト管理ディクショナリー
	public Dictionary<WeaponType, int> mActivateSkillEffectDic;					//起動スキルエフェクト管理ディクショナリー
	public Dictionary<WeaponType, int> mShootSkillEffectDic;					//発射スキルエフェクト管理ディクショナリー
	public Dictionary<WeaponType, int> mImpactSkillEffectDic;					//命中スキルエフェクト管理ディクショナリー
	/// <summary>
	/// Variation effects played on a target after an impact: miss and critical for weapon attacks,
	/// pluses or minuses for single-target skills and the all variants for whole-side skills.
	/// </summary>
	public Dictionary<VariationEffectType, int> mVariationEffectDic;			//変化エフェクト管理ディクショナリー
	/// <summary>
	/// Maps each battle result to a GameObjectInfo ID in the battle screen's object dictionary;
	/// InitParameter parks all three marks and FinalDisposition animates the one for the last
	/// result.
	/// </summary>
	private Dictionary<LastBattleResultType, int> mResultDic;					//バトル結果
	/// <summary>
	/// Prefab for every effect ID used by the tables above. An ID missing here makes SelfEffect and
	/// AttackEffect throw KeyNotFoundException, and a path that Resources.Load cannot find stores
	/// null, which SetEffectGameObjectInfo turns into an effect without a GameObject.
	/// </summary>
	public Dictionary<int, GameObject> mEffectGameObjectDic;					//戦闘エフェクトデータリスト
	/// <summary>
	/// Activation effect of the attack in progress, stored when its animation ends so that the
	/// matching impact branch can hide, unregister and delete it.
	/// </summary>
	private GameObjectInfo mActivateWeaponEffectGameObjectInfo;					//起動武器エフェクトゲームオブジェクト
	private GameObjectInfo mActivateSkillEffectGameObjectInfo;					//起動スキルエフェクトゲームオブジェクト
	public GameObject gameObject1;
	public GameObject gameObject2;
	public GameObject gameObject3;
	/// <summary>
	/// Static initializer, so the prefab is loaded once when the class is first used, independently
	/// of any instance.
	/// </summary>
	public static GameObject gameObjectPrefab1 = Resources.Load( "Prefab/Detonator Explosion Framework/Detonator-Ignitor" ) as GameObject;

	//================================================================================
	// コンストラクタ
	// 共通
	//================================================================================
	public CSBattleEffects() : base( null, "BattleEffects" )
	{
		GameObjectInfo gameObjectInfo;

		//起動武器エフェクト管理ディクショナリー BattleEffects
		this.mActivateWeaponEffectDic = new Dictionary<WeaponType, int>();
		// none maps to -1, whose prefab below is NullGameObject, so an attacker whose weapon type
		// resolves to none still gets an object for every phase.
		this.mActivateWeaponEffectDic.Add( WeaponType.none, -1 );
		this.mActivateWeaponEffectDic.Add( WeaponType.accessories, 600000 );
		this.mActivateWeaponEffectDic.Add( WeaponType.sword, 600001 );
		this.mActivateWeaponEffectDic.Add( WeaponType.greatsword, 600002 );
		this.mActivateWeaponEffectDic.Add( WeaponType.archery, 600003 );
		this.mActivateWeaponEffectDic.Add( WeaponType.scythes, 600004 );
		this.mActivateWeaponEffectDic.Add( WeaponType.lance, 600005 );
		this.mActivateWeaponEffectDic.Add( WeaponType.staff, 600006 );
		this.mActivateWeaponEffectDic.Add( WeaponType.grapple, 600007 );
		this.mActivateWeaponEffectDic.Add( WeaponType.gun, 600008 );
		this.mActivateWeaponEffectDic.Add( WeaponType.book, 600009 );
		this.mActivateWeaponEffectDic.Add( WeaponType.microphone, 600010 );
		this.mActivateWeaponEffectDic.Add( WeaponType.keyboard, 600011 );
		this.mActivateWeaponEffectDic.Add( WeaponType.guitar, 600012 );
		this.mActivateWeaponEffectDic.Add( WeaponType.all, 600099 );

		//発射武器エフェクト管理ディクショナリー BattleEffects
		this.mShootWeaponEffectDic = new Dictionary<WeaponType, int>();
		this.mShootWeaponEffectDic.Add( WeaponType.none, -1 );
		this.mShootWeaponEffectDic.Add( WeaponType.accessories, 600100 );
		this.mShootWeaponEffectDic.Add( WeaponType.sword, 600101 );
		this.mShootWeaponEffectDic.Add( WeaponType.greatsword, 600102 );
		this.mShootWeaponEffectDic.Add( WeaponType.archery, 600103 );
		this.mShootWeaponEffectDic.Add( WeaponType.scythes, 600104 );
		this.mShootWeaponEffectDic.Add( WeaponType.lance, 600105 );
		this.mShootWeaponEffectDic.Add( WeaponType.staff, 600106 );
		this.mShootWeaponEffectDic.Add( WeaponType.grapple, 600107 );
		this.mShootWeaponEffectDic.Add( WeaponType.gun, 600108 );
		this.mShootWeaponEffectDic.Add( WeaponType.book, 600109 );
		this.mShootWeaponEffectDic.Add( WeaponType.microphone, 600110 );
		this.mShootWeaponEffectDic.Add( WeaponType.keyboard, 600111 );
		this.mShootWeaponEffectDic.Add( WeaponType.guitar, 600112 );
		this.mShootWeaponEffectDic.Add( WeaponType.all, 600199 );

		//命中武器エフェクト管理ディクショナリー BattleEffects
		this.mImpactWeaponEffectDic = new Dictionary<WeaponType, int>();
		this.mImpactWeaponEffectDic.Add( WeaponType.none, -1 );
		this.mImpactWeaponEffectDic.Add( WeaponType.accessories, 600200 );
		this.mImpactWeaponEffectDic.Add( WeaponType.sword, 600201 );
		this.mImpactWeaponEffectDic.Add( WeaponType.greatsword, 600202 );
		this.mImpactWeaponEffectDic.Add( WeaponType.archery, 600203 );
		this.mImpactWeaponEffectDic.Add( WeaponType.scythes, 600204 );
		this.mImpactWeaponEffectDic.Add( WeaponType.lance, 600205 );
		this.mImpactWeaponEffectDic.Add( WeaponType.staff, 600206 );
		this.mImpactWeaponEffectDic.Add( WeaponType.grapple, 600207 );
		this.mImpactWeaponEffectDic.Add( WeaponType.gun, 600208 );
		this.mImpactWeaponEffectDic.Add( WeaponType.book, 600209 );
		this.mImpactWeaponEffectDic.Add( WeaponType.microphone, 600210 );
		this.mImpactWeaponEffectDic.Add( WeaponType.keyboard, 600211 );
		this.mImpactWeaponEffectDic.Add( WeaponType.guitar, 600212 );
		this.mImpactWeaponEffectDic.Add( WeaponType.all, 600299 );

		//起動スキルエフェクト管理ディクショナリー BattleEffects
		this.mActivateSkillEffectDic = new Dictionary<WeaponType, int>();
		this.mActivateSkillEffectDic.Add( WeaponType.none, -1 );
		this.mActivateSkillEffectDic.Add( WeaponType.accessories, 600500 );
		this.mActivateSkillEffectDic.Add( WeaponType.sword, 600501 );
		this.mActivateSkillEffectDic.Add( WeaponType.greatsword, 600502 );
		this.mActivateSkillEffectDic.Add( WeaponType.archery, 600503 );
		this.mActivateSkillEffectDic.Add( WeaponType.scythes, 600504 );
		this.mActivateSkillEffectDic.Add( WeaponType.lance, 600505 );
		this.mActivateSkillEffectDic.Add( WeaponType.staff, 600506 );
		this.mActivateSkillEffectDic.Add( WeaponType.grapple, 600507 );
		this.mActivateSkillEffectDic.Add( WeaponType.gun, 600508 );
		this.mActivateSkillEffectDic.Add( WeaponType.book, 600509 );
		this.mActivateSkillEffectDic.Add( WeaponType.microphone, 600510 );
		this.mActivateSkillEffectDic.Add( WeaponType.keyboard, 600511 );
		this.mActivateSkillEffectDic.Add( WeaponType.guitar, 600512 );
		this.mActivateSkillEffectDic.Add( WeaponType.all, 600599 );

		//発射スキルエフェクト管理ディクショナリー BattleEffects
		this.mShootSkillEffectDic = new Dictionary<WeaponType, int>();
		this.mShootSkillEffectDic.Add( WeaponType.none, -1 );
		this.mShootSkillEffectDic.Add( WeaponType.accessories, 600600 );
		this.mShootSkillEffectDic.Add( WeaponType.sword, 600601 );
		this.mShootSkillEffectDic.Add( WeaponType.greatsword, 600602 );
		this.mShootSkillEffectDic.Add( WeaponType.archery, 600603 );
		this.mShootSkillEffectDic.Add( WeaponType.scythes, 600604 );
		this.mShootSkillEffectDic.Add( WeaponType.lance, 600605 );
		this.mShootSkillEffectDic.Add( WeaponType.staff, 600606 );
		this.mShootSkillEffectDic.Add( WeaponType.grapple, 600607 );
		this.mShootSkillEffectDic.Add( WeaponType.gun, 600608 );
		this.mShootSkillEffectDic.Add( WeaponType.book, 600609 );
		this.mShootSkillEffectDic.Add( WeaponType.microphone, 600610 );
		this.mShootSkillEffectDic.Add( WeaponType.keyboard, 600611 );
		this.mShootSkillEffectDic.Add( WeaponType.guitar, 600612 );
		this.mShootSkillEffectDic.Add( WeaponType.all, 600699 );

		//命中スキルエフェクト管理ディクショナリー BattleEffects
		this.mImpactSkillEffectDic = new Dictionary<WeaponType, int>();
		this.mImpactSkillEffectDic.Add( WeaponType.none, -1 );
		this.mImpactSkillEffectDic.Add( WeaponType.accessories, 600700 );
		this.mImpactSkillEffectDic.Add( WeaponType.sword, 600701 );
		this.mImpactSkillEffectDic.Add( WeaponType.greatsword, 600702 );
		this.mImpactSkillEffectDic.Add( WeaponType.archery, 600703 );
		this.mImpactSkillEffectDic.Add( WeaponType.scythes, 600704 );
		this.mImpactSkillEffectDic.Add( WeaponType.lance, 600705 );
		this.mImpactSkillEffectDic.Add( WeaponType.staff, 600706 );
		this.mImpactSkillEffectDic.Add( WeaponType.grapple, 600707 );
		this.mImpactSkillEffectDic.Add( WeaponType.gun, 600708 );
		this.mImpactSkillEffectDic.Add( WeaponType.book, 600709 );
		this.mImpactSkillEffectDic.Add( WeaponType.microphone, 600710 );
		this.mImpactSkillEffectDic.Add( WeaponType.keyboard, 600711 );
		this.mImpactSkillEffectDic.Add( WeaponType.guitar, 600712 );
		this.mImpactSkillEffectDic.Add( WeaponType.all, 600799 );

		//変化エフェクト管理ディクショナリー BattleEffects
		this.mVariationEffectDic = new Dictionary<VariationEffectType, int>();
		this.mVariationEffectDic.Add( VariationEffectType.miss, 600801 );
		this.mVariationEffectDic.Add( VariationEffectType.critical, 600802 );
		this.mVariationEffectDic.Add( VariationEffectType.pluses, 600811 );
		this.mVariationEffectDic.Add( VariationEffectType.minuses, 600812 );
		this.mVariationEffectDic.Add( VariationEffectType.allPluses, 600821 );
		this.mVariationEffectDic.Add( VariationEffectType.allMinuses, 600822 );

		//バトル結果
		this.mResultDic = new Dictionary<LastBattleResultType, int>();	
		// These IDs are looked up in the battle screen's mGameObjectInfoDic, not in
		// mEffectGameObjectDic.
		this.mResultDic.Add( LastBattleResultType.win, 200021 );
		this.mResultDic.Add( LastBattleResultType.lost, 200022 );
		this.mResultDic.Add( LastBattleResultType.draw, 200023 );

		//戦闘エフェクトゲームオブジェクトリスト BattleEffects
		this.mEffectGameObjectDic = new Dictionary<int, GameObject>();
		// -1 and most variation IDs load the NullGameObject prefab; those stages still get an
		// object that can be animated and fire its callback, so the chain is not broken by them.
		this.mEffectGameObjectDic.Add( -1, Resources.Load( "Prefab/NullGameObject" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600000, Resources.Load( "Prefab/SimpleParticlePack/Flares/Flare04-ColorBurst" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600001, Resources.Load( "Prefab/SimpleParticlePack/Flares/Flare04-ColorBurst" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600002, Resources.Load( "Prefab/SimpleParticlePack/Flares/Flare04-ColorBurst" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600003, Resources.Load( "Prefab/SimpleParticlePack/Flares/Flare04-ColorBurst" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600004, Resources.Load( "Prefab/SimpleParticlePack/Flares/Flare04-ColorBurst" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600005, Resources.Load( "Prefab/SimpleParticlePack/Flares/Flare04-ColorBurst" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600006, Resources.Load( "Prefab/SimpleParticlePack/Flares/Flare04-ColorBurst" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600007, Resources.Load( "Prefab/SimpleParticlePack/Flares/Flare04-ColorBurst" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600008, Resources.Load( "Prefab/SimpleParticlePack/Flares/Flare04-ColorBurst" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600009, Resources.Load( "Prefab/SimpleParticlePack/Flares/Flare04-ColorBurst" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600010, Resources.Load( "Prefab/SimpleParticlePack/Flares/Flare04-ColorBurst" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600011, Resources.Load( "Prefab/SimpleParticlePack/Flares/Flare04-ColorBurst" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600012, Resources.Load( "Prefab/SimpleParticlePack/Flares/Flare04-ColorBurst" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600099, Resources.Load( "Prefab/SimpleParticlePack/Flares/Flare04-ColorBurst" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600100, Resources.Load( "Prefab/Small particle pack/Stars_update" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600101, Resources.Load( "Prefab/Small particle pack/Stars_update" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600102, Resources.Load( "Prefab/Small particle pack/Stars_update" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600103, Resources.Load( "Prefab/Small particle pack/Stars_update" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600104, Resources.Load( "Prefab/Small particle pack/Stars_update" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600105, Resources.Load( "Prefab/Small particle pack/Stars_update" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600106, Resources.Load( "Prefab/Small particle pack/Stars_update" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600107, Resources.Load( "Prefab/Small particle pack/Stars_update" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600108, Resources.Load( "Prefab/Small particle pack/Stars_update" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600109, Resources.Load( "Prefab/Small particle pack/Stars_update" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600110, Resources.Load( "Prefab/Small particle pack/Stars_update" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600111, Resources.Load( "Prefab/Small particle pack/Stars_update" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600112, Resources.Load( "Prefab/Small particle pack/Stars_update" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600199, Resources.Load( "Prefab/Small particle pack/Stars_update" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600200, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600201, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600202, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600203, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600204, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600205, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600206, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600207, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600208, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600209, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600210, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600211, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600212, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600299, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600500, Resources.Load( "Prefab/SimpleParticlePack/Flares/Flare04-ColorBurst" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600501, Resources.Load( "Prefab/SimpleParticlePack/Flares/Flare04-ColorBurst" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600502, Resources.Load( "Prefab/SimpleParticlePack/Flares/Flare04-ColorBurst" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600503, Resources.Load( "Prefab/SimpleParticlePack/Flares/Flare04-ColorBurst" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600504, Resources.Load( "Prefab/SimpleParticlePack/Flares/Flare04-ColorBurst" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600505, Resources.Load( "Prefab/SimpleParticlePack/Flares/Flare04-ColorBurst" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600506, Resources.Load( "Prefab/SimpleParticlePack/Flares/Flare04-ColorBurst" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600507, Resources.Load( "Prefab/SimpleParticlePack/Flares/Flare04-ColorBurst" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600508, Resources.Load( "Prefab/SimpleParticlePack/Flares/Flare04-ColorBurst" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600509, Resources.Load( "Prefab/SimpleParticlePack/Flares/Flare04-ColorBurst" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600510, Resources.Load( "Prefab/SimpleParticlePack/Flares/Flare04-ColorBurst" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600511, Resources.Load( "Prefab/SimpleParticlePack/Flares/Flare04-ColorBurst" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600512, Resources.Load( "Prefab/SimpleParticlePack/Flares/Flare04-ColorBurst" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600599, Resources.Load( "Prefab/SimpleParticlePack/Flares/Flare04-ColorBurst" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600600, Resources.Load( "Prefab/Small particle pack/Stars_update" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600601, Resources.Load( "Prefab/Small particle pack/Stars_update" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600602, Resources.Load( "Prefab/Small particle pack/Stars_update" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600603, Resources.Load( "Prefab/Small particle pack/Stars_update" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600604, Resources.Load( "Prefab/Small particle pack/Stars_update" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600605, Resources.Load( "Prefab/Small particle pack/Stars_update" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600606, Resources.Load( "Prefab/Small particle pack/Stars_update" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600607, Resources.Load( "Prefab/Small particle pack/Stars_update" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600608, Resources.Load( "Prefab/Small particle pack/Stars_update" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600609, Resources.Load( "Prefab/Small particle pack/Stars_update" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600610, Resources.Load( "Prefab/Small particle pack/Stars_update" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600611, Resources.Load( "Prefab/Small particle pack/Stars_update" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600612, Resources.Load( "Prefab/Small particle pack/Stars_update" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600699, Resources.Load( "Prefab/Small particle pack/Stars_update" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600700, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600701, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600702, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600703, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600704, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600705, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600706, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600707, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600708, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600709, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600710, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600711, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600712, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600799, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600801, Resources.Load( "Prefab/NullGameObject" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600802, Resources.Load( "Prefab/Elementals/Prefabs (Mobile)/Fire/Fireball" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600811, Resources.Load( "Prefab/NullGameObject" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600812, Resources.Load( "Prefab/NullGameObject" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600821, Resources.Load( "Prefab/NullGameObject" ) as GameObject );
		this.mEffectGameObjectDic.Add( 600822, Resources.Load( "Prefab/NullGameObject" ) as GameObject );

		// Registry of live effect objects keyed by GameObject; each delete path removes its entry
		// and ExitParameter clears what remains.
		this.mEffectObjectList = new Dictionary<GameObject, CSObject>();

		// Enemy-side records 200013 and 200028 and ally-side records 200011 and 200027 supply the
		// base positions for portrait and skill-name cut-ins.
		gameObjectInfo = GameObjectInfo.GetGameObjectInfo( 200013 );
		this.mCutInEnemyInitContainerPosition = new Vector3( gameObjectInfo.mPosX, gameObjectInfo.mPosY, gameObjectInfo.mPosZ );

		gameObjectInfo = GameObjectInfo.GetGameObjectInfo( 200011 );
		this.mCutInUnitInitContainerPosition = new Vector3( gameObjectInfo.mPosX, gameObjectInfo.mPosY, gameObjectInfo.mPosZ );

		gameObjectInfo = GameObjectInfo.GetGameObjectInfo( 200028 );
		this.mSkillNameCutInEnemyInitContainerPosition = new Vector3( gameObjectInfo.mPosX, gameObjectInfo.mPosY, gameObjectInfo.mPosZ );

		gameObjectInfo = GameObjectInfo.GetGameObjectInfo( 200027 );
		this.mSkillNameCutInUnitInitContainerPosition = new Vector3( gameObjectInfo.mPosX, gameObjectInfo.mPosY, gameObjectInfo.mPosZ );

		// Builds the root hierarchy and activates every child, then hides the root itself so
		// nothing is shown until View(true).
		this.CreateParentChildRelationship( this.mGameObjectInfo );
		this.SetActiveAll( true );
		this.SetActive( false );
	}

	//================================================================================
	// 表示設定
	// 共通
	//================================================================================
	public override void View( bool viewFlag )
	{
		//アクティブ設定
		this.SetActive( viewFlag );
		// Hiding stops here; showing refreshes the turn state first, then resets positions and
		// builds any cut-in containers that are still null.
		if( !viewFlag ) return;
		
		//パラメータ設定
		this.UpdateParameter();
		this.InitParameter();
	}

	//================================================================================
	// パラメータ更新
	// 共通
	//================================================================================
	public void UpdateParameter()
	{
		// Pulls the current turn index from the battle message and the first team set's containers
		// from both list screens; the casts throw InvalidCastException if the dictionaries hold
		// other screen types under these IDs.
		this.mTurnIndex = ( (CSBattleScreen)CSCommonScreen.mCommonScreenDic[ TransitionID.battle] ).mBattleMessage.mMessageIndex;
		this.mEnemyContainerList = ( (CSBattleEnemyListScreen)CSListView.mScrollListDic[ ListViewID.battleEnemyListScreen ] ).mTeamContainerSetEnemyList.mTeamSetList[0].mUnitContainerList;
		this.mUnitContainerList = ( (CSBattleUnitListScreen)CSListView.mScrollListDic[ ListViewID.battleUnitListScreen ] ).mTeamContainerSetUnitList.mTeamSetList[0].mUnitContainerList;
	}

	//================================================================================
	// 画面初期化
	// 共通
	//================================================================================
	private void InitParameter()
	{
		//画面全体
		{
			// Puts both team containers back at the positions their list screens recorded, which
			// undoes the off-screen slide started by FinalDisposition.
			this.UpdatePosition( ( (CSBattleEnemyListScreen)CSListView.mScrollListDic[ ListViewID.battleEnemyListScreen ] ).mTeamContainerSetEnemyList.mGameObjectInfoList[0], ( (CSBattleEnemyListScreen)CSListView.mScrollListDic[ ListViewID.battleEnemyListScreen ] ).mTeamContainerInitPosition );
			this.UpdatePosition( ( (CSBattleUnitListScreen)CSListView.mScrollListDic[ ListViewID.battleUnitListScreen ] ).mTeamContainerSetUnitList.mGameObjectInfoList[0], ( (CSBattleUnitListScreen)CSListView.mScrollListDic[ ListViewID.battleUnitListScreen ] ).mTeamContainerInitPosition );
		}

		//ユニットコンテナ
		{
			int i;
			// Four slots per side are assumed here; each slot container is returned to its
			// recorded local position so a step offset left over from an earlier turn does not
			// carry into this one.
			int max = 4;
			for( i = 0; i < max; i++ )
			{
				this.UpdateLocalPosition( ( (CSBattleEnemyListScreen)CSListView.mScrollListDic[ ListViewID.battleEnemyListScreen ] ).mTeamContainerSetEnemyList.mTeamSetList[0].mUnitContainerList[i].mGameObjectInfoList[0], ( (CSBattleEnemyListScreen)CSListView.mScrollListDic[ ListViewID.battleEnemyListScreen ] ).mUnitContainerInitLoacalPosition[i] );
				this.UpdateLocalPosition( ( (CSBattleUnitListScreen)CSListView.mScrollListDic[ ListViewID.battleUnitListScreen ] ).mTeamContainerSetUnitList.mTeamSetList[0].mUnitContainerList[i].mGameObjectInfoList[0], ( (CSBattleUnitListScreen)CSListView.mScrollListDic[ ListViewID.battleUnitListScreen ] ).mUnitContainerInitLoacalPosition[i] );
			}
		}

		//バトル情報
		{
			// The battle info and its turn list are taken fresh on every View, so a new battle's
			// data replaces the previous one.
			this.mBattleInfo = ( (CSBattleScreen)CSCommonScreen.mCommonScreenDic[ TransitionID.battle] ).mBattleInfo;
			this.mBattleList =  ( (CSBattleScreen)CSCommonScreen.mCommonScreenDic[ TransitionID.battle] ).mBattleInfo.mBattleList;
		}

		//カットインユニットコンテナ
		if( this.mCutInEnemyContainerList == null )
		{
			int i;
			// One cut-in per initial enemy unit. The response object is destroyed at once and the
			// portrait is corrected with the unit's UID. The container is then parked off the
			// right side with its centre at x 9.6 plus half its width and its top edge at y 5.4; a
			// lossyScale of 4 by 3 gives a centre of (11.6, 3.9).
			int max = this.mBattleInfo.mInitTeamUnitEnemyInfoCount;
			this.mCutInEnemyContainerList = new List<CSUnitContainer>();
			for( i = 0; i < max; i++ )
			{
				this.mCutInEnemyContainerList.Add( new CSUnitContainer( CSUnitContainer.mCutInEnemyContainerGameObjectIDList, CSUnit.mCutInUnitGameObjectIDList, this.mBattleInfo.mInitTeamUnitEnemyInfo[i] ) );
				UnityEngine.Object.Destroy( this.mCutInEnemyContainerList[i].mGameObjectInfoList[0].mResponseGameObject );
				this.mCutInEnemyContainerList[i].mGameObjectInfoList[0].mResponseGameObject = null;
				this.ImageCorrection( this.mCutInEnemyContainerList[i].mGameObjectInfoList[0], this.mBattleInfo.mInitTeamUnitEnemyInfo[i].mUID );
				this.UpdatePosition( this.mCutInEnemyContainerList[i].mGameObjectInfoList[0], new Vector3( 9.6f + this.mCutInEnemyContainerList[i].mGameObjectInfoList[0].mGameObject.transform.lossyScale.x / 2f, 5.4f - this.mCutInEnemyContainerList[i].mGameObjectInfoList[0].mGameObject.transform.lossyScale.y / 2f, this.mCutInEnemyInitContainerPosition.z ) );
				this.mCutInEnemyContainerList[i].CreateParentChildRelationship( this.mGameObjectInfo );
				CSGameObject.SetActiveAll( this.mCutInEnemyContainerList[i].mGameObjectInfoList[0].mGameObject, true );
			}
		}

		//カットインユニットコンテナ
		if( this.mCutInUnitContainerList == null )
		{
			int i;
			// Mirror of the enemy block on the left: the centre starts at -9.6 minus half the
			// width, so a later slide of one width leaves the left edge at -9.6 and the cut-in on
			// screen.
			int max = this.mBattleInfo.mInitTeamUnitUserInfoCount;
			this.mCutInUnitContainerList = new List<CSUnitContainer>();
			for( i = 0; i < max; i++ )
			{
				this.mCutInUnitContainerList.Add( new CSUnitContainer( CSUnitContainer.mCutInUnitContainerGameObjectIDList, CSUnit.mCutInUnitGameObjectIDList, this.mBattleInfo.mInitTeamUnitUserInfo[i] ) );
				UnityEngine.Object.Destroy( this.mCutInUnitContainerList[i].mGameObjectInfoList[0].mResponseGameObject );
				this.mCutInUnitContainerList[i].mGameObjectInfoList[0].mResponseGameObject = null;
				this.ImageCorrection( this.mCutInUnitContainerList[i].mGameObjectInfoList[0], this.mBattleInfo.mInitTeamUnitUserInfo[i].mUID );
				this.UpdatePosition( this.mCutInUnitContainerList[i].mGameObjectInfoList[0], new Vector3( -9.6f - this.mCutInUnitContainerList[i].mGameObjectInfoList[0].mGameObject.transform.lossyScale.x / 2f, 5.4f - this.mCutInUnitContainerList[i].mGameObjectInfoList[0].mGameObject.transform.lossyScale.y / 2f, this.mCutInUnitInitContainerPosition.z ) );
				this.mCutInUnitContainerList[i].CreateParentChildRelationship( this.mGameObjectInfo );
				CSGameObject.SetActiveAll( this.mCutInUnitContainerList[i].mGameObjectInfoList[0].mGameObject, true );
			}
		}

		//カットインスキル名コンテナ
		if( this.mSkillNameCutInEnemyContainerList == null )
		{
			int i;
			// Skill-name cut-ins start with empty text, and SkillNameCutInEffect writes the skill
			// name into one just before sliding it in.
			int max = this.mBattleInfo.mInitTeamUnitEnemyInfoCount;
			this.mSkillNameCutInEnemyContainerList = new List<CSSkillNameCutInContainer>();
			for( i = 0; i < max; i++ )
			{
				this.mSkillNameCutInEnemyContainerList.Add( new CSSkillNameCutInContainer( CSSkillNameCutInContainer.mSkillNameCutInContainerGameObjectIDList, CSSkillNameCutIn.mSkillNameCutInGameObjectIDList, string.Empty ) );
				UnityEngine.Object.Destroy( this.mSkillNameCutInEnemyContainerList[i].mGameObjectInfoList[0].mResponseGameObject );
				this.mSkillNameCutInEnemyContainerList[i].mGameObjectInfoList[0].mResponseGameObject = null;
				this.UpdatePosition( this.mSkillNameCutInEnemyContainerList[i].mGameObjectInfoList[0], new Vector3( 9.6f + this.mSkillNameCutInEnemyContainerList[i].mGameObjectInfoList[0].mGameObject.transform.lossyScale.x / 2f, 5.4f - this.mSkillNameCutInEnemyContainerList[i].mGameObjectInfoList[0].mGameObject.transform.lossyScale.y / 2f, this.mSkillNameCutInEnemyInitContainerPosition.z ) );
				this.mSkillNameCutInEnemyContainerList[i].CreateParentChildRelationship( this.mGameObjectInfo );
				CSGameObject.SetActiveAll( this.mSkillNameCutInEnemyContainerList[i].mGameObjectInfoList[0].mGameObject, true );
			}
		}

		//カットインスキル名コンテナ
		if( this.mSkillNameCutInUnitContainerList == null )
		{
			int i;
			int max = this.mBattleInfo.mInitTeamUnitUserInfoCount;
			this.mSkillNameCutInUnitContainerList = new List<CSSkillNameCutInContainer>();
			for( i = 0; i < max; i++ )
			{
				this.mSkillNameCutInUnitContainerList.Add( new CSSkillNameCutInContainer( CSSkillNameCutInContainer.mSkillNameCutInContainerGameObjectIDList, CSSkillNameCutIn.mSkillNameCutInGameObjectIDList, string.Empty ) );
				UnityEngine.Object.Destroy( this.mSkillNameCutInUnitContainerList[i].mGameObjectInfoList[0].mResponseGameObject );
				this.mSkillNameCutInUnitContainerList[i].mGameObjectInfoList[0].mResponseGameObject = null;
				this.UpdatePosition( this.mSkillNameCutInUnitContainerList[i].mGameObjectInfoList[0], new Vector3( -9.6f - this.mSkillNameCutInUnitContainerList[i].mGameObjectInfoList[0].mGameObject.transform.lossyScale.x / 2f, 5.4f - this.mSkillNameCutInUnitContainerList[i].mGameObjectInfoList[0].mGameObject.transform.lossyScale.y / 2f, this.mSkillNameCutInUnitInitContainerPosition.z ) );
				this.mSkillNameCutInUnitContainerList[i].CreateParentChildRelationship( this.mGameObjectInfo );
				CSGameObject.SetActiveAll( this.mSkillNameCutInUnitContainerList[i].mGameObjectInfoList[0].mGameObject, true );
			}
		}

		//バトル結果
		foreach( LastBattleResultType key in this.mResultDic.Keys )
		{
			// Every result mark is moved to x -15, keeping its y and z, and hidden;
			// FinalDisposition later starts the chosen mark's path from that same x.
			GameObjectInfo gameObjectInfo = CSCommonScreen.mCommonScreenDic[ TransitionID.battle ].mGameObjectInfoDic[ this.mResultDic[ key ] ];
			this.UpdatePosition( gameObjectInfo, new Vector3( -15, gameObjectInfo.mPosY, gameObjectInfo.mPosZ ) );
			CSGameObject.SetActive( gameObjectInfo.mGameObject, false );
		}
	}

	//================================================================================
	// 画面終了
	// 共通
	//================================================================================
	public void ExitParameter()
	{
		//カットインユニットコンテナ
		{
			int i;
			// Counts come from mBattleInfo, so it must still describe the battle that built the
			// lists; each GameObject is destroyed and its reference cleared before the list is
			// dropped, letting the next InitParameter rebuild.
			int max = this.mBattleInfo.mInitTeamUnitEnemyInfoCount;
			for( i = 0; i < max; i++ )
			{
				UnityEngine.Object.Destroy( this.mCutInEnemyContainerList[i].mGameObjectInfoList[0].mGameObject );
				this.mCutInEnemyContainerList[i].mGameObjectInfoList[0].mGameObject = null;
			}
			this.mCutInEnemyContainerList = null;
		}

		//カットインユニットコンテナ
		{
			int i;
			int max = this.mBattleInfo.mInitTeamUnitUserInfoCount;
			for( i = 0; i < max; i++ )
			{
				UnityEngine.Object.Destroy( this.mCutInUnitContainerList[i].mGameObjectInfoList[0].mGameObject );
				this.mCutInUnitContainerList[i].mGameObjectInfoList[0].mGameObject = null;
			}
			this.mCutInUnitContainerList = null;
		}

		//カットインスキル名コンテナ
		{
			int i;
			int max = this.mBattleInfo.mInitTeamUnitEnemyInfoCount;
			for( i = 0; i < max; i++ )
			{
				UnityEngine.Object.Destroy( this.mSkillNameCutInEnemyContainerList[i].mGameObjectInfoList[0].mGameObject );
				this.mSkillNameCutInEnemyContainerList[i].mGameObjectInfoList[0].mGameObject = null;
			}
			this.mSkillNameCutInEnemyContainerList = null;
		}

		//カットインスキル名コンテナ
		{
			int i;
			int max = this.mBattleInfo.mInitTeamUnitUserInfoCount;
			for( i = 0; i < max; i++ )
			{
				UnityEngine.Object.Destroy( this.mSkillNameCutInUnitContainerList[i].mGameObjectInfoList[0].mGameObject );
				this.mSkillNameCutInUnitContainerList[i].mGameObjectInfoList[0].mGameObject = null;
			}
			this.mSkillNameCutInUnitContainerList = null;
		}

		//エフェクト
		CSEffect.mEffectDic[ EffectID.battleEffects ].View( false );
		// Hides the registered battle-effects instance through the static effect dictionary;
		// clearing the registry drops only the tracking entries and destroys no GameObject, and a
		// pending delete coroutine then removes from an empty dictionary without effect.
		this.mEffectObjectList.Clear(); 
	}

	//================================================================================
	// 戦闘終了ポジション
	// 共通
	//================================================================================
	public void FinalDisposition()
	{
		//音設定
		CSSound.BattleResultSEPlay( CSBaseParam.mLastBattleResult );

		//戦闘終了移動
		{
			// Both team containers slide off by twice the first team set's height with the 1f
			// timing value: enemies upward, allies downward. With a height of 3 the enemy
			// container ends 6 units higher.
			CSTeamContainerSet teamContainerSetEnemyList = ( (CSBattleEnemyListScreen)CSListView.mScrollListDic[ ListViewID.battleEnemyListScreen ] ).mTeamContainerSetEnemyList;
			CSTeamContainerSet teamContainerSetUnitList = ( (CSBattleUnitListScreen)CSListView.mScrollListDic[ ListViewID.battleUnitListScreen ] ).mTeamContainerSetUnitList;

			float enemyPosY = teamContainerSetEnemyList.mTeamSetList[0].mGameObjectInfoList[0].mHeight * 2f;
			teamContainerSetEnemyList.mGameObjectInfoList[0].mExpandedAnimationInfo = new ExpandedAnimationInfo( teamContainerSetEnemyList.mGameObjectInfoList[0],
																												 false,
																												 MoveFlag.stop,
																												 0,
																												 new Vector3[] { new Vector3( teamContainerSetEnemyList.mGameObjectInfoList[0].mGameObject.transform.position.x, teamContainerSetEnemyList.mGameObjectInfoList[0].mGameObject.transform.position.y + enemyPosY, teamContainerSetEnemyList.mGameObjectInfoList[0].mGameObject.transform.position.z ) },
																												 new MoveDirectionFlag[] { MoveDirectionFlag.continuation },
																												 1f,
																												 null,
																												 new Color( 0f, 0f, 0f, 0f ),
																												 new Color( 1f, 1f, 1f, 1f ),
																												 null,
																												 ResizeFlag.invalid,
																												 0,
																												 null,
																												 0f,
																												 null, -1, null );						

			float unitPosY = teamContainerSetUnitList.mTeamSetList[0].mGameObjectInfoList[0].mHeight * 2f;
			teamContainerSetUnitList.mGameObjectInfoList[0].mExpandedAnimationInfo = new ExpandedAnimationInfo( teamContainerSetUnitList.mGameObjectInfoList[0],
																												false,
																												MoveFlag.stop,
																												0,
																												new Vector3[] { new Vector3( teamContainerSetUnitList.mGameObjectInfoList[0].mGameObject.transform.position.x, teamContainerSetUnitList.mGameObjectInfoList[0].mGameObject.transform.position.y - unitPosY, teamContainerSetUnitList.mGameObjectInfoList[0].mGameObject.transform.position.z ) },
																												new MoveDirectionFlag[] { MoveDirectionFlag.continuation },
																												1f,
																												null,
																												new Color( 0f, 0f, 0f, 0f ),
																												new Color( 1f, 1f, 1f, 1f ),
																												null,
																												ResizeFlag.invalid,
																												0,
																												null,
																												0f,
																												null, -1, null );
		}

		//エフェクト
		if( CSBaseParam.mLastBattleResult == LastBattleResultType.win )
		{
			// The paper effect is switched off and then on, so it is re-enabled even when it was
			// already active from an earlier win.
			CSGameObject.SetActive( CSGeneralEffects.mGeneralEffectGameObjectList[ "PaperEffect" ], false );
			CSGameObject.SetActive( CSGeneralEffects.mGeneralEffectGameObjectList[ "PaperEffect" ], true );
		}

		//リザルト移動
		{
			//リザルトマーク移動
			GameObjectInfo gameObjectInfo = CSCommonScreen.mCommonScreenDic[ TransitionID.battle ].mGameObjectInfoDic[ this.mResultDic[ CSBaseParam.mLastBattleResult ] ];
			// The mark runs through x -15, 2, -2, 0 and 15 at its current y and z, using the 2f
			// timing value of the effect flights; when the path ends CallbackFinalDisposition
			// returns control to the battle screen.
			gameObjectInfo.mExpandedAnimationInfo = new ExpandedAnimationInfo( gameObjectInfo,
																			   false,
																			   MoveFlag.stop,
																			   0,
																			   new Vector3[] { new Vector3( -15, gameObjectInfo.mGameObject.transform.position.y, gameObjectInfo.mGameObject.transform.position.z ),
																							   new Vector3( 2, gameObjectInfo.mGameObject.transform.position.y, gameObjectInfo.mGameObject.transform.position.z ),
																							   new Vector3( -2, gameObjectInfo.mGameObject.transform.position.y, gameObjectInfo.mGameObject.transform.position.z ),
																							   new Vector3( 0, gameObjectInfo.mGameObject.transform.position.y, gameObjectInfo.mGameObject.transform.position.z ),
																							   new Vector3( 15, gameObjectInfo.mGameObject.transform.position.y, gameObjectInfo.mGameObject.transform.position.z ) },
																			   new MoveDirectionFlag[] { MoveDirectionFlag.continuation, MoveDirectionFlag.continuation, MoveDirectionFlag.continuation, MoveDirectionFlag.continuation, MoveDirectionFlag.continuation },
																			   2f,
																			   this.CallbackFinalDisposition,
																			   new Color( 0f, 0f, 0f, 0f ),
																			   new Color( 1f, 1f, 1f, 1f ),
																			   null,
																			   ResizeFlag.invalid,
																			   0,
																			   null,
																			   0f,
																			   null, -1, null );
			//リザルトマークアクティブ設定
			CSGameObject.SetActive( gameObjectInfo.mGameObject, true );
		}
	}

	/// <summary>
	/// Forwards the end of the result mark's animation to the battle screen, passing the mark's
	/// GameObject along.
	/// </summary>
	private void CallbackFinalDisposition( GameObject gameObject )
	{
		( (CSBattleScreen)CSCommonScreen.mCommonScreenDic[ TransitionID.battle] ).CallbackFinalDisposition( gameObject );
	}

	//================================================================================
	// 攻撃ポジション
	// 共通
	//================================================================================
	public void AttackUnitEffect()
	{
		//攻撃終了ポジション
		{
			int i;
			// All four slots on both sides are reset before the attacker steps forward, so offsets
			// from a previous turn cannot accumulate.
			int max = 4;
			for( i = 0; i < max; i++ )
			{
				this.UpdateLocalPosition( ( (CSBattleEnemyListScreen)CSListView.mScrollListDic[ ListViewID.battleEnemyListScreen ] ).mTeamContainerSetEnemyList.mTeamSetList[0].mUnitContainerList[i].mGameObjectInfoList[0], ( (CSBattleEnemyListScreen)CSListView.mScrollListDic[ ListViewID.battleEnemyListScreen ] ).mUnitContainerInitLoacalPosition[i] );
				this.UpdateLocalPosition( ( (CSBattleUnitListScreen)CSListView.mScrollListDic[ ListViewID.battleUnitListScreen ] ).mTeamContainerSetUnitList.mTeamSetList[0].mUnitContainerList[i].mGameObjectInfoList[0], ( (CSBattleUnitListScreen)CSListView.mScrollListDic[ ListViewID.battleUnitListScreen ] ).mUnitContainerInitLoacalPosition[i] );
			}
		}

		//処理
		this.AttackUnitEffect( new Vector3( 0, 1, 0 ), true );
	}

	//================================================================================
	// 攻撃ポジション
	// 共通
	//================================================================================
	private void AttackUnitEffect( Vector3 variateParam, bool attackFlag )
	{
		// Steps the current attacker's container vertically: the enemy side moves by -variateParam
		// and the ally side by +variateParam, so (0,1,0) moves an enemy down and an ally up, while
		// (0,-1,0) reverses both. With attackFlag true the end of the step starts the activation
		// effect through MoveCallback; with false it ends the turn through NextTurnAction.
		int turnIndex;
		int unitIndex;
		Action<GameObject> callback;
		if( attackFlag ){ callback = this.MoveCallback; }
		else { callback = this.NextTurnAction; }

		//攻撃:敵増減
		if( this.mBattleList[ this.mTurnIndex ].mAttackerUnit.mUID >= 20000 )
		{
			// Both branches move the attacker's own slot: the enemy branch reads the attacker
			// index into turnIndex, the ally branch into unitIndex.
			turnIndex = this.mBattleList[ this.mTurnIndex ].mAttackerUnitIndex;
			unitIndex = this.mBattleList[ this.mTurnIndex ].mDefenderUnitIndex;
			this.MoveAnimation( this.mEnemyContainerList[ turnIndex ].mGameObjectInfoList[0], -variateParam, callback);
		}
		//攻撃:味方増減
		else
		{
			turnIndex = this.mBattleList[ this.mTurnIndex ].mDefenderUnitIndex;
			unitIndex = this.mBattleList[ this.mTurnIndex ].mAttackerUnitIndex;
			this.MoveAnimation( this.mUnitContainerList[ unitIndex ].mGameObjectInfoList[0], variateParam, callback );
		}
	}

	public void MoveCallback( GameObject gameObject )
	{
		// Runs when the forward step ends; the moved GameObject it receives is not needed to start
		// the activation effect.
		this.AttackBeginningEffect();
	}

	//================================================================================
	// 攻撃カットイン
	// 共通
	//================================================================================
	public void CutInEffect()
	{
		// enemyIndex and unitIndex name the single cut-in to show, and -1 on a side sends all of
		// that side's cut-ins out; a turn index past the list or a record without attacker
		// therefore hides every cut-in.
		int enemyIndex = 0;
		int unitIndex;
		if( this.mBattleList.Count <= this.mTurnIndex || this.mBattleList[ this.mTurnIndex ].mAttackerUnit == null )
		{
			enemyIndex = -1;
			unitIndex = -1;
		}
		else if( this.mBattleList[ this.mTurnIndex ].mAttackerUnit.mUID >= 20000 )
		{
			enemyIndex = this.mBattleList[ this.mTurnIndex ].mAttackerUnitIndex;
			unitIndex = -1;
		}
		else
		{
			enemyIndex = -1;
			unitIndex = this.mBattleList[ this.mTurnIndex ].mAttackerUnitIndex;
		}

		int i;
		int max = this.mCutInEnemyContainerList.Count;
		for( i = 0; i < max; i++ )
		{
			if( i == enemyIndex )
			{
				// The x test makes each move a toggle: a parked enemy cut-in lies right of 9.6 and
				// slides left by its width, while a shown one lies left and slides back. One
				// already in the wanted place is not moved, so repeated calls for the same
				// attacker add no drift; a width of 4 moves the centre from 11.6 to 7.6 and back.
				if( this.mCutInEnemyContainerList[i].mGameObjectInfoList[0].mGameObject.transform.position.x > 9.6f )
				{
					Vector3 variateParam = new Vector3( -this.mCutInEnemyContainerList[i].mGameObjectInfoList[0].mGameObject.transform.lossyScale.x, 0, 0 );
					this.MoveAnimation( this.mCutInEnemyContainerList[i].mGameObjectInfoList[0], variateParam, null );
				}
			}
			else
			{
				if( this.mCutInEnemyContainerList[i].mGameObjectInfoList[0].mGameObject.transform.position.x < 9.6f )
				{
					Vector3 variateParam = new Vector3( this.mCutInEnemyContainerList[i].mGameObjectInfoList[0].mGameObject.transform.lossyScale.x, 0, 0 );
					this.MoveAnimation( this.mCutInEnemyContainerList[i].mGameObjectInfoList[0], variateParam, null );
				}
			}
		}

		max = this.mCutInUnitContainerList.Count;
		for( i = 0; i < max; i++ )
		{
			if( i == unitIndex )
			{
				// Ally cut-ins mirror the rule: parked ones lie left of -9.6 and slide right by
				// their width, shown ones slide left again.
				if( this.mCutInUnitContainerList[i].mGameObjectInfoList[0].mGameObject.transform.position.x < -9.6f )
				{
					Vector3 variateParam = new Vector3( this.mCutInUnitContainerList[i].mGameObjectInfoList[0].mGameObject.transform.lossyScale.x, 0, 0 );
					this.MoveAnimation( this.mCutInUnitContainerList[i].mGameObjectInfoList[0], variateParam, null );
				}
			}
			else
			{
				if( this.mCutInUnitContainerList[i].mGameObjectInfoList[0].mGameObject.transform.position.x > -9.6f )
				{
					Vector3 variateParam = new Vector3( -this.mCutInUnitContainerList[i].mGameObjectInfoList[0].mGameObject.transform.lossyScale.x, 0, 0 );
					this.MoveAnimation( this.mCutInUnitContainerList[i].mGameObjectInfoList[0], variateParam, null );
				}
			}
		}
	}

	//================================================================================
	// 攻撃スキル名カットイン
	// 共通
	//================================================================================
	public void SkillNameCutInEffect()
	{
		// Same show-or-hide toggle as CutInEffect, but the attacker's skill-name cut-in only
		// slides in on a skill turn; for any other attack type its text stays empty and it is
		// hidden like the rest of its side.
		int enemyIndex;
		int unitIndex;
		string enemyText = string.Empty;
		string unitText = string.Empty;
		if( this.mBattleList.Count <= this.mTurnIndex || this.mBattleList[ this.mTurnIndex ].mAttackerUnit == null )
		{
			enemyIndex = -1;
			unitIndex = -1;
		}
		else if( this.mBattleList[ this.mTurnIndex ].mAttackerUnit.mUID >= 20000 )
		{
			enemyIndex = this.mBattleList[ this.mTurnIndex ].mAttackerUnitIndex;
			unitIndex = -1;

			//スキル名の取得
			if( this.mBattleList[ this.mTurnIndex ].mAttackType == AttackType.skill )
			{
				// The skill name is looked up from the global skill table by the turn's skill ID.
				SkillInfo skillInfo = new SkillInfo();
				skillInfo = skillInfo.GetSkillInfo( CSBaseParam.mSkillInfo, this.mBattleList[ this.mTurnIndex ].mSkillID );
				enemyText = skillInfo.mName;
			}
			else
			{
				enemyText = string.Empty;
			}
		}
		else
		{
			enemyIndex = -1;
			unitIndex = this.mBattleList[ this.mTurnIndex ].mAttackerUnitIndex;

			//スキル名の取得
			if( this.mBattleList[ this.mTurnIndex ].mAttackType == AttackType.skill )
			{
				SkillInfo skillInfo = new SkillInfo();
				skillInfo = skillInfo.GetSkillInfo( CSBaseParam.mSkillInfo, this.mBattleList[ this.mTurnIndex ].mSkillID );
				unitText = skillInfo.mName;
			}
			else
			{
				unitText = string.Empty;
			}
		}

		int i;
		int max = this.mSkillNameCutInEnemyContainerList.Count;
		for( i = 0; i < max; i++ )
		{
			if( i == enemyIndex && enemyText != string.Empty )
			{
				// The label text is written before the slide starts so the cut-in never enters
				// showing a previous turn's skill name.
				this.mSkillNameCutInEnemyContainerList[i].mSkillNameCutInObject.UpdateSkillNameCutInUserInfo( enemyText );

				if( this.mSkillNameCutInEnemyContainerList[i].mGameObjectInfoList[0].mGameObject.transform.position.x > 9.6f )
				{
					Vector3 variateParam = new Vector3( -this.mSkillNameCutInEnemyContainerList[i].mGameObjectInfoList[0].mGameObject.transform.lossyScale.x, 0, 0 );
					this.MoveAnimation( this.mSkillNameCutInEnemyContainerList[i].mGameObjectInfoList[0], variateParam, null );
				}
			}
			else
			{
				if( this.mSkillNameCutInEnemyContainerList[i].mGameObjectInfoList[0].mGameObject.transform.position.x < 9.6f )
				{
					Vector3 variateParam = new Vector3( this.mSkillNameCutInEnemyContainerList[i].mGameObjectInfoList[0].mGameObject.transform.lossyScale.x, 0, 0 );
					this.MoveAnimation( this.mSkillNameCutInEnemyContainerList[i].mGameObjectInfoList[0], variateParam, null );
				}
			}
		}

		max = this.mSkillNameCutInUnitContainerList.Count;
		for( i = 0; i < max; i++ )
		{
			if( i == unitIndex && unitText != string.Empty )
			{
				this.mSkillNameCutInUnitContainerList[i].mSkillNameCutInObject.UpdateSkillNameCutInUserInfo( unitText );

				if( this.mSkillNameCutInUnitContainerList[i].mGameObjectInfoList[0].mGameObject.transform.position.x < -9.6f )
				{
					Vector3 variateParam = new Vector3( this.mSkillNameCutInUnitContainerList[i].mGameObjectInfoList[0].mGameObject.transform.lossyScale.x, 0, 0 );
					this.MoveAnimation( this.mSkillNameCutInUnitContainerList[i].mGameObjectInfoList[0], variateParam, null );
				}
			}
			else
			{
				if( this.mSkillNameCutInUnitContainerList[i].mGameObjectInfoList[0].mGameObject.transform.position.x > -9.6f )
				{
					Vector3 variateParam = new Vector3( -this.mSkillNameCutInUnitContainerList[i].mGameObjectInfoList[0].mGameObject.transform.lossyScale.x, 0, 0 );
					this.MoveAnimation( this.mSkillNameCutInUnitContainerList[i].mGameObjectInfoList[0], variateParam, null );
				}
			}
		}
	}

	//================================================================================
	// 攻撃開始
	// 共通
	//================================================================================
	public void AttackBeginningEffect()
	{
		// Starts the effect chain: resolves the attacker container from the side its UID implies,
		// derives the weapon type from its equipment and plays the skill or weapon activation
		// effect on it. When that effect's animation ends, CallbackAttackEffect continues with
		// ShootEffect.
		int attackerContainerIndex;
		int defenderContainerIndex;
		CSUnitContainer attackerUnitContainer;
		EquipBaseInfo equipBaseInfo = new EquipBaseInfo();
		WeaponType weaponType;
		// A UID of 20000 or more marks an enemy-side unit; the same test decides the side in every
		// method of this class.
		if( this.mBattleList[ this.mTurnIndex ].mAttackerUnit.mUID >= 20000 )
		{
			attackerContainerIndex = this.mBattleList[ this.mTurnIndex ].mAttackerUnitIndex;
			defenderContainerIndex = this.mBattleList[ this.mTurnIndex ].mDefenderUnitIndex;
			attackerUnitContainer = this.mEnemyContainerList[ attackerContainerIndex ];
			weaponType = equipBaseInfo.GetWeaponType( CSBaseParam.mEquipBaseInfo, this.mEnemyContainerList[ attackerContainerIndex ].mUnitObject.mUnitUserInfo );
			if( this.mBattleList[ this.mTurnIndex ].mAttackType == AttackType.skill ) { this.SelfEffect( attackerUnitContainer, this.mActivateSkillEffectDic[ weaponType ] ); }
			else { this.SelfEffect( attackerUnitContainer, this.mActivateWeaponEffectDic[ weaponType ] ); }
		}
		else
		{
			defenderContainerIndex = this.mBattleList[ this.mTurnIndex ].mDefenderUnitIndex;
			attackerContainerIndex = this.mBattleList[ this.mTurnIndex ].mAttackerUnitIndex;
			attackerUnitContainer = this.mUnitContainerList[ attackerContainerIndex ];
			weaponType = equipBaseInfo.GetWeaponType( CSBaseParam.mEquipBaseInfo, this.mUnitContainerList[ attackerContainerIndex ].mUnitObject.mUnitUserInfo );
			if( this.mBattleList[ this.mTurnIndex ].mAttackType == AttackType.skill ) { this.SelfEffect( attackerUnitContainer, this.mActivateSkillEffectDic[ weaponType ] ); }
			else { this.SelfEffect( attackerUnitContainer, this.mActivateWeaponEffectDic[ weaponType ] ); }
		}
	}

	/// <summary>
	/// Builds the target list and launches the shot. Skill target fm plays the shot on the attacker
	/// itself, and fs sends it to one unit on the attacker's own side. Otherwise a negative
	/// attacker or defender index means an area hit: ea targets the opposing side, any other type
	/// the attacker's side, and only slots with a UID above 0 are included. With both indexes set,
	/// the single opposing unit at the defender index is hit.
	/// </summary>
	public void ShootEffect()
	{
		int attackerContainerIndex;
		int defenderContainerIndex;
		List<CSUnitContainer> unitContainerList;
		CSUnitContainer attackerUnitContainer;
		// Capacity four matches the number of slots per side, the most an area hit can add.
		List<CSUnitContainer> defenderUnitContainerList = new List<CSUnitContainer>( 4 );
		EquipBaseInfo equipBaseInfo = new EquipBaseInfo();
		WeaponType weaponType;
		if( this.mBattleList[ this.mTurnIndex ].mAttackerUnit.mUID >= 20000 )
		{
			attackerContainerIndex = this.mBattleList[ this.mTurnIndex ].mAttackerUnitIndex;
			defenderContainerIndex = this.mBattleList[ this.mTurnIndex ].mDefenderUnitIndex;
			attackerUnitContainer = this.mEnemyContainerList[ attackerContainerIndex ];
			weaponType = equipBaseInfo.GetWeaponType( CSBaseParam.mEquipBaseInfo, this.mEnemyContainerList[ attackerContainerIndex ].mUnitObject.mUnitUserInfo );
			if( this.mBattleList[ this.mTurnIndex ].mAttackType == AttackType.skill )
			{
				// Both skill-only target types return early, so the table choice at the end of the
				// method is reached only by area and single opposing hits.
				if( this.mBattleList[ this.mTurnIndex ].mSkillTargetType == SkillTargetType.fm ){ this.SelfEffect( attackerUnitContainer, this.mShootSkillEffectDic[ weaponType ] ); return; }
				else if( this.mBattleList[ this.mTurnIndex ].mSkillTargetType == SkillTargetType.fs ){ defenderUnitContainerList.Add( this.mEnemyContainerList[ defenderContainerIndex ] ); this.AttackEffect( attackerUnitContainer, defenderUnitContainerList, this.mShootSkillEffectDic[ weaponType ] ); return; }
			}
			// For an enemy attacker ea selects the ally list, which is the opposing side from its
			// view; the ally branch below mirrors this.
			if( attackerContainerIndex < 0 || defenderContainerIndex < 0 )
			{
				if( this.mBattleList[ this.mTurnIndex ].mSkillTargetType == SkillTargetType.ea ){ unitContainerList = this.mUnitContainerList; }
				else { unitContainerList = this.mEnemyContainerList; }
				foreach( CSUnitContainer unitContainer in unitContainerList )
				{
					if( unitContainer.mUnitObject.mUnitUserInfo.mUID > 0 ){ defenderUnitContainerList.Add( unitContainer ); }
				}
			}
			else
			{
				defenderUnitContainerList.Add( this.mUnitContainerList[ defenderContainerIndex ] );
			}
		}
		else
		{
			defenderContainerIndex = this.mBattleList[ this.mTurnIndex ].mDefenderUnitIndex;
			attackerContainerIndex = this.mBattleList[ this.mTurnIndex ].mAttackerUnitIndex;
			attackerUnitContainer = this.mUnitContainerList[ attackerContainerIndex ];
			weaponType = equipBaseInfo.GetWeaponType( CSBaseParam.mEquipBaseInfo, this.mUnitContainerList[ attackerContainerIndex ].mUnitObject.mUnitUserInfo );
			if( this.mBattleList[ this.mTurnIndex ].mAttackType == AttackType.skill )
			{
				if( this.mBattleList[ this.mTurnIndex ].mSkillTargetType == SkillTargetType.fm ){ this.SelfEffect( attackerUnitContainer, this.mShootSkillEffectDic[ weaponType ] ); return; }
				else if( this.mBattleList[ this.mTurnIndex ].mSkillTargetType == SkillTargetType.fs ){ defenderUnitContainerList.Add( this.mUnitContainerList[ defenderContainerIndex ] ); this.AttackEffect( attackerUnitContainer, defenderUnitContainerList, this.mShootSkillEffectDic[ weaponType ] ); return; }
			}
			if( attackerContainerIndex < 0 || defenderContainerIndex < 0 )
			{
				if( this.mBattleList[ this.mTurnIndex ].mSkillTargetType == SkillTargetType.ea ){ unitContainerList = this.mEnemyContainerList; }
				else { unitContainerList = this.mUnitContainerList; }
				foreach( CSUnitContainer unitContainer in unitContainerList )
				{
					if( unitContainer.mUnitObject.mUnitUserInfo.mUID > 0 ){ defenderUnitContainerList.Add( unitContainer ); }
				}
			}
			else
			{
				defenderUnitContainerList.Add( this.mEnemyContainerList[ defenderContainerIndex ] );
			}
		}

		//エフェクト
		int effectGameObjectID;
		// Skill turns use the skill shot table; normal, critical and miss turns use the weapon
		// shot table.
		if( this.mBattleList[ this.mTurnIndex ].mAttackType == AttackType.skill ) { effectGameObjectID = this.mShootSkillEffectDic[ weaponType ]; }
		else { effectGameObjectID = this.mShootWeaponEffectDic[ weaponType ]; }
		this.AttackEffect( attackerUnitContainer, defenderUnitContainerList, effectGameObjectID );
	}

	//================================================================================
	// セルフエフェクト
	// 共通
	//================================================================================
	public void SelfEffect( CSUnitContainer attackerUnitContainer, int effectGameObjectID )
	{
		//エフェクトオブジェクト
		List<int> effectObjectIDList = new List<int>();
		effectObjectIDList.Add( effectGameObjectID );
		// Creates a generic CSObject for the effect ID, registers it, parents it under this
		// object's root, and then swaps its GameObject for a fresh instance of the ID's prefab.
		CSObject effectObject = new CSObject( effectObjectIDList );
		UnityEngine.Object.Destroy( effectObject.mGameObjectInfoList[0].mResponseGameObject );
		effectObject.mGameObjectInfoList[0].mResponseGameObject = null;
		effectObject.mGameObjectInfoList[0].mGameObject.name = "Effect/SelfEffect(" + effectGameObjectID + ")";
		// The registry key is the generic GameObject at this point, before the swap below replaces
		// it.
		this.mEffectObjectList[ effectObject.mGameObjectInfoList[0].mGameObject ] = effectObject;

		//シーンへ設定
		effectObject.CreateParentChildRelationship( this.mGameObjectInfoList[0] );

		// DestroyImmediate removes the generic object at once rather than at the end of the frame,
		// so it is gone before SetEffectGameObjectInfo stores the prefab instance in the same
		// GameObjectInfo.
		UnityEngine.Object.DestroyImmediate( effectObject.mGameObjectInfoList[0].mGameObject );
		this.SetEffectGameObjectInfo( effectObject.mGameObjectInfoList[0], this.mEffectGameObjectDic[ effectGameObjectID ] );

		// The y offset is 0 times SX, so for either side the effect sits at the attacker's x and y
		// and 2 units lower on z.
		float SX = 1f;
		if( attackerUnitContainer.mUnitObject.mUnitUserInfo.mUID >= 20000 ){ SX = -1f; }
		this.UpdatePosition( effectObject.mGameObjectInfoList[0], new Vector3( attackerUnitContainer.mGameObjectInfoList[0].mGameObject.transform.position.x, attackerUnitContainer.mGameObjectInfoList[0].mGameObject.transform.position.y + 0f * SX, attackerUnitContainer.mGameObjectInfoList[0].mGameObject.transform.position.z - 2f ) );
		// The animation, target flag and sound are configured last, after the prefab instance
		// exists and has been positioned.
		this.SetSelfEffectGameObjectInfo( effectObject, attackerUnitContainer );
	}

	//================================================================================
	// セルフエフェクトゲームオブジェクト設定
	// 共通
	//================================================================================
	private void SetSelfEffectGameObjectInfo( CSObject effectObject, CSUnitContainer attackerUnitContainer )
	{
		// The animation target equals the spawn position, so the effect plays in place.
		// CallbackAttackEffect is passed as the last argument beside mFramesPerSecond, which
		// SetEffectGameObjectInfo has set to 0, while the eighth argument stays null; flying
		// effects pass it eighth instead. The flag stores the attacker's key, so the next stage
		// resolves the attacker as its target.
		float SX = 1f;
		if( attackerUnitContainer.mUnitObject.mUnitUserInfo.mUID >= 20000 ){ SX = -1f; }
		effectObject.mGameObjectInfoList[0].mExpandedAnimationInfo = new ExpandedAnimationInfo( effectObject.mGameObjectInfoList[0],
																								false,
																								MoveFlag.stop,
																								0,
																								new Vector3[] { new Vector3( attackerUnitContainer.mGameObjectInfoList[0].mGameObject.transform.position.x, attackerUnitContainer.mGameObjectInfoList[0].mGameObject.transform.position.y + 0f * SX, attackerUnitContainer.mGameObjectInfoList[0].mGameObject.transform.position.z - 2f ) },
																								new MoveDirectionFlag[] { MoveDirectionFlag.continuation },
																								2f,
																								null,
																								new Color( 0f, 0f, 0f, 0f ),
																								new Color( 1f, 1f, 1f, 1f ),
																								null,
																								ResizeFlag.invalid,
																								0,
																								null,
																								0f,
																								null,
																								effectObject.mGameObjectInfoList[0].mFramesPerSecond,
																								CallbackAttackEffect );
		//ゲームオブジェクトを判別するためのフラグを設定
		effectObject.mGameObjectInfoList[0].mGeneralFlag = attackerUnitContainer.mUnitObject.mUnitUserInfo.mUUID.ToString() + attackerUnitContainer.mUnitObject.mUnitUserInfo.mUID.ToString( "D5" );

		//設定
		CSSound.SEPlayGameObjectID( effectObject.mGameObjectInfoList[0].mGameObjectID );
		// SetEffectGameObjectInfo instantiates the effect inactive, so it becomes visible only
		// here, after position, animation, flag and sound are set.
		CSGameObject.SetActive( effectObject.mGameObjectInfoList[0].mGameObject, true );
	}

	//================================================================================
	// 攻撃エフェクト
	// 共通
	//================================================================================
	public void AttackEffect( CSUnitContainer attackerUnitContainer, List<CSUnitContainer> defenderUnitContainerList, int effectGameObjectID )
	{
		// One shot object per target, each flying from the attacker to its own target, so an area
		// hit produces a separate impact chain for every unit in the list.
		foreach( CSUnitContainer defenderUnitContainer in defenderUnitContainerList )
		{
			//エフェクトオブジェクト
			List<int> effectObjectIDList = new List<int>();
			effectObjectIDList.Add( effectGameObjectID );
			CSObject effectObject = new CSObject( effectObjectIDList );
			UnityEngine.Object.Destroy( effectObject.mGameObjectInfoList[0].mResponseGameObject );
			effectObject.mGameObjectInfoList[0].mResponseGameObject = null;
			effectObject.mGameObjectInfoList[0].mGameObject.name = "Effect/AttackEffect("+ effectGameObjectID + ")";
			this.mEffectObjectList[ effectObject.mGameObjectInfoList[0].mGameObject ] = effectObject;

			//シーンへ設定
			effectObject.CreateParentChildRelationship( this.mGameObjectInfoList[0] );

			UnityEngine.Object.DestroyImmediate( effectObject.mGameObjectInfoList[0].mGameObject );
			this.SetEffectGameObjectInfo( effectObject.mGameObjectInfoList[0], this.mEffectGameObjectDic[ effectGameObjectID ] );

			float SX;
			if( attackerUnitContainer.mUnitObject.mUnitUserInfo.mUID >= 20000 ){ SX = -1f; }
			else { SX = 1f; }
			this.UpdatePosition( effectObject.mGameObjectInfoList[0], new Vector3( attackerUnitContainer.mGameObjectInfoList[0].mGameObject.transform.position.x, attackerUnitContainer.mGameObjectInfoList[0].mGameObject.transform.position.y, attackerUnitContainer.mGameObjectInfoList[0].mGameObject.transform.position.z - 2f ));
			// The y factor is -1 for enemy attackers and 1 for allies, so the shot's vertical
			// orientation follows the attacker's side.
			this.TranslateLocalScale( effectObject.mGameObjectInfoList[0], new Vector3( 1f, SX, 1f ) );
			this.SetAttackEffectGameObjectInfo( effectObject, attackerUnitContainer, defenderUnitContainer );
		}
	}

	//================================================================================
	// 攻撃エフェクトゲームオブジェクト設定
	// 共通
	//================================================================================
	private void SetAttackEffectGameObjectInfo( CSObject effectObject, CSUnitContainer attackerUnitContainer, CSUnitContainer defenderUnitContainer )
	{
		// Flies to the defender's x and y, 2 units lower on z, and calls CallbackAttackEffect when
		// it arrives. The flag is the defender's UUID followed by its UID padded to five digits:
		// UUID 12 with UID 7 gives 1200007, and UID 20003 gives 1220003.
		effectObject.mGameObjectInfoList[0].mExpandedAnimationInfo = new ExpandedAnimationInfo( effectObject.mGameObjectInfoList[0],
																								false,
																								MoveFlag.stop,
																								0,
																								new Vector3[] { new Vector3( defenderUnitContainer.mGameObjectInfoList[0].mGameObject.transform.position.x, defenderUnitContainer.mGameObjectInfoList[0].mGameObject.transform.position.y, defenderUnitContainer.mGameObjectInfoList[0].mGameObject.transform.position.z - 2f ) },
																								new MoveDirectionFlag[] { MoveDirectionFlag.continuation },
																								2f,
																								CallbackAttackEffect,
																								new Color( 0f, 0f, 0f, 0f ),
																								new Color( 1f, 1f, 1f, 1f ),
																								null,
																								ResizeFlag.invalid,
																								0,
																								null,
																								0f,
																								null, -1, null );
		//ゲームオブジェクトを判別するためのフラグを設定
		effectObject.mGameObjectInfoList[0].mGeneralFlag = defenderUnitContainer.mUnitObject.mUnitUserInfo.mUUID.ToString() + defenderUnitContainer.mUnitObject.mUnitUserInfo.mUID.ToString( "D5" );

		//設定
		CSSound.SEPlayGameObjectID( effectObject.mGameObjectInfoList[0].mGameObjectID );
		// As in SetSelfEffectGameObjectInfo, the shot is shown only after its animation, flag and
		// sound are in place.
		CSGameObject.SetActive( effectObject.mGameObjectInfoList[0].mGameObject, true );
	}

	//================================================================================
	// 攻撃エフェクトコールバック
	// 共通
	//================================================================================
	public void CallbackAttackEffect( GameObject gameObject )
	{
		// Single callback for every effect stage: it resolves the unit named by the finished
		// object's flag, then branches on which phase table contains the object's ID to start the
		// next stage or finish the turn.
		GameObjectInfo gameObjectInfo = GameObjectInfo.GetGameObjectInfo( gameObject );

		//対象ユニットのインデックス取得
		CSUnitContainer defenderUnitContainer = null;
		// The flag is matched on both sides; the ally loop runs second, so a key present on both
		// sides resolves to the ally container, and no match leaves null. For activation effects
		// and fm shots the flag holds the attacker's key, so the container found here is the
		// attacker.
		foreach( CSUnitContainer unitContanier in this.mEnemyContainerList )
		{
			if( unitContanier.mUnitObject.mUnitUserInfo.mUUID.ToString() + unitContanier.mUnitObject.mUnitUserInfo.mUID.ToString( "D5" ) == gameObjectInfo.mGeneralFlag )
			{
				defenderUnitContainer = unitContanier;
				break;
			}
		}
		foreach( CSUnitContainer unitContanier in this.mUnitContainerList )
		{
			if( unitContanier.mUnitObject.mUnitUserInfo.mUUID.ToString() + unitContanier.mUnitObject.mUnitUserInfo.mUID.ToString( "D5" ) == gameObjectInfo.mGeneralFlag )
			{
				defenderUnitContainer = unitContanier;
				break;
			}
		}

		//スキル:起動
		if( this.mActivateSkillEffectDic.ContainsValue( gameObjectInfo.mGameObjectID ) )
		{
			// Skill activation: the info is stored only when it has a GameObject, the shot starts,
			// and the activation object is hidden, unregistered and deleted right away.
			if( gameObjectInfo.mGameObject != null )
			{
				this.mActivateSkillEffectGameObjectInfo = gameObjectInfo;
			}
			this.ShootEffect();
			CSGameObject.SetActive( gameObject, false );
			this.mEffectObjectList.Remove( gameObject );
			CSGameObject.DeleteGameObject( gameObject );
		}
		//スキル:発射
		else if( this.mShootSkillEffectDic.ContainsValue( gameObjectInfo.mGameObjectID ) )
		{
			// The weapon type is recovered by reverse lookup on the shot table; 600603 maps back
			// to archery, whose skill impact ID is 600703, played on the unit found by flag.
			WeaponType weaponType = WeaponType.none;
			foreach( KeyValuePair<WeaponType, int> weaponPair in this.mShootSkillEffectDic )
			{
				if( weaponPair.Value == gameObjectInfo.mGameObjectID ){ weaponType = weaponPair.Key; break; }
			}
			this.SelfEffect( defenderUnitContainer, this.mImpactSkillEffectDic[ weaponType ] );
			CSGameObject.SetActive( gameObject, false );
			this.mEffectObjectList.Remove( gameObject );
			CSGameObject.DeleteGameObject( gameObject );
		}
		//スキル:命中
		else if( this.mImpactSkillEffectDic.ContainsValue( gameObjectInfo.mGameObjectID ) )
		{
			//起動エフェクトの削除
			if( this.mActivateSkillEffectGameObjectInfo != null && this.mActivateSkillEffectGameObjectInfo.mGameObject != null )
			{
				// The stored skill activation is cleared here; the checks let this run when it was
				// never stored or its object is already gone.
				CSGameObject.SetActive( this.mActivateSkillEffectGameObjectInfo.mGameObject, false );
				this.mEffectObjectList.Remove( this.mActivateSkillEffectGameObjectInfo.mGameObject );
				CSGameObject.DeleteGameObject( this.mActivateSkillEffectGameObjectInfo.mGameObject );
				this.mActivateSkillEffectGameObjectInfo = null;
			}
			
			//効果値計算
			int effectPoint = 0;
			int i = 0;
			// Each operator before the last adds 1 for + or * and subtracts 1 for - or /, while
			// the last operator counts reversed, - adding and + subtracting. The list +, *, -
			// gives 3 and a plus effect, the list -, + gives -2 and a minus effect, and an empty
			// list gives 0.
			int max = this.mBattleList[ this.mTurnIndex ].mSkillEffectOperator.Count;
			for( i = 0; i < max; i++ )
			{
				string effectOperator = this.mBattleList[ this.mTurnIndex ].mSkillEffectOperator[i];
				if( i == max - 1 )
				{
					if( effectOperator == "-" ) { effectPoint++; }
					if( effectOperator == "+" ) { effectPoint--; }
				}
				else
				{
					if( effectOperator == "+" || effectOperator == "*" ) { effectPoint++; }
					if( effectOperator == "-" || effectOperator == "/" ) { effectPoint--; }
				}
			}

			//効果範囲チェック
			bool range;
			// Target types ea and fa hit a whole side and select the all variants.
			if( this.mBattleList[ this.mTurnIndex ].mSkillTargetType == SkillTargetType.ea || this.mBattleList[ this.mTurnIndex ].mSkillTargetType == SkillTargetType.fa ){ range = true; }
			else { range = false; }

			//エフェクトを発生させる
			VariationEffectType variationEffectType;
			// A total of 0 counts as positive and plays the plus effect.
			if( effectPoint >= 0 ) { if( range ){ variationEffectType = VariationEffectType.allPluses; } else {  variationEffectType = VariationEffectType.pluses; } }
			else { if( range ){ variationEffectType = VariationEffectType.allMinuses; } else {  variationEffectType = VariationEffectType.minuses; } }
			this.SelfEffect( defenderUnitContainer, this.mVariationEffectDic[ variationEffectType ] );

			MonoBehaviour component = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
			CachingLoad cachingLoad = CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
			// Skill impacts do not advance the turn themselves; the variation effect's callback
			// does. This impact object is removed only after the five-second delay.
			component.StartCoroutine(this.DeleteImpactEffectGameObject(gameObject));
		}
		//武器:起動
		else if( this.mActivateWeaponEffectDic.ContainsValue( gameObjectInfo.mGameObjectID ) )
		{
			// Weapon activation: the object stays visible and registered; the weapon impact branch
			// deletes it after the shot lands.
			if( gameObjectInfo.mGameObject != null )
			{
				this.mActivateWeaponEffectGameObjectInfo = gameObjectInfo;
			}
			this.ShootEffect();
		}
		//武器:発射
		else if( this.mShootWeaponEffectDic.ContainsValue( gameObjectInfo.mGameObjectID ) )
		{
			// Reverse lookup as in the skill shot branch, but on the weapon tables.
			WeaponType weaponType = WeaponType.none;
			foreach( KeyValuePair<WeaponType, int> weaponPair in this.mShootWeaponEffectDic )
			{
				if( weaponPair.Value == gameObjectInfo.mGameObjectID ){ weaponType = weaponPair.Key; break; }
			}
			this.SelfEffect( defenderUnitContainer, this.mImpactWeaponEffectDic[ weaponType ] );
			CSGameObject.SetActive( gameObject, false );
			this.mEffectObjectList.Remove( gameObject );
			CSGameObject.DeleteGameObject( gameObject );
		}
		//武器:命中
		else if( this.mImpactWeaponEffectDic.ContainsValue( gameObjectInfo.mGameObjectID ) )
		{
			//起動エフェクトの削除
			if( this.mActivateWeaponEffectGameObjectInfo != null )
			{
				// Unlike the skill branch, only the stored info is checked for null, not its
				// GameObject.
				CSGameObject.SetActive( this.mActivateWeaponEffectGameObjectInfo.mGameObject, false );
				this.mEffectObjectList.Remove( this.mActivateWeaponEffectGameObjectInfo.mGameObject );
				CSGameObject.DeleteGameObject( this.mActivateWeaponEffectGameObjectInfo.mGameObject );
				this.mActivateWeaponEffectGameObjectInfo = null;
			}

			//クリティカル判定
			if( this.mBattleList[ this.mTurnIndex ].mAttackType == AttackType.critical )
			{
				// The defender container gets its own key as flag before the shake starts, then
				// the status update and the critical variation effect follow; the turn advances
				// later, from that variation's callback.
				defenderUnitContainer.mGameObjectInfoList[0].mGeneralFlag = defenderUnitContainer.mUnitObject.mUnitUserInfo.mUUID.ToString() + defenderUnitContainer.mUnitObject.mUnitUserInfo.mUID.ToString( "D5" );
				this.ShakeAnimation( defenderUnitContainer.mGameObjectInfoList[0], null );
				this.StatusView( gameObject );
				this.SelfEffect( defenderUnitContainer, this.mVariationEffectDic[ VariationEffectType.critical ] );
			}
			//回避判定
			else if( this.mBattleList[ this.mTurnIndex ].mAttackType == AttackType.miss )
			{
				// A miss plays no shake; the miss variation's callback advances the turn.
				this.SelfEffect( defenderUnitContainer, this.mVariationEffectDic[ VariationEffectType.miss ] );
				this.StatusView( gameObject );
			}
			else
			{
				// Normal hit: shake, status update and the step back happen directly, and the
				// early return keeps the impact object alive for the five-second delayed delete
				// instead of the immediate one below.
				defenderUnitContainer.mGameObjectInfoList[0].mGeneralFlag = defenderUnitContainer.mUnitObject.mUnitUserInfo.mUUID.ToString() + defenderUnitContainer.mUnitObject.mUnitUserInfo.mUID.ToString( "D5" );
				this.ShakeAnimation( defenderUnitContainer.mGameObjectInfoList[0], null );

				this.StatusView( gameObject );
				this.TurnFinalDisposition( gameObject );
				MonoBehaviour component = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
				CachingLoad cachingLoad = CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
				component.StartCoroutine( this.DeleteImpactEffectGameObject( gameObject ) );
				return;
			}
			// Reached only after a critical or a miss, whose impact object is deleted at once
			// while their variation effects carry the chain on.
			CSGameObject.SetActive( gameObject, false );
			this.mEffectObjectList.Remove( gameObject );
			CSGameObject.DeleteGameObject( gameObject );
		}
		//変化
		else if( this.mVariationEffectDic.ContainsValue( gameObjectInfo.mGameObjectID ) )
		{
			// IDs 600821 and 600822 are the all-side variants, played once per target; only the
			// one on slot 0 of either side ends the turn, so a whole-side hit advances it once
			// rather than once per unit.
			if( gameObjectInfo.mGameObjectID == 600821 || gameObjectInfo.mGameObjectID == 600822 )
			{
				if( defenderUnitContainer == this.mEnemyContainerList[0] || defenderUnitContainer == this.mUnitContainerList[0] )
				{
					this.TurnFinalDisposition( gameObject );
				}
			}
			else
			{
				this.TurnFinalDisposition( gameObject );
			}
			// Coroutines need a MonoBehaviour host, so the delayed delete is started on the
			// CSVocadol component of the main camera object.
			MonoBehaviour component = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
			CachingLoad cachingLoad = CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
			component.StartCoroutine( this.DeleteImpactEffectGameObject( gameObject ) );
		}
		else
		{
			// IDs in no phase table get only the delayed delete and do not advance the turn.
			MonoBehaviour component = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
			CachingLoad cachingLoad = CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
			component.StartCoroutine( this.DeleteImpactEffectGameObject( gameObject ) );
		}
	}

	//================================================================================
	// 命中エフェクト削除
	// 共通
	//================================================================================
	public IEnumerator DeleteImpactEffectGameObject( GameObject gameObject )
	{
		// Waits five seconds so the effect can finish visibly, then hides, unregisters and deletes
		// the object.
		yield return new WaitForSeconds( 5f );
		CSGameObject.SetActive( gameObject, false );
		this.mEffectObjectList.Remove( gameObject );
		CSGameObject.DeleteGameObject( gameObject );
	}


	/// <summary>
	/// Steps the attacker back with (0,-1,0) and attackFlag false, so the end of that move calls
	/// NextTurnAction.
	/// </summary>
	public void TurnFinalDisposition( GameObject gameObject )
	{
		this.AttackUnitEffect( new Vector3( 0, -1, 0 ), false );
	}

	/// <summary>
	/// Hands over to the battle screen's next-turn logic, passing null in place of the moved
	/// object.
	/// </summary>
	public void NextTurnAction( GameObject gameObject )
	{
		( (CSBattleScreen)CSCommonScreen.mCommonScreenDic[ TransitionID.battle] ).NextTurnAction( null );
	}

	//================================================================================
	// パラメータ表示
	// 共通
	//================================================================================
	public void StatusView( GameObject gameObject )
	{
		// Nothing is updated once the turn index runs past the battle list.
		if( mTurnIndex >= this.mBattleInfo.mBattleList.Count ){ return; }
		GameObjectInfo gameObjectInfo = GameObjectInfo.GetGameObjectInfo( gameObject );

		//敵情報更新
		int i;
		// The enemy info list of the turn record is assumed to be in the same order as
		// mEnemyContainerList, because index i addresses both; the first match updates that
		// container, shows the popup and returns.
		int max = this.mBattleInfo.mBattleList[ this.mTurnIndex ].mTeamUnitEnemyInfo.Count;
		for( i = 0; i < max; i++ )
		{
			if( mBattleInfo.mBattleList[ this.mTurnIndex ].mTeamUnitEnemyInfo[i].mUUID.ToString() + mBattleInfo.mBattleList[ this.mTurnIndex ].mTeamUnitEnemyInfo[i].mUID.ToString( "D5" ) == gameObjectInfo.mGeneralFlag )
			{
				this.mEnemyContainerList[i].mUnitObject.UpdateUnitUserInfo( this.mBattleInfo.mBattleList[ this.mTurnIndex ].mTeamUnitEnemyInfo[i] );
				this.DmageView( gameObject );
				return;
			}
		}

		//味方情報更新
		max = this.mBattleInfo.mBattleList[ this.mTurnIndex ].mTeamUnitUserInfo.Count;
		// Allies are searched only when no enemy matched, with the same ordering rule against
		// mUnitContainerList.
		for( i = 0; i < max; i++ )
		{
			if( mBattleInfo.mBattleList[ this.mTurnIndex ].mTeamUnitUserInfo[i].mUUID.ToString() + mBattleInfo.mBattleList[ this.mTurnIndex ].mTeamUnitUserInfo[i].mUID.ToString( "D5" ) == gameObjectInfo.mGeneralFlag )
			{
				this.mUnitContainerList[i].mUnitObject.UpdateUnitUserInfo( this.mBattleInfo.mBattleList[ this.mTurnIndex ].mTeamUnitUserInfo[i] );
				this.DmageView( gameObject );
				return;
			}
		}
	}

	//================================================================================
	// ダメージポップアップ表示
	// 共通
	//================================================================================
	private void DmageView( GameObject gameObject )
	{
		//パラメータ表示
		PopupDamage popupDamage = new PopupDamage();
		// The text depends on the attack type: miss shows miss; normal and critical show the
		// damage value, a critical adding a Critical popup 0.5 units higher; skill turns use empty
		// text.
		string text;
		if( this.mBattleInfo.mBattleList[ this.mTurnIndex ].mAttackType == AttackType.miss ){ text = "miss"; }
		else if( this.mBattleInfo.mBattleList[ this.mTurnIndex ].mAttackType != AttackType.skill )
		{
			if( this.mBattleInfo.mBattleList[ this.mTurnIndex ].mAttackType == AttackType.critical ){ popupDamage.CreatePopupDamage( "Critical", gameObject.transform.position + new Vector3( 0f, 0.5f, 0f ) ); }
			text = this.mBattleInfo.mBattleList[ this.mTurnIndex ].mDamage.ToString();
		}
		else { text = string.Empty; }
		// The popup is created at the effect object's position even for skill turns, with empty
		// text.
		popupDamage.CreatePopupDamage( text, gameObject.transform.position + new Vector3( 0f, 0f, 0f ) );
	}

	//================================================================================
	// エフェクトゲームオブジェクト情報設定
	// 共通
	//================================================================================
	private void SetEffectGameObjectInfo( GameObjectInfo gameObjectInfo, GameObject prefab )
	{
		//ゲームオブジェクト情報
		if( prefab == null ){	gameObjectInfo.mGameObject = null;	return;	}
		// Every effect instance gets a 1 by 1 size, a single animation tile and a frame rate of 0,
		// replacing whatever the generic object carried.
		gameObjectInfo.mWidth = 1f;
		gameObjectInfo.mHeight = 1f;
		gameObjectInfo.mAnimationTileX = 1;
		gameObjectInfo.mAnimationTileY = 1;
		gameObjectInfo.mFramesPerSecond = 0;

		//ゲームオブジェクト生成
		gameObjectInfo.mGameObject = UnityEngine.Object.Instantiate( prefab ) as GameObject;
		// The instance starts inactive and is shown only after its caller has positioned and
		// configured it.
		CSGameObject.SetActive( gameObjectInfo.mGameObject, false );

		//ゲームオブジェクト付加
		GimmickParamInfo gimmickParamInfo = CSBaseParam.mGimmickParamInfo[ gameObjectInfo.mType ];
		// The behaviour script is chosen by the info's type from the global gimmick table; it must
		// implement CSAbstractInterface, or the next line throws a NullReferenceException, because
		// that line links the info back to the instance.
		gameObjectInfo.mGameObject.AddComponent( gimmickParamInfo.mScript );
		gameObjectInfo.mGameObject.GetComponent<CSAbstractInterface>().mGameObjectInfo = gameObjectInfo;

		//カラー設定
		gameObjectInfo.mColor = null;

		//ループ再生しない
		if( gameObjectInfo.mGameObject.GetComponent<ParticleSystem>() != null )
		{
			// Particle systems are set to play once with a one-second start lifetime, so an effect
			// does not loop while it waits for deletion.
			gameObjectInfo.mGameObject.GetComponent<ParticleSystem>().loop = false;
			gameObjectInfo.mGameObject.GetComponent<ParticleSystem>().startLifetime = 1f;
		}
	}
}
