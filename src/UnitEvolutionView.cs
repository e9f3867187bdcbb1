/*
 * Shows one side of an evolution comparison for a unit: icon, level and six stats. Each stat is
 * the unit's strengthening bonus plus the base unit's value, with no equipment added.
 */
using UnityEngine;

public class UnitEvolutionView : MonoBehaviour 
{
	public enum MODE
	{
		BASE,			//進化前のステータス
		EVOLUTION,		//進化後のステータス
	}
	
	private MODE m_Mode;
	[SerializeField] private UnitListItem m_Icon;
	[SerializeField] private UILabel m_LvLabel;
	[SerializeField] private UILabel m_HPLabel;
	[SerializeField] private UILabel m_DEFLabel;
	[SerializeField] private UILabel m_STRLabel;
	[SerializeField] private UILabel m_DEXLabel;
	[SerializeField] private UILabel m_SPDLabel;
	[SerializeField] private UILabel m_LUCLabel;
	
	private PlayData.UnitData m_UnitData;
	
	public void Setup(UnitEvolutionView.MODE mode, PlayData.UnitData unitData)
	{
		m_Mode = mode;
		m_UnitData = unitData;
		// A null unit stores only the mode and leaves every label as it was.
		if( m_UnitData == null ) return;
		
		m_Icon.SetUnitData(m_UnitData);
		m_LvLabel.text = string.Empty + m_UnitData.Lv;
		m_HPLabel.text = string.Empty + (m_UnitData.GetStengtheningMaxHP() + m_UnitData.BaseUnit.HP);
		m_DEFLabel.text = string.Empty + (m_UnitData.GetStengtheningDEF() + m_UnitData.BaseUnit.DEF);
		m_STRLabel.text = string.Empty + (m_UnitData.GetStengtheningSTR() + m_UnitData.BaseUnit.STR);
		m_DEXLabel.text = string.Empty + (m_UnitData.GetStengtheningDEX() + m_UnitData.BaseUnit.DEX);
		m_SPDLabel.text = string.Empty + (m_UnitData.GetStengtheningSPD() + m_UnitData.BaseUnit.SPD);
		m_LUCLabel.text = string.Empty + (m_UnitData.GetStengtheningLUC() + m_UnitData.BaseUnit.LUC);
		
		m_Icon.Atlas = App.Instance.GetUnitIconAtlasFromID( m_UnitData.BaseUnit.ID );
		// The sprite name is the base unit ID with "_21" appended, e.g. ID 1005 gives "1005_21",
		// looked up in the atlas chosen for that ID.
		m_Icon.SpriteName = m_UnitData.BaseUnit.ID + "_21";
		
	}
}
