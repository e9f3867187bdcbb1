/*
 * Shows a team's total HP as a gauge fraction and "HP/Max" text, recomputed every frame from the
 * team passed to Setup.
 */
using UnityEngine;

/// <summary>
/// バトル中のチーム全体のHP表示
/// </summary>
public class BattleTeamStatus : MonoBehaviour
{
	[SerializeField]
	private GageBarSprite m_HPGage = null;
	[SerializeField]
	private UILabel m_HPLabel = null;

	private BattleTeam m_Team;

	public void Setup(BattleTeam team)
	{
		m_Team = team;
		Update();
	}

	void Update()
	{
		if (m_Team == null) return;

		// A zero max gives an empty gauge instead of dividing by zero; for example, 300 of 1200
		// sets V to 0.25.
		m_HPGage.V = (m_Team.TotalMaxHP > 0) ? (float)m_Team.TotalHP / (float)m_Team.TotalMaxHP : 0.0f;
		m_HPLabel.text = m_Team.TotalHP + "/" + m_Team.TotalMaxHP;
	}
}
