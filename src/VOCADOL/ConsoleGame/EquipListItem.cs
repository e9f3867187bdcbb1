/*
 * One row of an equipment scroll list. SetEquip shows the icon, name and level of a
 * PlayData.EquipData, or a "装備なし" row for null, and passes the same data to an EquipIconItem on
 * the icon if there is one. The lock and select filters each show an overlay and both write
 * IsFilter, so the last call decides it. SetEMark toggles the equipped mark on its own.
 */
using UnityEngine;

/// <summary>
/// 装備品リストのアイテム
/// </summary>
public class EquipListItem : CustomScrollViewItem
{
	[SerializeField]
	private UISprite	m_IconSprite;
	[SerializeField]
	private UILabel		m_NameLabel;
	[SerializeField]
	private UILabel		m_LvLabel;
	[SerializeField]
	private GameObject	m_LockFilter;
	[SerializeField]
	private GameObject	m_SelectFilter;
	[SerializeField]
	private UILabel		m_SelectNumLabel;
	[SerializeField]
	private GameObject	m_EMark;

	private PlayData.EquipData	m_EquipData;
	private bool				m_IsFilter;

	public PlayData.EquipData EquipData { get { return m_EquipData; } }

	/// <summary>
	/// フィルタがかかっているか
	/// </summary>
	public bool IsFilter { get { return m_IsFilter; } }

	public void SetEquip(PlayData.EquipData equipData)
	{
		m_EquipData = equipData;
		// アイコン（押すと詳細ウィンドウ）にも渡す
		EquipIconItem icon = m_IconSprite.GetComponent<EquipIconItem>();
		// The icon gets the data before the null check, so a null entry is passed on to it as
		// well.
		if (icon != null) icon.SetEquipData(m_EquipData);
		if (m_EquipData == null)
		{
			m_IconSprite.spriteName = "none_icon";
			m_NameLabel.text = "装備なし";
			m_LvLabel.text = "-";
			return;
		}

		string[] iconNames = Define.GetEquipIconNames();
		// BaseEquip.Type cast to int indexes Define.GetEquipIconNames(), so the enum order has to
		// match that array.
		m_IconSprite.spriteName = iconNames[(int)m_EquipData.BaseEquip.Type];
		m_NameLabel.text = m_EquipData.BaseEquip.Name;
		m_LvLabel.text = "Lv" + m_EquipData.BaseEquip.Lv;
	}

	/// <summary>
	/// 装備できないフィルタ
	/// </summary>
	public void SetActiveLockFilter(bool active)
	{
		m_LockFilter.SetActive(active);
		m_IsFilter = active;
	}

	/// <summary>
	/// 選択中フィルタ（選択番号つき）
	/// </summary>
	public void SetActiveSelectFilter(bool active, int num)
	{
		m_SelectFilter.SetActive(active);
		// The number is cleared when the filter is hidden.
		m_SelectNumLabel.text = active ? num.ToString() : string.Empty;
		m_IsFilter = active;
	}

	/// <summary>
	/// 装備中マーク
	/// </summary>
	public void SetEMark(bool active)
	{
		m_EMark.SetActive(active);
	}
}
