/*
 * Drives one combatant in battle. It wraps a PlayData.UnitData record, applies temporary
 * multipliers from m_ChangeStatus over the base stats, and uses coroutines to animate normal
 * attacks, special skills, hit shakes and death. Setup must run before anything else: it stores
 * the data, gives the unit its own atlas copy, registers with the BattleTeam and finds the camera
 * used for dragging. Attack and SpecialAttack hold m_IsAttacking true, so Update stops easing the
 * unit back to m_HomePosition in the middle of an animation. Both attack paths take their numbers
 * from the static CalcDamage and apply them through the clamping HP setter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleUnit : MonoBehaviour
{
	[SerializeField]
	UISprite m_UnitSprite;
	[SerializeField]
	UISprite m_ShadowSprite;
	[SerializeField]
	BattleUnitStatus m_StatusUI;
	[SerializeField]
	BattleDamageLabel m_DamageLabel;
	[SerializeField]
	BattleHealLabel m_HealLabel;
	[SerializeField]
	BattleStatusEffectUI m_StatusEffectUI;
	[SerializeField]
	UISprite m_LeaderSprite;

	bool m_IsEffecting;
	bool m_IsEnemy;

	/// <summary>
	/// Camera found by Setup by walking up the parent chain. The drag handlers use it to turn mouse
	/// screen positions into world positions.
	/// </summary>
	Camera m_BaseCamera;
	/// <summary>
	/// HP, SkillTurn and the base stats are read and written on this object directly, so every
	/// property below depends on Setup having assigned it.
	/// </summary>
	PlayData.UnitData m_UnitData;
	Coroutine m_EffectCoroutine;
	/// <summary>
	/// World-space rest position. Update eases the unit back here, and the attack, skill and shake
	/// animations all end on it.
	/// </summary>
	Vector3 m_HomePosition;
	/// <summary>
	/// True from Attack or SpecialAttack until their coroutine finishes. While it is true, Update
	/// does not pull the unit toward home.
	/// </summary>
	bool m_IsAttacking;
	BattleTeam m_Team;
	Vector3 m_DragStartPos;
	/// <summary>
	/// Becomes true only in DragMode 1, after a drag start the team allows. It is cleared in
	/// OnDragEnd.
	/// </summary>
	bool m_IsDragging;
	bool m_IsDead;
	bool m_Leader;

	/// <summary>
	/// Active status changes. AddStatusChangeEffect merges entries of the same type, so each
	/// StatusChangeType appears at most once. UpdateStatusEffect counts their turns down.
	/// </summary>
	List<StatusChange> m_ChangeStatus = new List<StatusChange>();

	public bool IsLeader
	{
		get{ return m_Leader; }
	}

	public bool IsAttack
	{
		get{ return m_IsAttacking; }
	}

	public bool IsEnemy
	{
		get{ return m_IsEnemy; }
	}

	public PlayData.UnitData UnitData
	{
		get{ return m_UnitData; }
	}

	public  int SkillAttackMaxCount
	{
		get { return m_UnitData.MaxSkillTurn; }
	}

	public int SkillAttackCount
	{
		get { return m_UnitData.SkillTurn; }
		// Only the upper bound is clamped, to SkillAttackMaxCount. A unit without a SpecialSkill
		// always stays at 0, so the per-hit increments have no effect on it.
		set 
		{ 
			if( m_UnitData.SpecialSkill == null )
			{
				m_UnitData.SkillTurn = 0;
			}
			else
			{
				m_UnitData.SkillTurn = value; 
				if( m_UnitData.SkillTurn > SkillAttackMaxCount )
				{
					m_UnitData.SkillTurn = SkillAttackMaxCount;
				}
			}
		}
	}

	public BattleTeam Team
	{
		get{ return m_Team; }
	}

	public Vector3 HomePos
	{
		get{ return m_HomePosition;  }
		set{ m_HomePosition = value; }
	}

	public Vector3 HomeLocalPos
	{
		// Converts m_HomePosition from world space to local space by briefly placing the transform
		// at home and reading localPosition. The original local position is restored before
		// returning.
		get
		{
			Vector3 pos = transform.localPosition;
			transform.position = m_HomePosition;
			Vector3 localPos = transform.localPosition;
			transform.localPosition = pos;
			return localPos;
		}
		// The reverse conversion: the local value is applied, the resulting world position is
		// stored as home, and the transform is then put back.
		set
		{
			Vector3 pos = transform.localPosition;
			transform.localPosition = value;
			m_HomePosition = transform.position;
			transform.localPosition = pos;
		}
	}

	public bool IsDead
	{
		get{ return m_IsDead; }
		set{ m_IsDead = value; }
	}

	public int HP
	{
		get{ return m_UnitData.HP; }
		// Clamps to 0..MaxHP. For example, with MaxHP 100, setting 130 stores 100 and setting -20
		// stores 0. Other code detects a pending death by HP == 0.
		set
		{
			m_UnitData.HP = value;
			if( m_UnitData.HP < 0 )
			{
				m_UnitData.HP = 0;
			}
			else if( m_UnitData.HP > m_UnitData.MaxHP )
			{
				m_UnitData.HP = m_UnitData.MaxHP;
			}
		}
	}

	public int MaxHP
	{
		get{ return m_UnitData.MaxHP; }
		set{ m_UnitData.MaxHP = value; }
	}

	public int STR
	{
		get
		{
			int result = m_UnitData.STR;
			for( int i = 0 ; i < m_ChangeStatus.Count ; i++ )
			{
				if( m_ChangeStatus[i].type != StatusChangeType.STR ) continue;
				// Each matching change multiplies the value and rounds up by adding 0.99 before
				// truncating. For example, base 10 with a 1.25 change gives 12.5 + 0.99 = 13.49,
				// which becomes 13. DEF, DEX, SPD and LUC below follow the same rule.
				result = (int)((result * m_ChangeStatus[i].value) + 0.99f);
			}

			return result;
		}
	}

	public int DEF
	{
		get
		{
			int result = m_UnitData.DEF;
			for( int i = 0 ; i < m_ChangeStatus.Count ; i++ )
			{
				if( m_ChangeStatus[i].type != StatusChangeType.DEF ) continue;
				result = (int)((result * m_ChangeStatus[i].value) + 0.99f);
			}

			return result;
		}
	}

	public int DEX
	{
		get
		{
			int result = m_UnitData.DEX;
			for( int i = 0 ; i < m_ChangeStatus.Count ; i++ )
			{
				if( m_ChangeStatus[i].type != StatusChangeType.DEX ) continue;
				result = (int)((result * m_ChangeStatus[i].value) + 0.99f);
			}

			return result;
		}
	}

	public int SPD
	{
		get
		{
			int result = m_UnitData.SPD;
			for( int i = 0 ; i < m_ChangeStatus.Count ; i++ )
			{
				if( m_ChangeStatus[i].type != StatusChangeType.SPD  ) continue;
				result = (int)((result * m_ChangeStatus[i].value) + 0.99f);
			}
			return result;
		}
	}

	public int LUC
	{
		get
		{
			int result = m_UnitData.LUC;
			for( int i = 0 ; i < m_ChangeStatus.Count ; i++ )
			{
				if( m_ChangeStatus[i].type != StatusChangeType.LUC ) continue;
				result = (int)((result * m_ChangeStatus[i].value) + 0.99f);
			}
			return result;
		}
	}

	public float Critical
	{
		get
		{
			float result = m_UnitData.Critical;
			for( int i = 0 ; i < m_ChangeStatus.Count ; i++ )
			{
				if( m_ChangeStatus[i].type != StatusChangeType.CRITICAL ) continue;
				// Critical changes are added to the rate instead of multiplied. The sum raises the
				// critical chance in CalcDamage.
				result += m_ChangeStatus[i].value;
			}
			return result;
		}
	}

	public Define.ATTRIBUTE Attribute
	{
		get
		{
			return m_UnitData.BaseUnit.Attribute;
		}
	}

	public int LV
	{
		get
		{
			return m_UnitData.Lv;
		}
	}

	/// <summary>
	/// Must be called first, because the stat properties, Update and the drag handlers all read
	/// m_UnitData and m_Team.
	/// </summary>
	public void Setup( BattleTeam team, PlayData.UnitData unitData, int pos, bool isEnemy, bool isLeader )
	{
		m_IsEnemy = isEnemy;
		m_UnitData = unitData;

		// Builds a UIAtlas on this object using a copy of the source material with the BattleUnit
		// shader assigned. The shared atlas material itself is never modified.
		Shader shader = Resources.Load<Shader>( "BattleUnit" );
		if( unitData.BaseUnit.Atlas != null )
		{
			UIAtlas atlas = gameObject.AddComponent<UIAtlas>();
			Material mat = new Material( unitData.BaseUnit.Atlas.spriteMaterial );
			mat.shader = shader;
			atlas.spriteMaterial = mat;
			atlas.spriteList.AddRange( unitData.BaseUnit.Atlas.spriteList.ToArray() );

			// The unit and shadow sprites switch to the new atlas only when it contains a sprite
			// named ID + "_22". Otherwise the prefab's sprites stay as they are.
			bool find = false;
			for( int i = 0 ; i < atlas.spriteList.Count ; i++ )
			{
				if( atlas.spriteList[i].name != unitData.BaseUnit.ID + "_22" ) continue;
				find = true;
				break;
			}

			if( find )
			{
				m_UnitSprite.atlas = atlas;
				m_UnitSprite.spriteName = unitData.BaseUnit.ID + "_22";
				m_ShadowSprite.atlas = atlas;
				m_ShadowSprite.spriteName = unitData.BaseUnit.ID + "_22";
			}
		}

		m_LeaderSprite.gameObject.SetActive( isLeader );
		m_Leader = isLeader;

		name = unitData.BaseUnit.ID.ToString();
		m_Team = team;
		// Registers this unit with the team at the given slot. The team later supplies CanDrag,
		// DragMode, IsDragging and the Units array read here.
		team.AddUnit( this, pos );
		m_IsDead = false;

		// Searches this transform and then each ancestor for the first Camera. If none is found,
		// m_BaseCamera stays null, and the drag handlers need it.
		for( Transform parent = transform ; parent != null ; parent = parent.parent  )
		{
			m_BaseCamera = parent.GetComponent<Camera>();
			if( m_BaseCamera != null ) break;
		}
	}

	public void SetPosition( Vector3 pos, bool immediate = false )
	{
		m_HomePosition = pos;
		transform.localPosition = pos;
	}

	/// <summary>
	/// m_IsAttacking is set before the coroutine starts, so a caller polling IsAttack sees true in
	/// the same frame.
	/// </summary>
	public void Attack( BattleUnit targetUnit )
	{
		m_IsAttacking = true;
		StartCoroutine( AttackCoroutine( targetUnit ) );
	}

	IEnumerator MoveTo( Vector3 targetPos, float sec )
	{
		Vector3 homePos = transform.position;
		for( float t = Time.deltaTime ; ; t += Time.deltaTime )
		{
			// Cubic ease-out: r = 1 - (1 - t/sec)^3. For example, at half the time r = 1 - 0.125 =
			// 0.875 of the distance. After the loop the position snaps exactly onto targetPos.
			float r = t / sec;
			if( r >= 1.0f ) break;
			r = 1.0f - r;
			r = r * r * r;
			r = 1.0f - r;
			Vector3 p = Vector3.Lerp( homePos, targetPos, r );
			transform.position = p;
			yield return null;
		}
		transform.position = targetPos;
	}

	/// <summary>
	/// Steps in order: raise the panel depth so the attacker draws on top, step toward the target,
	/// play the weapon effect, roll and apply damage, add one skill turn to both units, step back,
	/// kill the target if its HP reached 0, then restore the depth and clear m_IsAttacking.
	/// </summary>
	IEnumerator AttackCoroutine( BattleUnit targetUnit )
	{
		m_IsAttacking = true;

		UIPanel panel = GetComponent<UIPanel>();
		int panelDepth = panel.depth;
		panel.depth++;

		Vector3 effectPos = targetUnit.transform.position;
		float movTime = 0.2f;
		Vector3 targetPos = Vector3.zero;;

		// The weapon type selects the effect parameters: range, attackTime and damageTime.
		var param = BattleEffectManager.Instance.GetBattleAttackEffect((int)m_UnitData.BaseUnit.Weapon);
		Vector3 effectStartPos;
		// Short-range weapons step 40% of the way, line up on the target's x and start the effect
		// at the target. Other weapons step only 10% toward it, keep their own x and launch the
		// effect from that point.
		if( param.range == BattleEffect.AttackRange.ShortRange )
		{
			targetPos = Vector3.Lerp( m_HomePosition, targetUnit.transform.position, 0.4f );
			targetPos.x = targetUnit.transform.position.x;
			effectStartPos = effectPos;
			movTime = 0.15f;
		}
		else
		{
			targetPos = Vector3.Lerp( m_HomePosition, targetUnit.transform.position, 0.1f );
			targetPos.x = m_HomePosition.x;
			effectStartPos = targetPos;
			movTime = 0.05f;
		}

		yield return StartCoroutine( MoveTo( targetPos, movTime ) );

		BattleEffectManager.Instance.CreateAttackEffect( param, effectStartPos, effectPos );
		yield return new WaitForSeconds(param.attackTime);

		// prod is true, so this roll includes the random variance, the miss chance and the
		// critical chance.
		UnitDamage damage = CalcDamage( this, targetUnit, true );
		var damageTime = param.damageTime;
		// A miss sets the wait to 0.5 s. A critical lengthens the weapon's damage time by half, so
		// 0.4 s becomes 0.6 s.
		if( damage.isMiss )
		{
			SoundManager.PlaySE("Battle_避け");
			damageTime = 0.5f;
		}
		else if( damage.isCritical )
		{
			SoundManager.PlaySE("Battle_CriticalDamage");
			BattleEffectManager.Instance.CreateDamageEffect( this.Attribute, effectPos );
			damageTime *= 1.5f;
		}
		else
		{
			SoundManager.PlaySE("Battle_Damage");
		}
		targetUnit.Damage(damage, damageTime);
		AddDamageLabel( targetUnit, damage );
		yield return new WaitForSeconds(damageTime);

		// Both attacker and defender gain one skill turn per exchange, capped by the
		// SkillAttackCount setter.
		SkillAttackCount++;
		targetUnit.SkillAttackCount++;
		yield return StartCoroutine( MoveTo( m_HomePosition, movTime ) );
		// The IsDead check keeps Dead from running again on a target that is already dead.
		if( targetUnit.HP == 0 && targetUnit.IsDead == false )
		{
			SoundManager.PlaySE("Battle_Unit死亡");
			targetUnit.Dead( 0.5f );
			yield return new WaitForSeconds( 0.5f );
		}

		panel.depth = panelDepth;
		m_IsAttacking = false;
	}

	public void Damage( UnitDamage damage, float effectSec )
	{
		// HP drops at once through the clamping setter. The coroutine only shakes the sprite.
		HP -= damage.damage;
		StartCoroutine( DamageCoroutine( damage, effectSec ) );
	}

	IEnumerator DamageCoroutine( UnitDamage damage, float sec )
	{
		// Shake amplitude is 0.1 for criticals, 0 for zero damage (so a miss stays still) and 0.05
		// otherwise. The x offset is within ±0.5·r, and the y offset only goes upward.
		float r = 0.05f;
		if( damage.isCritical ) r = 0.1f;
		else if( damage.damage == 0 ) r = 0.0f;

		for( float t = Time.deltaTime ; t < sec ; t += Time.deltaTime )
		{
			// No movement is applied on frames where deltaTime is 0, such as when the time scale
			// is 0.
			if( Time.deltaTime > 0.0f )
			{
				Vector3 p = new Vector3( ( Random.value - 0.5f ), ( Random.value * 0.5f ), 0 );
				p = m_HomePosition + ( p * r );
				transform.position = p;
			}
			yield return null;
		}
		transform.position = m_HomePosition;
	}

	public void SpecialAttack( BattleTeam unitTeam, BattleTeam targetTeam )
	{
		m_IsAttacking = true;
		StartCoroutine( SpecialAttackCoroutine( unitTeam, targetTeam ) );
	}

	IEnumerator SpecialAttackCoroutine( BattleTeam unitTeam, BattleTeam targetTeam )
	{
		SpecialSkill skill = null;
		if( this.UnitData != null && this.UnitData.SpecialSkill != null )
		{
			skill = this.UnitData.SpecialSkill;
		}

		// A unit without its own skill uses a random one from the full list. Subtracting 0.0001
		// keeps the index below list.Length when Random.value returns exactly 1.
		if( skill == null )
		{
			SpecialSkill[] list = App.Instance.GetSpecialSkillAll();
			skill = list[(int)( ( Random.value - 0.0001f ) * list.Length )];
		}


		m_IsAttacking = true;

		// Any drag in progress is ended first, so input does not move the unit during the skill.
		if( m_IsDragging )
		{
			OnDragEnd();
		}

		// Dips to 90% of the home y as a wind-up before the effect appears.
		yield return StartCoroutine( MoveTo( new Vector3( m_HomePosition.x, m_HomePosition.y * 0.9f, m_HomePosition.z ), 0.1f ) );

		BattleUnit[] targetUnits = GetTargetUnits( skill, unitTeam, targetTeam );
		BattleEffectManager.Instance.CreateSpecialEffect( this, skill, targetUnits );
		yield return new WaitForSeconds( 0.3f );

		// The sign of skill.Damage picks the branch. Positive multiplies a normal damage roll,
		// negative heals each target by that fraction of this unit's MaxHP, and zero applies
		// status changes. For example, -0.3 with MaxHP 200 heals up to 60, and the label shows
		// only the HP actually gained after clamping.
		if( skill.Damage > 0.0f )
		{
			for( int i = 0 ; i < targetUnits.Length ; i++ )
			{
				if( targetUnits[i] == null ) continue;
				if( targetUnits[i].IsDead ) continue;
				// Without prod there is no variance, no miss and no critical, so skill damage is
				// fixed by the stats. The multiplied result is then truncated.
				UnitDamage damage = BattleUnit.CalcDamage( this, targetUnits[i] );
				damage.damage = (int)((float)damage.damage * skill.Damage);
				AddDamageLabel( targetUnits[i], damage );
				targetUnits[i].Damage( damage, 0.8f );
				targetUnits[i].SkillAttackCount++;
			}
			SoundManager.PlaySE("Battle_CriticalDamage");
		}
		else if( skill.Damage < 0.0f )
		{
			int hp = (int)((float)-skill.Damage * UnitData.MaxHP);
			for( int i = 0 ; i < targetUnits.Length ; i++ )
			{
				if( targetUnits[i] == null ) continue;
				if( targetUnits[i].IsDead ) continue;
				int befor = targetUnits[i].HP;
				targetUnits[i].HP += hp;
				int heal = targetUnits[i].HP - befor;
				AddHealLabel( targetUnits[i], heal );
			}
		}
		else
		{
			for( int i = 0 ; i < targetUnits.Length ; i++ )
			{
				targetUnits[i].ChangeStatus( skill );
			}
		}
		yield return new WaitForSeconds( 0.5f );

		yield return StartCoroutine( MoveTo( m_HomePosition, 0.1f ) );

		// deadCount only decides whether the death sound plays and the 0.5 s wait happens. Null
		// slots add to it but are skipped in the loop below.
		int deadCount = 0;
		for( int i = 0 ; i < targetTeam.Units.Length ; i++ )
		{
			if( targetTeam.Units[i] == null || ( targetTeam.Units[i].HP == 0 && targetTeam.Units[i].IsDead == false ) )
			{
				deadCount++;
			}
		}

		if( deadCount > 0 )
		{
			SoundManager.PlaySE("Battle_Unit死亡");
			for( int i = 0 ; i < targetTeam.Units.Length ; i++ )
			{
				if( targetTeam.Units[i] == null ) continue;
				if( targetTeam.Units[i].HP == 0 && targetTeam.Units[i].IsDead == false )
				{
					targetTeam.Units[i].Dead( 0.5f );
				}
			}
			yield return new WaitForSeconds( 0.5f );
		}

		m_IsAttacking = false;
	}

	/// <summary>
	/// Builds the target list from skill.Target. SELF adds this unit, TEAM_MATE, TEAM and ALL scan
	/// the own team, ENEMY_TEAM and ALL scan the opposing team, and ENEMY takes a single unit from
	/// the team's FindTarget. The scans skip null slots and units at 0 HP, and TEAM_MATE also skips
	/// this unit. A unit is added once for each matching entry in skill.Attributes. NONE and ALL
	/// entries match every unit, and SAME matches units that share this unit's attribute.
	/// </summary>
	BattleUnit[] GetTargetUnits( SpecialSkill skill, BattleTeam unitTeam, BattleTeam targetTeam )
	{
		List<BattleUnit> targetList = new List<BattleUnit>();	//検索

		//対象単体
		if( skill.Target == Define.SKILL_TARGET.SELF )
		{
			targetList.Add( this );
		}

		if( skill.Target == Define.SKILL_TARGET.TEAM_MATE ||
				skill.Target == Define.SKILL_TARGET.TEAM ||
				skill.Target == Define.SKILL_TARGET.ALL )
		{
			for( int i = 0 ; i < unitTeam.Units.Length ; i++ )
			{
				if( unitTeam.Units[i] == null ) continue;
				if( unitTeam.Units[i].HP == 0 ) continue;
				if( skill.Target == Define.SKILL_TARGET.TEAM_MATE && unitTeam.Units[i] == this ) continue;

				for( int j = 0 ; j < skill.Attributes.Length ; j++ )
				{
					if( skill.Attributes[j] == Define.ATTRIBUTE.NONE ||
							skill.Attributes[j] == Define.ATTRIBUTE.ALL ||
							( skill.Attributes[j] == Define.ATTRIBUTE.SAME && this.Attribute == unitTeam.Units[i].Attribute  ) ||
							unitTeam.Units[i].Attribute == skill.Attributes[j] ) 
					{
						targetList.Add( unitTeam.Units[i] );
					}
				}
			}
		}

		if( skill.Target == Define.SKILL_TARGET.ENEMY_TEAM ||
				skill.Target == Define.SKILL_TARGET.ALL )
		{
			for( int i = 0 ; i < targetTeam.Units.Length ; i++ )
			{
				if( targetTeam.Units[i] == null ) continue;
				if( targetTeam.Units[i].HP == 0 ) continue;

				for( int j = 0 ; j < skill.Attributes.Length ; j++ )
				{
					if( skill.Attributes[j] == Define.ATTRIBUTE.NONE ||
							skill.Attributes[j] == Define.ATTRIBUTE.ALL ||
							( skill.Attributes[j] == Define.ATTRIBUTE.SAME && this.Attribute == targetTeam.Units[i].Attribute  ) ||
							targetTeam.Units[i].Attribute == skill.Attributes[j] ) 
					{
						targetList.Add( targetTeam.Units[i] );
					}
				}
			}
		}

		//敵単体
		if( skill.Target == Define.SKILL_TARGET.ENEMY )
		{
			BattleUnit targetUnit = unitTeam.FindTarget( this, targetTeam );
			targetList.Add( targetUnit );
		}

		return targetList.ToArray();
	}

	public void ShowUnitStatus( bool show )
	{
		if( show )
		{
			// The panel is set up from this unit each time it is shown, so it reflects the current
			// HP and stats.
			m_StatusUI.Setup( this );
			m_StatusUI.Show();
		}
		else
		{
			m_StatusUI.Hide();
		}
	}

	public static UnitDamage CalcDamage( BattleUnit offence, BattleUnit defence, bool prod = false )
	{
		Define.ATTRIBUTE oAttr = offence.Attribute;
		Define.ATTRIBUTE dAttr = defence.Attribute;
		// Attribute multiplier table. The row is the attacker's attribute and the column the
		// defender's, both by the enum's integer value. For example, rate[0,1] is 1.25 and
		// rate[1,0] is 0.75.
		float[,] rate = {
			{ 1.0f, 1.25f, 1.0f, 0.75f, 0.70f, 0.70f },
			{ 0.75f, 1.0f, 1.25f, 1.0f, 0.70f, 0.70f },
			{ 1.0f, 0.75f, 1.0f, 1.25f, 0.70f, 0.70f },
			{ 1.25f, 1.0f, 0.75f, 1.0f, 0.70f, 0.70f },
			{ 1.3f, 1.3f, 1.3f, 1.3f, 1.0f, 1.50f },
			{ 1.3f, 1.3f, 1.3f, 1.3f, 1.5f, 1.0f },
		};
		float attrRate = rate[(int)oAttr, (int)dAttr];

		float offenceStr = offence.STR;
		// Attack power is (STR + LV) × attribute rate, and defence below is DEF + LV. With prod,
		// each one gets its own random factor between 0.8 and 1.2.
		offenceStr = (offence.STR + offence.LV )* attrRate;

		if( prod )
		{
			offenceStr *= Random.Range(0.8f, 1.2f);
		}

		float defenceDef = defence.DEF;
		defenceDef =(defence.DEF + defence.LV );

		if( prod )
		{
			defenceDef *= Random.Range(0.8f, 1.2f);
		}

		float offenceDex = offence.DEX;
		float defenceDex = defence.DEX;
		float missRate = 0.0f;	//回避率
		// With prod the miss chance defaults to 5%. When neither DEX is four times the other, it
		// is 0.2 × (1 - (oDex - dDex)/oDex). For example, oDex 10 and dDex 15 give 0.2 × 1.5 =
		// 0.3. A defender with four times the DEX gets 0.9, an attacker with four times the DEX
		// keeps 0.05, and the result is clamped to 0..0.9.
		if( prod )
		{
			missRate = 0.05f;
			if( offenceDex < 4.0f * defenceDex  && defenceDex < 4.0f * offenceDex )
			{
				missRate = 0.2f * ( 1.0f - ( offenceDex - defenceDex ) / offenceDex );
			}
			else if( defenceDex >= 4.0f * offenceDex )
			{
				missRate = 0.9f;
			}
			if( missRate < 0.0f )
			{
				missRate = 0.0f;
			}
			else if( missRate > 0.9f )
			{
				missRate = 0.9f;
			}
		}

		float offenceLuc = offence.LUC;
		float defenceLuc = defence.LUC;
		float criticalRate = 0.0f;	//基礎やくうぃてぃかるりつ
		// While the defender's LUC is under twice the attacker's, the critical chance is 0.3 × (1
		// + (oLuc - dLuc)/oLuc); otherwise it is 0. For example, oLuc 10 and dLuc 5 give 0.45. The
		// value is clamped to 0..0.6 before the Critical bonuses are added, so the final chance
		// can go above 0.6.
		if( prod )
		{
			if( defenceLuc < offenceLuc * 2 )
			{
				criticalRate = 0.3f * ( 1.0f + ( offenceLuc - defenceLuc ) / offenceLuc );
			}
			else
			{
				criticalRate = 0.0f;
			}
			if( criticalRate < 0.0f )
			{
				criticalRate = 0.0f;
			}
			else if( criticalRate > 0.6f )
			{
				criticalRate = 0.6f;
			}
			criticalRate += offence.Critical;
		}

		UnitDamage damage = new UnitDamage();

		// Both random numbers are always drawn, and a miss takes priority over a critical. Without
		// prod both rates are 0, so neither can trigger.
		float missR = Random.Range( 0.0f, 1.0f );
		float criticalR = Random.Range( 0.0f, 1.0f );
		if( missR < missRate )
		{
			damage.isMiss = true;
		}
		else if( criticalR < criticalRate )
		{
			damage.isCritical = true;
		}

		if( damage.isMiss == false )	//ミス判定が無い場合は
		{
			// Damage is (2 × attack - defence) / 2, truncated, with a minimum of 1 on a hit. For
			// example, attack 30 and defence 20 give 20. A miss leaves damage at 0.
			damage.damage = (int)((offenceStr * 2  - defenceDef) / 2);
			if( damage.damage <= 0 )
			{
				damage.damage = 1;
			}
		}
		damage.attr = oAttr;
		return damage;
	}

	public void Dead( float sec )
	{
		// Forces HP to 0 and sets the dead flag, which keeps the attack and skill coroutines from
		// calling Dead on this unit again.
		HP = 0;
		m_IsDead = true;

		BattleEffectManager.Instance.CreateEffect( "ユニット死亡", this.transform.position, this.transform.position );

		m_UnitSprite.color = new Color( 0.5f, 0, 0 );
		m_StatusUI.gameObject.SetActive( false );
	}

	/// <summary>
	/// In DragMode 1 the unit is dragged itself when the team allows it. Any other mode passes the
	/// event to the team.
	/// </summary>
	void OnDragStart()
	{
		if( m_Team.DragMode == 1 )
		{
			if( m_Team.CanDrag )
			{
				m_IsDragging = true;
				m_DragStartPos = Input.mousePosition;
			}
		}
		else
		{
			m_Team.OnDragStart();
		}
	}

	void OnDrag( Vector2 delta )
	{
		if( m_Team.DragMode == 1 )
		{
			if( m_Team.CanDrag == false ) return;
			if( m_IsDragging == false ) return;
			// Converts the mouse position through the base camera, sets z to 0, and reports the
			// resulting local position to the team on every drag step.
			Vector3 pos = Input.mousePosition;
			pos = m_BaseCamera.ScreenToWorldPoint( pos );
			pos.z = 0;
			transform.position = pos;
			pos = transform.localPosition;
			m_Team.DropUnit( this, pos );
		}
		else
		{
			m_Team.OnDrag( delta );
		}
	}

	void OnDragEnd()
	{
		if( m_Team.DragMode == 1 )
		{
			if( m_IsDragging == false ) return;;
			Vector3 pos = Input.mousePosition;
			pos = m_BaseCamera.ScreenToWorldPoint( pos );
			pos.z = 0;
			// The world position is moved only long enough to compute the local drop point, then
			// put back. The team's DropUnit receives that point.
			Vector3 home = transform.position;
			transform.position = pos;
			pos = transform.localPosition;
			transform.position = home;

			m_Team.DropUnit( this, pos );
			m_IsDragging = false;
		}
		else
		{
			m_Team.OnDragEnd();
		}
	}

	public void OnPress( bool press )
	{
		m_Team.OnPress( press );
	}
	void Update()
	{
		if( m_Team == null ) return;
		// Ends a drag the team no longer permits, including one still open when dragging gets
		// disabled.
		if( m_Team.CanDrag == false && m_IsDragging )
		{
			OnDragEnd();
		}

		// While idle and the team is not dragging, the unit closes 10 × deltaTime of the remaining
		// gap each frame and stops once within 0.001 units of home.
		if( IsAttack == false && m_Team.IsDragging == false && Vector3.Distance( m_HomePosition, this.transform.position ) >= 0.001f )
		{
			transform.position = Vector3.Lerp( transform.position, m_HomePosition, Time.deltaTime * 10.0f ); 
		}
	}
	void AddDamageLabel( BattleUnit unit, UnitDamage damage )
	{
		// The serialized label acts as a template. It is kept inactive, and each popup is a clone
		// parented beside it that keeps its local transform values.
		if( m_DamageLabel.gameObject.activeSelf )
		{
			m_DamageLabel.gameObject.SetActive(false);
		}
		BattleDamageLabel label = Instantiate( m_DamageLabel );
		label.transform.SetParent( m_DamageLabel.transform.parent, false );
		label.Setup( unit, damage );
	}

	void AddHealLabel( BattleUnit unit, int heal )
	{
		if( m_HealLabel.gameObject.activeSelf )
		{
			m_HealLabel.gameObject.SetActive(false);
		}
		BattleHealLabel label = Instantiate( m_HealLabel );
		// Heal popups share the damage label's parent, so both kinds of label appear in the same
		// place in the hierarchy.
		label.transform.SetParent( m_DamageLabel.transform.parent, false );
		label.Setup( unit, heal );
	}

	public void UpdateStatusEffect( bool turnEnd = false )
	{
		if( turnEnd )
		{
			// At turn end each change loses one turn and is removed at 0 or below. Iterating
			// backward keeps RemoveAt from skipping entries. For example, a 3-turn change survives
			// two turn ends and is removed on the third.
			for( int i = m_ChangeStatus.Count - 1 ; i >= 0 ; i-- )
			{
				m_ChangeStatus[i].turn = m_ChangeStatus[i].turn - 1;
				if( m_ChangeStatus[i].turn <= 0 )
				{
					m_ChangeStatus.RemoveAt( i );
				}
			}
		}
		// The icons are refreshed on every call, not only at turn end.
		m_StatusEffectUI.Setup( m_ChangeStatus.ToArray() );
	}

	public void HideStatusEffect()
	{
		m_StatusEffectUI.gameObject.SetActive( false );
	}

	void ChangeStatus( SpecialSkill skill )
	{
		// The magnitude of EffectTurn is the duration, and a negative value also adds a DELAY
		// entry. Only stat multipliers that differ from 1.0 become entries.
		int turn = Mathf.Abs( skill.EffectTurn );

		if( skill.EffectTurn < 0 )
		{
			AddStatusChangeEffect(StatusChangeType.DELAY, turn, 0.0f );
		}

		if( skill.DEF != 1.0f )
		{
			AddStatusChangeEffect( StatusChangeType.DEF, turn, skill.DEF );
		}

		if( skill.DEX != 1.0f)
		{
			AddStatusChangeEffect( StatusChangeType.DEX, turn, skill.DEX );
		}

		if( skill.SPD != 1.0f)
		{
			AddStatusChangeEffect( StatusChangeType.SPD, turn, skill.SPD );
		}

		if( skill.STR != 1.0f)
		{
			AddStatusChangeEffect( StatusChangeType.STR, turn, skill.STR );
		}

		if( skill.LUC != 1.0f)
		{
			AddStatusChangeEffect( StatusChangeType.LUC, turn, skill.LUC );
		}

		UpdateStatusEffect();
	}

	void AddStatusChangeEffect( StatusChangeType type, int turn, float value )
	{
		StatusChange change = new StatusChange();
		change.type = type;
		change.turn = turn;
		change.value = value;

		// An existing entry of the same type is merged: turns add and multipliers multiply. For
		// example, STR 1.2 for 2 turns plus STR 1.5 for 3 turns becomes STR 1.8 for 5 turns.
		for( int i = 0 ; i < m_ChangeStatus.Count; i++ )
		{
			if( m_ChangeStatus[i].type == type )
			{
				m_ChangeStatus[i].turn += turn;
				m_ChangeStatus[i].value *= value;
				return;
			}
		}
		if( type == StatusChangeType.DELAY )
		{
			Debug.Log("aaa");
		}
		m_ChangeStatus.Add( change );
	}

	public bool IsDelay()
	{
		// Stays true until UpdateStatusEffect ages the DELAY entry out.
		for( int i = 0 ; i < m_ChangeStatus.Count; i++ )
		{
			if( m_ChangeStatus[i].type == StatusChangeType.DELAY ) return true;
		}
		return false;
	}

	public void Revival()
	{
		// The difference is computed before HP is refilled, so the label shows exactly the HP
		// restored. The skill counter is filled only when the unit has a nonzero cap.
		int heal = MaxHP - HP;
		HP = MaxHP;
		m_IsDead = false;
		if( SkillAttackMaxCount > 0 )
		{
			SkillAttackCount = SkillAttackMaxCount;
		}
		m_UnitSprite.color = Color.white;
		m_StatusUI.gameObject.SetActive( true );
		AddHealLabel( this, heal );
		SoundManager.PlaySE("Battle_回復");
		BattleEffectManager.Instance.CreateEffect( "402大回復", this.transform.position, this.transform.position );
	}

	/// <summary>
	/// Types used by m_ChangeStatus. CRITICAL values are added, DELAY carries no value, and the
	/// rest multiply their stat.
	/// </summary>
	public enum StatusChangeType
	{
		DEF,
		STR,
		DEX,
		SPD,
		LUC,
		CRITICAL,
		DELAY,
	}

	/// <summary>
	/// Returned by CalcDamage. damage is 0 on a miss and at least 1 on a hit, and attr is the
	/// attacker's attribute.
	/// </summary>
	public struct UnitDamage
	{
		public int damage;
		public bool isCritical;
		public bool isMiss;
		public Define.ATTRIBUTE attr;
	}

	/// <summary>
	/// A class rather than a struct, so entries in m_ChangeStatus can be changed in place through
	/// the list indexer.
	/// </summary>
	public class StatusChange
	{
		public StatusChangeType type;
		public float value;
		public int turn;
	}

	public struct AttackEffectParam {
		public string effectName;
		public string seName;
		public float damageDelay;
		public float damageTime;
		public AttackEffectParam(string effect, string se, float delay, float tim )
		{
			effectName = effect;
			seName = se;
			damageDelay = delay;
			damageTime = tim;
		}
	}
}
