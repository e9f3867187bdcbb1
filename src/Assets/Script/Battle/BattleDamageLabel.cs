/*
 * Shows a value over a unit, then floats it up 60 units while fading it out over 0.8 s. After that
 * it destroys its own GameObject, so each label is used only once.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ユニットの上に浮かび上がって消えるダメージ表示
/// </summary>
public class BattleDamageLabel : MonoBehaviour
{
	[SerializeField]
	UILabel m_Label;

	public void Setup( BattleUnit unit, BattleUnit.UnitDamage damage )
	{
		// Miss is checked before critical, so damage flagged as both shows MISS.
		if( damage.isMiss )
		{
			Popup( unit, "MISS", Color.gray );
		}
		else if( damage.isCritical )
		{
			Popup( unit, damage.damage + "!", Color.yellow );
		}
		else
		{
			Popup( unit, damage.damage.ToString(), Color.white );
		}
	}

	protected void Popup( BattleUnit unit, string text, Color color )
	{
		gameObject.SetActive( true );
		transform.position = unit.transform.position;
		m_Label.text = text;
		m_Label.color = color;
		StartCoroutine( PopupCoroutine( 0.8f ) );
	}

	IEnumerator PopupCoroutine( float sec )
	{
		Vector3 start = transform.localPosition;
		for( float t = 0.0f ; t < sec ; t += Time.deltaTime )
		{
			// Rise and fade are linear in t; at t = 0.4 the label is 30 units up with alpha 0.5.
			transform.localPosition = start + new Vector3( 0, 60.0f * t / sec, 0 );
			m_Label.alpha = 1.0f - ( t / sec );
			yield return null;
		}
		Destroy( gameObject );
	}
}
