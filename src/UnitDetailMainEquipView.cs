/*
 * Shows the unit's main equipment: icon, name, stats and both skill descriptions, or placeholder
 * text when nothing is equipped. Setup stores the unit so that the change button can later open
 * EquipListWindow for slot 0. That list holds equipment of the unit's weapon category, and the
 * detail window is hidden while it is open.
 */
using UnityEngine;

public class UnitDetailMainEquipView : MonoBehaviour 
{
	[SerializeField] private UISprite m_IconSprite;
	[SerializeField] private UILabel m_NameLabel;
	[SerializeField] private UILabel m_HPLabel;
	[SerializeField] private UILabel m_DEFLabel;
	[SerializeField] private UILabel m_STRLabel;
	[SerializeField] private UILabel m_DEXLabel;
	[SerializeField] private UILabel m_SPDLabel;
	[SerializeField] private UILabel m_LUCLabel;
	[SerializeField] private UILabel m_SpecialSkillLabel;
	[SerializeField] private UILabel m_SkillLabel;
	
	private PlayData.UnitData m_UnitData;
	
	public void Setup(PlayData.EquipData equipData, PlayData.UnitData unitData)
	{
		m_UnitData = unitData;
		// The unit is stored even with no equipment, so the change button still works on an empty
		// slot.
		if(equipData == null)
		{
			m_IconSprite.spriteName = "none_icon";
			m_NameLabel.text = "装備なし";
			m_HPLabel.text = ":-";
			m_DEFLabel.text = ":-";
			m_STRLabel.text = ":-";
			m_DEXLabel.text = ":-";
			m_SPDLabel.text = ":-";
			m_LUCLabel.text = ":-";
			m_SpecialSkillLabel.text = "なし";
			m_SkillLabel.text = "なし";
		}else
		{
			string[] iconNames = Define.GetEquipIconNames();
			// The icon is chosen by EQUIP_TYPE value from the 13-entry table, so only types 0-12
			// have an icon.
			m_IconSprite.spriteName = iconNames[(int)equipData.BaseEquip.Type];		
			
			m_NameLabel.text = equipData.BaseEquip.Name;
			m_HPLabel.text = equipData.HP.ToString();
			m_DEFLabel.text = equipData.DEF.ToString();
			m_STRLabel.text = equipData.STR.ToString();
			m_DEXLabel.text = equipData.DEX.ToString();
			m_SPDLabel.text = equipData.SPD.ToString();
			m_LUCLabel.text = equipData.LUC.ToString();
			
			if(equipData.BaseEquip.SpecialSkill != null)
			{
				m_SpecialSkillLabel.text = equipData.BaseEquip.SpecialSkill.Description;
			}else
			{
				m_SpecialSkillLabel.text = "なし";
			}
			
			if(equipData.BaseEquip.Skill != null)
			{
				m_SkillLabel.text = equipData.BaseEquip.Skill.Description;
			}else
			{
				m_SkillLabel.text = "なし";
			}
		}
	}
	
	/// <summary>
	/// Setup must run first, since the category comes from the stored unit's Weapon value.
	/// </summary>
	public void OnClickEquipChangeButton()
	{
		//変更する装備データリスト
		PlayData.EquipData[] equipDatas = App.Instance.PlayData.FindEquipDatasCategory((Define.EQUIP_TYPE)m_UnitData.BaseUnit.Weapon);
		
		if(equipDatas == null || equipDatas.Length == 0)
		{
			//装備がなかった
			HomeDialogWindow.Show(string.Empty, "装備できる装備品がありません", HomeDialogWindow.Buttons.OK, null, null);
			return;
		}
		
		EquipListWindow equipListWin = Window.FindWindow<EquipListWindow>();
		UnitDetailWindow nextWin = Window.FindWindow<UnitDetailWindow>();
		// The list window gets the detail window as its next window and slot 0, the main slot,
		// before it is shown; the detail window is hidden afterwards.
		equipListWin.NextWindow = nextWin;
		equipListWin.SetEquipDatas(equipDatas, (Define.EQUIP_TYPE)m_UnitData.BaseUnit.Weapon);
		equipListWin.SetEquipSlotData(0, m_UnitData);		
		equipListWin.Show();
		
		nextWin.Hide();
	}
}
