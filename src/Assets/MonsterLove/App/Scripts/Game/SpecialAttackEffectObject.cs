/*
 * Shows a cut-in with the unit's sprite and special skill name, then hides its own GameObject
 * after 1.5 seconds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 必殺技発動時のカットイン演出
/// </summary>
public class SpecialAttackEffectObject : MonoBehaviour
{
	[SerializeField]
	private UISprite m_UnitSprite = null;
	[SerializeField]
	private UILabel m_SkillNameLabel = null;

	public void Effect(BattleUnit unit)
	{
		gameObject.SetActive(true);

		m_UnitSprite.atlas = unit.UnitData.BaseUnit.Atlas;
		m_UnitSprite.spriteName = unit.UnitData.BaseUnit.ID + "_20";
		// A unit without a special skill shows an empty name.
		m_SkillNameLabel.text = (unit.UnitData.SpecialSkill != null) ? unit.UnitData.SpecialSkill.Name : string.Empty;

		// Stopping older coroutines means a repeated cut-in gets the full 1.5 s instead of being
		// hidden by an earlier timer.
		StopAllCoroutines();
		StartCoroutine(EffectCoroutine(1.5f));
	}

	private IEnumerator EffectCoroutine(float sec)
	{
		yield return new WaitForSeconds(sec);
		gameObject.SetActive(false);
	}
}
