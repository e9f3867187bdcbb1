/*
 * Fills one sub equipment row with the item's name, skill description and six stat values.
 */
using UnityEngine;

public class SubEquipListItem : MonoBehaviour 
{
	[SerializeField] private UILabel m_NameLabel;
	[SerializeField] private UILabel m_SkillLabel;
	[SerializeField] private UILabel m_HPLabel;
	[SerializeField] private UILabel m_DEFLabel;
	[SerializeField] private UILabel m_STRLabel;
	[SerializeField] private UILabel m_DEXLabel;
	[SerializeField] private UILabel m_SPDLabel;
	[SerializeField] private UILabel m_LUCLabel;

	public void Setup (PlayData.EquipData equipData)
	{
		// Every label is overwritten with the no-equipment name or a dash, so a reused row keeps
		// nothing from earlier data.
		if ( equipData == null )
		{
			m_NameLabel.text = "装備なし";
			m_SkillLabel.text = "-";
			m_HPLabel.text = "-";
			m_DEFLabel.text = "-";
			m_STRLabel.text = "-";
			m_DEXLabel.text = "-";
			m_SPDLabel.text = "-";
			m_LUCLabel.text = "-";
		}
		else
		{
			m_NameLabel.text = equipData.BaseEquip.Name;
			m_HPLabel.text = string.Empty + equipData.HP;
			m_DEFLabel.text = string.Empty + equipData.DEF;
			m_STRLabel.text = string.Empty + equipData.STR;
			m_DEXLabel.text = string.Empty + equipData.DEX;
			m_SPDLabel.text = string.Empty + equipData.SPD;
			m_LUCLabel.text = string.Empty + equipData.LUC;
			// Equipment without a skill shows a dash.
			if ( equipData.BaseEquip.Skill == null )
			{
				m_SkillLabel.text = "-";
			}
			else
			{
				m_SkillLabel.text = equipData.BaseEquip.Skill.Description;
			}
		}
	}

}
