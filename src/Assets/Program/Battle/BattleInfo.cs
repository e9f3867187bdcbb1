/*
 * Plain property bag for one attack exchange, with no logic of its own: every list and dictionary
 * stays null until a caller assigns it, and every number starts at zero. The count and index
 * properties are stored separately from the lists they describe, so nothing here keeps them in
 * step.
 */
using UnityEngine;
using System.Collections.Generic;
public class BattleInfo{
	public BattleInfo(){}
	public List<UnitUserInfo> mTeamUnitEnemyInfo{get;set;}
	public List<UnitUserInfo> mTeamUnitUserInfo{get;set;}
	public int mTeamUnitEnemyInfoCount{get;set;}
	public int mTeamUnitUserInfoCount{get;set;}
	public int mAttackerUnitIndex{get;set;}
	public int mDefenderUnitIndex{get;set;}

	public UnitUserInfo mAttackerUnit{get;set;}
	public UnitBaseInfo mAttackerUnitBase{get;set;}
	/// <summary>
	/// The defender list pairs with the base-info list below, but nothing in this class keeps the
	/// two lists the same length or in the same order.
	/// </summary>
	public List<UnitUserInfo> mDefenderUnit{get;set;}
	public List<UnitBaseInfo> mDefenderUnitBase{get;set;}

	public float mAttackValue{get;set;}
	public float mDefenderValue{get;set;}
	public int mDamage{get;set;}
	public AttackType mAttackType{get;set;}

	public int mSkillID{get;set;}
	public SkillTargetType mSkillTargetType{get;set;}
	public List<string> mSkillEffectOperator{get;set;}
	public float mSkillEffectHp{get;set;}
	public float mSkillEffectDef{get;set;}
	public float mSkillEffectStr{get;set;}
	public float mSkillEffectDex{get;set;}
	public float mSkillEffectSpd{get;set;}
	public float mSkillEffectLuc{get;set;}
	public float mSkillEffectCritical{get;set;}
	public float mSkillEffectMiss{get;set;}
	/// <summary>
	/// The critical and miss values each use a pair of dictionaries keyed by string, one for the
	/// value and one for its operator; nothing here checks that the keys of a pair match.
	/// </summary>
	public Dictionary<string,float> mSkillEffectCriticalDic{get;set;}
	public Dictionary<string,string> mSkillEffectCriticalOperatorDic{get;set;}
	public Dictionary<string,float> mSkillEffectMissDic{get;set;}
	public Dictionary<string,string> mSkillEffectMissOperatorDic{get;set;}
}
