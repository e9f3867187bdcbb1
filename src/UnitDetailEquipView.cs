/*
 * Swipe page of the unit detail screen that sets one EquipChangeListItem per equipment slot and
 * shows the unit's summed equipment bonuses. It passes the main and sub equipment to their own
 * views. UI items past the unit's slot count are hidden.
 */
using UnityEngine;

public class UnitDetailEquipView : SwipeView 
{
	private PlayData.UnitData m_UnitData;
	[SerializeField] EquipChangeListItem[] m_EquipChangeListItems = null;
	[SerializeField] private UILabel m_HPLabel;
	[SerializeField] private UILabel m_STRLabel;
	[SerializeField] private UILabel m_SPDLabel;
	[SerializeField] private UILabel m_DEFLabel;
	[SerializeField] private UILabel m_DEXLabel;
	[SerializeField] private UILabel m_LUCLabel;
	[SerializeField] private UnitDetailMainEquipView m_MainEquipView = null;
	[SerializeField] private UnitDetailSubEquipView m_SubEquipView = null;

	public void SetUnitData (PlayData.UnitData unitData)
	{
		m_UnitData = unitData;
		if ( m_UnitData == null )
			return;
		
		for(int i = 0; i < m_EquipChangeListItems.Length; i++)
		{
			m_EquipChangeListItems[i].ParentWindow = Window.FindWindow<UnitDetailWindow>();
			// With three slots and five UI items, items 0-2 are shown and items 3-4 are hidden.
			if( i < m_UnitData.Equips.Length)
			{
				PlayData.EquipData equipData = m_UnitData.Equips[i];				
				
				if(equipData == null)
				{//装備していない
					if(i == 0)
					{//主装備はユニットの得意装備を表示
						m_EquipChangeListItems[i].SetData(i, (Define.EQUIP_TYPE)m_UnitData.BaseUnit.Weapon, equipData, m_UnitData);
					}else
					{					
						// Other empty slots are shown as accessory slots with no equipment.
						m_EquipChangeListItems[i].SetData(i, Define.EQUIP_TYPE.ACCESSORIES, null, m_UnitData);
					}
				}else
				{
					m_EquipChangeListItems[i].SetData(i, equipData.BaseEquip.Type, equipData, m_UnitData);
				}
				
				m_EquipChangeListItems[i].SetActive(true);
			}
			else
			{
				//装備スロットが無いので無効にする
				m_EquipChangeListItems[i].SetActive(false);
			}
		}
		
		// Each total is prefixed with a colon, e.g. an HP bonus of 40 reads ":40".
		m_HPLabel.text = ":" + m_UnitData.GetEquipHP();
		m_DEFLabel.text = ":" + m_UnitData.GetEquipDEF();
		m_STRLabel.text = ":" + m_UnitData.GetEquipSTR();
		m_DEXLabel.text = ":" + m_UnitData.GetEquipDEX();
		m_SPDLabel.text = ":" + m_UnitData.GetEquipSPD();
		m_LUCLabel.text = ":" + m_UnitData.GetEquipLUC();
		
		if(m_UnitData.BaseUnit.EquipSlotCount == 0)
		{
			this.Exclude(2);
		}
		
		m_MainEquipView.Setup(m_UnitData.MainEquip, m_UnitData);
		m_SubEquipView.Setup(m_UnitData.SubEquips);
	}
}
