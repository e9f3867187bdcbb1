/*
 * Swipe page listing the unit's name, level and each stat as a total followed by a bracketed pair:
 * the flagged getter's value and the equipment bonus. A null unit leaves the labels unchanged.
 */
using UnityEngine;

public class UnitDetailStatusView : SwipeView 
{
	[SerializeField] private UILabel m_NameLabel;
	[SerializeField] private UILabel m_LvLabel;
	[SerializeField] private UILabel m_HPLabel;
	[SerializeField] private UILabel m_DEFLabel;
	[SerializeField] private UILabel m_STRLabel;
	[SerializeField] private UILabel m_DEXLabel;
	[SerializeField] private UILabel m_SPDLabel;
	[SerializeField] private UILabel m_LUCLabel;
	
	private PlayData.UnitData m_UnitData;
	
	public void SetUnitData (PlayData.UnitData unitData)
	{
		m_UnitData = unitData;
		if (m_UnitData != null)
		{
			m_NameLabel.text = m_UnitData.BaseUnit.Name;
			m_LvLabel.text = m_UnitData.Lv.ToString();
			
			int hpBonus = m_UnitData.GetEquipHP();
			// For example, MaxHP 520, GetMaxHP(false, true, true) of 450 and a bonus of 70 give
			// "520(450+70)"; the other stats follow this pattern.
			m_HPLabel.text = m_UnitData.MaxHP + "(" + m_UnitData.GetMaxHP(false, true, true) + "+" + hpBonus + ")";
			
			int strBonus = m_UnitData.GetEquipSTR();
			m_STRLabel.text = m_UnitData.STR + "(" + m_UnitData.GetSTR(false, true) + "+" + strBonus + ")";
			
			int spdBonus = m_UnitData.GetEquipSPD();
			m_SPDLabel.text = m_UnitData.SPD + "(" + m_UnitData.GetSPD(false, true) + "+" + spdBonus + ")";
			
			int defBonus = m_UnitData.GetEquipDEF();
			m_DEFLabel.text = m_UnitData.DEF + "(" + m_UnitData.GetDEF(false, true) + "+" + defBonus + ")";
			
			int dexBonus = m_UnitData.GetEquipDEX();
			m_DEXLabel.text = m_UnitData.DEX + "(" + m_UnitData.GetDEX(false, true) + "+" + dexBonus + ")";
			
			int lucBonus = m_UnitData.GetEquipLUC();
			m_LUCLabel.text = m_UnitData.LUC + "(" + m_UnitData.GetLUC(false, true) + "+" + lucBonus + ")";
		}
	}
}
