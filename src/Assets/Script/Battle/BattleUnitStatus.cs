/*
 * Mirrors one unit's HP into a gauge and text every frame; Show and Hide only toggle the
 * GameObject.
 */
using UnityEngine;

/// <summary>
/// バトル中のユニットのHP表示
/// </summary>
public class BattleUnitStatus : MonoBehaviour
{
	[SerializeField]
	GageBarSprite m_HPGage;
	[SerializeField]
	UILabel m_HPLabel;

	BattleUnit m_Unit;

	public void Setup( BattleUnit unit )
	{
		m_Unit = unit;
		Update();
	}

	public void Show()
	{
		gameObject.SetActive( true );
	}

	public void Hide()
	{
		gameObject.SetActive( false );
	}

	void Update()
	{
		if( m_Unit == null ) return;

		// Zero MaxHP gives an empty gauge; 50 of 200 gives 0.25.
		m_HPGage.V = ( m_Unit.MaxHP > 0 ) ? (float)m_Unit.HP / (float)m_Unit.MaxHP : 0.0f;
		m_HPLabel.text = m_Unit.HP + "/" + m_Unit.MaxHP;
	}
}
