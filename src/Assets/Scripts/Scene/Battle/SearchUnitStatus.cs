/*
 * Shows the HP gauge of one team member, picked by this object's sibling index. Indices 0 to 3
 * read CurrentTeam.Units at that index, and any other index counts as an empty slot. Start refills
 * that unit's HP to MaxHP, or, for an empty slot, disables the button and hides the gauge's
 * parent. Update re-reads the unit every frame, so reordering siblings changes which unit is
 * shown.
 */
using UnityEngine;

public class SearchUnitStatus : MonoBehaviour
{

    [SerializeField]
    private GageBarSprite		m_GageBarSprite;
    [SerializeField]
    private UILabel				m_HpLabel;
	[SerializeField]
	private ParticleSystem		m_RecoveryEffect;
	[SerializeField]
	private UIButton			m_Button;

	private PlayData.UnitData	m_UnitData;

	void Start()
	{
		if( 4 > gameObject.transform.GetSiblingIndex() ) {
			m_UnitData	=	App.Instance.PlayData.CurrentTeam.Units[gameObject.transform.GetSiblingIndex()];
		}
		if( m_UnitData != null ) {
			m_UnitData.HP		=	m_UnitData.MaxHP;
		} else {
			m_UnitData			=	null;

			m_Button.enabled	=	false;
			m_GageBarSprite.transform.parent.gameObject.SetActive( false );
		}

		m_RecoveryEffect.gameObject.SetActive( false );
	}

	void Update()
	{
		if( 4 > gameObject.transform.GetSiblingIndex() ) {
			m_UnitData	=	App.Instance.PlayData.CurrentTeam.Units[gameObject.transform.GetSiblingIndex()];
		} else {
			m_UnitData	=	null;
		}

		if( m_UnitData != null ) {
			// The gauge fill is the HP fraction: for example, 30 of 120 HP gives 0.25.
			float health		=	(float)m_UnitData.HP / (float)m_UnitData.MaxHP;
			m_GageBarSprite.V	=	health;
		} else {
		}

		// Hides the recovery effect's object once its particles stop, so it is visible only while
		// playing.
		if( !m_RecoveryEffect.isPlaying ) {
			m_RecoveryEffect.gameObject.SetActive( false );
		}
	}

}
