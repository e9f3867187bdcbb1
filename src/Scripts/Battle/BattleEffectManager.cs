/*
 * Serves as the single scene-wide spawner for battle visual effects, reached through the static
 * Instance. Awake gathers child BattleEffect objects as named templates, and inspector arrays
 * supply attack templates, per-attribute damage templates and special-skill templates. Each Create
 * method follows the same path: shift the position on z, deactivate the template, clone it under
 * this object, place it, fill the BattleEffect fields, then activate the clone and return it.
 * CreateSpecialEffect also chooses positions from the skill's target area, tints particles by the
 * caster's attribute and plays a sound.
 */
using UnityEngine;


/// <summary>
/// バトルエフェクトマネージャ.
/// </summary>
public class BattleEffectManager : MonoBehaviour {
	//==========================================================================
	//クラス定数.


	//==========================================================================
	//メンバ定数.


	//==========================================================================
	//クラス変数.

	/// <summary>
	/// 自身のインスタンス.
	/// </summary>
	static private BattleEffectManager s_Instance;


	//==========================================================================
	//メンバ変数.

	/// <summary>
	/// バトルエフェクト.
	/// </summary>
	private BattleEffect[] m_Effects;


	//==========================================================================
	//インスペクタ設定メンバ変数.

	/// <summary>
	/// バトルエフェクト攻撃パラメータ.
	/// </summary>
	[SerializeField] private BattleEffect.AttackEffectParam[] m_AttackEffects;


	/// <summary>
	/// バトルエフェクトダメージパラメータ.
	/// </summary>
	[SerializeField] private BattleEffect.DamageEffectParam[] m_DamageEffects;


	/// <summary>
	/// スペシャルスキルエフェクト.
	/// </summary>
	[SerializeField] private BattleEffect.SpecialEffectParam[] m_SpecialEffects;



	//==========================================================================
	//プロパティ.

	/// <summary>
	/// 自身のインスタンスを取得.
	/// </summary>
	/// <value>自身のインスタンス.</value>
	static public BattleEffectManager Instance {
		// Null until an Awake has run, and null again after that instance is destroyed.
		get { return s_Instance; }
	}



	
	//==========================================================================
	//Unityイベント.

	/// <summary>
	/// 起動時の初期化.
	/// </summary>
	private void Awake() {
		// 自身このインスタンスを設定.
		if (s_Instance == null) {
			s_Instance = this;
			// The true argument includes inactive children. Each one is switched off so it serves
			// only as a template that CreateEffect clones by GameObject name.
			m_Effects  = GetComponentsInChildren<BattleEffect>(true);
			for (int i=0; i<m_Effects.Length; i++) {
				m_Effects[i].gameObject.SetActive(false);
			}
		} else {
			// A second manager removes only this component; its GameObject and children stay in
			// the scene.
			Object.Destroy(this);
		}
	}


	/// <summary>
	/// 破棄時の処理.
	/// </summary>
	void OnDestroy() {
		// This check keeps a destroyed duplicate from clearing the live instance.
		if (s_Instance == this) {
			s_Instance = null;
		}
	}



	//==========================================================================
	//クラスメソッド.

	/// <summary>
	/// 攻撃エフェクトを取得.
	/// </summary>
	/// <returns>攻撃エフェクト.</returns>
	/// <param name="n">インデックス.</param>
	public BattleEffect.AttackEffectParam GetBattleAttackEffect(int n) {
		// n is used directly as an index, so it must lie between 0 and m_AttackEffects.Length - 1.
		return m_AttackEffects[n];
	}


	/// <summary>
	/// 攻撃エフェクトを生成.
	/// </summary>
	/// <returns>攻撃エフェクト.</returns>
	/// <param name="param">攻撃パラメータ.</param>
	/// <param name="pos1">開始位置.</param>
	/// <param name="pos2">目標位置.</param>
	public GameObject CreateAttackEffect(BattleEffect.AttackEffectParam param, Vector3 pos1, Vector3 pos2) {
		// pos1 and pos2 are Vector3 copies, so this one-unit shift along -z leaves the caller's
		// vectors untouched.
		pos1.z--;
		pos2.z--;
		
		// Turning the template off first makes the clone start inactive. Its components only start
		// at the SetActive(true) below, after HomePos, TargetPos and AttackParam are set.
		if (param.effect.activeSelf) {
			param.effect.SetActive(false);
		}
		var effect = (GameObject)Instantiate(param.effect);
		var battleEffect = effect.GetComponent<BattleEffect>();
		// Parenting with worldPositionStays false does not affect the result, because the world
		// position is assigned right after.
		effect.transform.SetParent(transform, false);
		effect.transform.position   = pos1;
		effect.transform.rotation   = Quaternion.identity;
		battleEffect.HomePos        = pos1;
		battleEffect.TargetPos      = pos2;
		battleEffect.AttackParam    = param;

		effect.gameObject.SetActive(true);

		return effect;
	}


	/// <summary>
	/// ダメージエフェクトを生成.
	/// </summary>
	/// <returns>ダメージエフェクト.</returns>
	/// <param name="attr">属性.</param>
	/// <param name="pos">位置.</param>
	public GameObject CreateDamageEffect(Define.ATTRIBUTE attr, Vector3 pos) {
		pos.z--;
		
		// The attribute enum value is the index into m_DamageEffects, so the array order must
		// follow Define.ATTRIBUTE. The same deactivate-clone-activate sequence as
		// CreateAttackEffect follows.
		if (m_DamageEffects[(int)attr].effect.activeSelf) {
			m_DamageEffects[(int)attr].effect.SetActive(false);
		}
		var effect       = (GameObject)Instantiate(m_DamageEffects[(int)attr].effect);
		var battleEffect = effect.GetComponent<BattleEffect>();
		effect.transform.SetParent(transform, false);
		effect.transform.position   = pos;
		effect.transform.rotation   = Quaternion.identity;
		// Home and target are the same point, so the effect has no travel distance.
		battleEffect.HomePos        = pos;
		battleEffect.TargetPos      = pos;

		effect.gameObject.SetActive(true);
		return effect;
	}


	/// <summary>
	/// 任意のエフェクトを生成.
	/// </summary>
	/// <returns>エフェクト.</returns>
	/// <param name="effectName">任意のエフェクト名.</param>
	/// <param name="pos1">開始位置.</param>
	/// <param name="pos2">目標位置.</param>
	/// <param name="movTime">移動時間.</param>
	public GameObject CreateEffect(string effectName, Vector3 pos1, Vector3 pos2, float movTime = 0.0f) {
       
		pos1.z--;
		pos2.z--;

		//該当アビリティをエフェクト一覧から存在確認して生成する
		for (int i = 0; i < m_Effects.Length; i++)
		{
		    // Lookup is by exact GameObject name among the templates gathered in Awake. The first
		    // match is cloned, and a name with no match returns null.
		    if (m_Effects[i] != null && m_Effects[i].gameObject.name == effectName)
		    {
                if (m_Effects[i].gameObject.activeSelf) {
                    m_Effects[i].gameObject.SetActive(false);
                }
                var effect2       = (GameObject)Instantiate(m_Effects[i].gameObject);
                var battleEffect = effect2.GetComponent<BattleEffect>();
                effect2.transform.SetParent(transform, false);
                effect2.transform.position   = pos1;
                effect2.transform.rotation   = Quaternion.identity;
                battleEffect.HomePos         = pos1;
                battleEffect.TargetPos       = pos2;
                // MoveTime stays 0 when the caller omits movTime.
                battleEffect.MoveTime        = movTime;

                effect2.gameObject.SetActive(true);

                return effect2;
          }
       }

		return null;

	}



	/// <summary>
	/// シェーダーを変更.
	/// </summary>
	private void ChangeParticleShader(Transform t, Shader s) {
		if (t == null || s == null) {
			return;
		}
		// Each ParticleSystem renderer gets a new Material copied from its current one with the
		// shader swapped. The method then recurses into every child, so the whole subtree under t
		// is covered.
		var      ps = t.GetComponent<ParticleSystem>();
		if (ps   != null) {
			var rr = (ParticleSystemRenderer)ps.GetComponent<Renderer>();
			if (rr != null) {
				var mat = new Material(rr.material);
				mat.shader = s;
				rr.material = mat;
			}
		}
		for (var i=0; i<t.childCount; i++) {
			var child = t.GetChild(i);
			ChangeParticleShader(child, s);
		}
	}


	/// <summary>
	/// スペシャルスキルエフェクトを生成する.
	/// </summary>
	/// <param name="unit">発動ユニット.</param>
	/// <param name="skill">スペシャルスキル.</param>
	/// <param name="targetUnits">対象ユニット群.</param>
	public BattleEffect[] CreateSpecialEffect(BattleUnit unit, SpecialSkill skill, BattleUnit[] targetUnits) {
		//派生先ユニットのチーム一覧を取得.
		var targetTeams = new System.Collections.Generic.List<BattleTeam>();
		// Each team is collected once, compared by reference, in the order its first unit appears
		// in targetUnits. Team-area effects use this list.
		for (int i=0; i<targetUnits.Length; i++) {
			//既に登録済みのチームかチェック.
			bool found = false;
			for (int j=0; j<targetTeams.Count; j++) {
				if (targetUnits[i].Team == targetTeams[j]) {
					found = true;
				}
			}
			if (!found) {
				targetTeams.Add(targetUnits[i].Team);
			}
		}

		// スペシャルスキルエフェクトデータを取得.
		var effectData = new BattleEffect.SpecialEffectParam();
		// Entries are scanned in order for an id equal to the skill ID. A match copies that entry
		// into effectData, and once effectData has a name the inner scan stops early.
		for (int i=0; i<m_SpecialEffects.Length; i++) {
			for (int j=0; j<m_SpecialEffects[i].ids.Length; j++) {
				if (m_SpecialEffects[i].ids[j] == (long)skill.ID) {
					effectData = m_SpecialEffects[i];
					break;
				}
				if (!string.IsNullOrEmpty(effectData.name)) {
					break;
				}
			}
		}

		// スペシャルスキルエフェクトが存在していなければ返却する.
		if (string.IsNullOrEmpty(effectData.name)) {
			// A skill with no matching entry spawns nothing and plays no sound.
			return null;
		}


		var effectPositions = new System.Collections.Generic.List<Vector3>();
		// Single gives one position per target unit, Team one per distinct team, and All one
		// effect at the world origin. For example, three targets on two teams yield three effects
		// for Single, two for Team and one for All.
		if (effectData.area == BattleEffect.SpecialTargetArea.Single) {

			// エフェクトの位置を参照先ユニットの座標にする.
			for (int i=0; i<targetUnits.Length; i++) {
				effectPositions.Add(targetUnits[i].transform.position);
			}
		} else if (effectData.area == BattleEffect.SpecialTargetArea.Team) {
      
			// エフェクトの位置を参照チームのセンターにする.
			for (int i=0; i<targetTeams.Count; i++) {
				effectPositions.Add(targetTeams[i].transform.position);
			}
		} else if (effectData.area == BattleEffect.SpecialTargetArea.All) {
      
			// 全体範囲の場合は画面中央に設定する.
			effectPositions.Add(Vector3.zero);
		}

		// The tint comes from the casting unit's attribute; any attribute not listed keeps white.
		var effectColor = Color.white;
		if (unit.UnitData.BaseUnit.Attribute == Define.ATTRIBUTE.FIRE) {
			effectColor = new Color(1f, 0.6f, 0.3f); // 赤
		} else if (unit.UnitData.BaseUnit.Attribute == Define.ATTRIBUTE.WIND) {
			effectColor = new Color(0.2f, 1f, 0.4f); // 緑
		} else if (unit.UnitData.BaseUnit.Attribute == Define.ATTRIBUTE.SOIL) {
			effectColor = new Color(0.6f, 0.4f, 0); // 黄
		} else if (unit.UnitData.BaseUnit.Attribute == Define.ATTRIBUTE.WATER) {
			effectColor = new Color(0.2f, 0.8f, 1f); // 青
		} else if (unit.UnitData.BaseUnit.Attribute == Define.ATTRIBUTE.LIGHT) {
			effectColor = new Color(1f, 1f, 0.2f);
		} else if (unit.UnitData.BaseUnit.Attribute == Define.ATTRIBUTE.DARK) {
			effectColor = new Color(1f, 0.2f, 1f);
		}

		// エフェクトを生成する.
		var effects = new BattleEffect[effectPositions.Count];
		for (int i=0; i<effectPositions.Count; i++) {
			if (effectData.effect.activeSelf) {
				effectData.effect.SetActive(false);
			}

			var effect       = (GameObject)Instantiate(effectData.effect);
			var battleEffect = effect.GetComponent<BattleEffect>();
			effect.transform.SetParent(transform, false);
			effect.transform.position   = effectPositions[i];
			if (effectData.rotation == BattleEffect.SpecialRotation.LookAt) {
				// LookRotation with Vector3.forward as the forward axis turns the effect about z,
				// so its up axis points from the caster toward this effect position.
				effect.transform.rotation   = Quaternion.LookRotation(Vector3.forward, effectPositions[i] - unit.transform.position);
			} else {
				effect.transform.rotation   = Quaternion.identity;
			}
			battleEffect.HomePos        = effectPositions[i];
			battleEffect.TargetPos      = effectPositions[i];
      
			for (int j = 0; j < battleEffect.ColorChangeParticles.Length; j++) {
				// Only particles listed in ColorChangeParticles are tinted, and their start color
				// is set before activation.
				battleEffect.ColorChangeParticles[j].startColor = effectColor;
			}

			effect.gameObject.SetActive(true);

			effects[i] = battleEffect;
		}
		// The sound plays once per call, however many effects were created.
		if (!string.IsNullOrEmpty(effectData.se)) {
			SoundManager.PlaySE(effectData.se);
		}
		return effects;
	}
}
