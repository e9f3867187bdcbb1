/*
 * Icon in a unit list that shows a sprite, one stat label, a name, an ID, a selection number, an
 * equipped mark, and select or lock filters. SetUnitData stores the unit, clears both filters and
 * the number, then writes the chosen stat. Status follows whichever filter call came last.
 */
using UnityEngine;

/// <summary>
/// ユニット一覧のアイコン
/// </summary>
public class UnitListItem : CustomScrollViewItem
{
	public enum STATUS
	{
		UNSELECT,	// 未選択
		SELECT,		// 選択中
		LOCK,		// 選択不可
	}

	/// <summary>
	/// アイコンに表示するステータス
	/// </summary>
	public enum VIEW_STATUS_TYPE
	{
		LV,
		HP,
		DEF,
		STR,
		DEX,
		SPD,
		LUC,
	}

	[Header("[ UnitListItem ]")]
	[SerializeField]
	private UISprite	m_IconSprite;
	[SerializeField]
	private UILabel		m_StatusLabel;
	[SerializeField]
	private UILabel		m_IDLabel;
	[SerializeField]
	private UILabel		m_NameLabel;
	[SerializeField]
	private UILabel		m_NumLabel;
	[SerializeField]
	private GameObject	m_SelectFilter;
	[SerializeField]
	private GameObject	m_LockFilter;
	[SerializeField]
	private UILabel		m_LockLabel;
	[SerializeField]
	private GameObject	m_EMark;

	private PlayData.UnitData	m_UnitData;
	private STATUS				m_Status = STATUS.UNSELECT;
	private UnitListView		m_UnitListView;

	public PlayData.UnitData UnitData { get { return m_UnitData; } }

	public STATUS Status { get { return m_Status; } }

	public UIButton Button { get { return m_Button; } }

	public UIAtlas Atlas
	{
		get { return m_IconSprite.atlas; }
		set { m_IconSprite.atlas = value; }
	}

	public string SpriteName
	{
		get { return m_IconSprite.spriteName; }
		set { m_IconSprite.spriteName = value; }
	}

	public string IDLabelText
	{
		get { return m_IDLabel.text; }
		set { m_IDLabel.text = value; }
	}

	/// <summary>
	/// ユニットを管理するリスト
	/// </summary>
	public UnitListView UnitListView
	{
		// Write-only here, stored for use by the item.
		set { m_UnitListView = value; }
	}

	/// <summary>
	/// Empty hooks for subclasses to override.
	/// </summary>
	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
	}

	public virtual void SetUnitData(PlayData.UnitData unitData)
	{
		// With no type given, the label shows the level.
		SetUnitData(unitData, VIEW_STATUS_TYPE.LV);
	}

	public void SetUnitData(PlayData.UnitData unitData, VIEW_STATUS_TYPE type)
	{
		m_UnitData = unitData;

		// フィルタを解除する
		SetActiveSelectFilter(false);
		// Both resets set Status to UNSELECT, and the lock label gets empty white text.
		SetActiveLockFilter(false, string.Empty, Color.white);
		HideNum();

		// An empty slot clears only the stat label. Any type not tested below, LV included, falls
		// through to "Lv N".
		if (unitData == null)
		{
			m_StatusLabel.text = string.Empty;
		}
		else if (type == VIEW_STATUS_TYPE.HP)	{ m_StatusLabel.text = "HP " + unitData.MaxHP; }
		else if (type == VIEW_STATUS_TYPE.DEF)	{ m_StatusLabel.text = "DEF " + unitData.DEF; }
		else if (type == VIEW_STATUS_TYPE.STR)	{ m_StatusLabel.text = "STR " + unitData.STR; }
		else if (type == VIEW_STATUS_TYPE.DEX)	{ m_StatusLabel.text = "DEX " + unitData.DEX; }
		else if (type == VIEW_STATUS_TYPE.SPD)	{ m_StatusLabel.text = "SPD " + unitData.SPD; }
		else if (type == VIEW_STATUS_TYPE.LUC)	{ m_StatusLabel.text = "LUC " + unitData.LUC; }
		else									{ m_StatusLabel.text = "Lv " + unitData.Lv; }
	}

	/// <summary>
	/// アトラスを解放する
	/// </summary>
	protected void ReleaseAtlas()
	{
		// Only drops the sprite's reference to the atlas.
		m_IconSprite.atlas = null;
	}

	public void SetName(string name)
	{
		// A null name shows as empty text.
		m_NameLabel.text = (name == null) ? string.Empty : name;
	}

	/// <summary>
	/// 装備中マーク
	/// </summary>
	public void SetActiveE(bool active)
	{
		m_EMark.SetActive(active);
	}

	public void SetActiveLockFilter(bool active, string text, Color color)
	{
		m_LockFilter.SetActive(active);
		m_LockLabel.text = text;
		m_LockLabel.color = color;
		// Turning the lock off sets UNSELECT even if the select filter is still showing.
		m_Status = active ? STATUS.LOCK : STATUS.UNSELECT;
	}

	public void SetActiveSelectFilter(bool active)
	{
		m_SelectFilter.SetActive(active);
		// Turning selection off sets UNSELECT even if the lock filter is still showing.
		m_Status = active ? STATUS.SELECT : STATUS.UNSELECT;
	}

	/// <summary>
	/// 選択番号を表示する
	/// </summary>
	public void ShowNum(int num)
	{
		m_NumLabel.text = num.ToString();
		m_NumLabel.gameObject.SetActive(true);
	}

	public void HideNum()
	{
		m_NumLabel.gameObject.SetActive(false);
	}
}
