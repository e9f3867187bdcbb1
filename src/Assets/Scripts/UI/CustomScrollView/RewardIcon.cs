/*
 * Icon for a reward item. Setting ItemID or Count updates the sprite or label right away; for
 * example, ID 5 with count 3 shows "item_5" and "x3".
 */
using UnityEngine;

/// <summary>
/// 報酬アイテムのアイコン
/// </summary>
public class RewardIcon : MonoBehaviour
{
	[SerializeField]
	private UISprite	m_IconSprite;
	[SerializeField]
	private UILabel		m_CountLabel;

	private uint	m_ItemID;
	private int		m_Count;

	public uint ItemID
	{
		get { return m_ItemID; }
		set
		{
			m_ItemID = value;
			m_IconSprite.spriteName = "item_" + m_ItemID;
		}
	}

	public int Count
	{
		get { return m_Count; }
		set
		{
			m_Count = value;
			m_CountLabel.text = "x" + m_Count;
		}
	}
}
