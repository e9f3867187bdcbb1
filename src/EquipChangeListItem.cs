/*
 * Shows one equipment slot of a unit and, when its button is clicked, opens EquipListWindow with
 * every owned equipment of the slot's type. SetData must run before the click, and ParentWindow
 * must be set because it becomes the list window's NextWindow and is then hidden. Slot index and
 * unit are passed along so the list window knows where to put the chosen item.
 */
using UnityEngine;

/// <summary>
/// ユニットの装備スロットの表示と装備変更ボタン
/// </summary>
public class EquipChangeListItem : MonoBehaviour
{
	[SerializeField] private UISprite m_IconSprite;
	[SerializeField] private UILabel m_NameLabel;
	[SerializeField] private UILabel m_StatusLabel;

	private int m_SlotIndex;
	private Define.EQUIP_TYPE m_EquipType;
	private PlayData.UnitData m_UnitData;
	private Window m_ParentWindow;

	/// <summary>
	/// 装備変更後に戻るウィンドウ
	/// </summary>
	public Window ParentWindow
	{
		get { return m_ParentWindow; }
		set { m_ParentWindow = value; }
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	public void SetData(int slotIndex, Define.EQUIP_TYPE equipType, PlayData.EquipData equipData, PlayData.UnitData unitData)
	{
		m_SlotIndex = slotIndex;
		m_EquipType = equipType;
		m_UnitData = unitData;

		string[] iconNames = Define.GetEquipIconNames();
		// The icon array is indexed by the EQUIP_TYPE value, so its order must follow that enum.
		m_IconSprite.spriteName = iconNames[(int)equipType];
		// A null equipData marks an empty slot.
		if (equipData == null)
		{
			m_NameLabel.text = "装備なし";
			m_StatusLabel.text = "-";
		}
		else
		{
			m_NameLabel.text = equipData.BaseEquip.Name;
			m_StatusLabel.text = "HP" + equipData.HP + " DEF" + equipData.DEF + " STR" + equipData.STR
				+ " DEX" + equipData.DEX + " SPD" + equipData.SPD + " LUC" + equipData.LUC;
		}
	}

	/// <summary>
	/// 装備変更ボタン
	/// </summary>
	public void OnClickChangeButton()
	{
		//変更する装備データリスト
		PlayData.EquipData[] equipDatas = App.Instance.PlayData.FindEquipDatasCategory(m_EquipType);

		// Both null and an empty array mean nothing to choose, so only a dialog is shown.
		if (equipDatas == null || equipDatas.Length == 0)
		{
			//装備がなかった
			HomeDialogWindow.Show(string.Empty, "装備できる装備品がありません", HomeDialogWindow.Buttons.OK, null, null);
			return;
		}

		EquipListWindow equipListWin = Window.FindWindow<EquipListWindow>();
		// NextWindow is set before Show so the list window knows which window to return to.
		equipListWin.NextWindow = m_ParentWindow;
		equipListWin.SetEquipDatas(equipDatas, m_EquipType);
		equipListWin.SetEquipSlotData(m_SlotIndex, m_UnitData);
		equipListWin.Show();

		m_ParentWindow.Hide();
	}
}
