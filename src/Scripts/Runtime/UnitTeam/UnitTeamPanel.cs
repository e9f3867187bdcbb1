/*
 * Shows one team's units in child UnitTeamIcon slots. On Awake it collects the icons, numbers
 * them, applies the panel's MODE and routes their clicks to OnClickUnitIcon. Unit data is pushed
 * slot by slot, and slots without a unit get null. When editing is unlocked, a click opens
 * UnitListWindow for this team index and the clicked slot and hides TeamSettingWindow.
 */
using UnityEngine;

/// <summary>
/// チームのユニットを並べて表示するパネル
/// </summary>
public class UnitTeamPanel : MonoBehaviour
{
	public enum MODE
	{
		TEAM,		// チーム編成
		SEARCH,		// 捜査中
	}

	[SerializeField]
	private MODE m_Mode;

	[SerializeField]
	private GameObject m_ExpeditionFilter;

	[SerializeField]
	private UnitTeamIcon[] m_Icons;

	private int m_Index;

	/// <summary>
	/// Locked by default, so icon clicks do nothing until a caller sets this to false.
	/// </summary>
	private bool m_IsLockTeamEdit = true;

	private Define.TEAM_TYPE m_TeamType;

	/// <summary>
	/// チームの番号
	/// </summary>
	public int Index
	{
		get { return m_Index; }
		set { m_Index = value; }
	}

	/// <summary>
	/// メンバーの変更を禁止するか
	/// </summary>
	public bool IsLockTeamEdit
	{
		get { return m_IsLockTeamEdit; }
		set { m_IsLockTeamEdit = value; }
	}

	public Define.TEAM_TYPE TeamType
	{
		get { return m_TeamType; }
		set { m_TeamType = value; }
	}

	void Awake()
	{
		// 子のアイコンがスロット順に並んでいる
		m_Icons = GetComponentsInChildren<UnitTeamIcon>(true);
		for (int i = 0; i < m_Icons.Length; i++)
		{
			m_Icons[i].Index = i;
			m_Icons[i].SetMode(m_Mode);
			// The string must match this panel's handler name, OnClickUnitIcon.
			m_Icons[i].AddButtonEvent(this, "OnClickUnitIcon", true);
		}
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	public void SetActiveExpeditionFilter(bool active)
	{
		m_ExpeditionFilter.SetActive(active);
	}

	public void SetActiveLoadingFilters(bool active)
	{
		for (int i = 0; i < m_Icons.Length; i++)
		{
			m_Icons[i].SetActiveLoadingFilter(active);
		}
	}

	public void SetUnitDataAt(int index, PlayData.UnitData unitData)
	{
		// Indices past the last icon are ignored.
		if (index < m_Icons.Length)
		{
			m_Icons[index].SetUnitData(unitData);
		}
	}

	public void SetUnitDatas(PlayData.UnitData[] unitDatas)
	{
		for (int i = 0; i < m_Icons.Length; i++)
		{
			// With 5 icons and 3 units, slots 3 and 4 are cleared with null; units beyond the icon
			// count are dropped.
			SetUnitDataAt(i, (i < unitDatas.Length) ? unitDatas[i] : null);
		}
	}

	public void SetUnitTeam(PlayData.UnitTeam team)
	{
		SetUnitDatas(team.Units);
	}

	/// <summary>
	/// ユニットのアイコンが押されたらユニット選択へ
	/// </summary>
	public void OnClickUnitIcon(UnitListItem item)
	{
		if (m_IsLockTeamEdit)
		{
			return;
		}

		UnitListWindow window = Window.FindWindow<UnitListWindow>();
		// Expedition teams open the list in TEAM_EX mode, and every other team type opens it in
		// TEAM mode.
		window.SetMode((m_TeamType == Define.TEAM_TYPE.EXPEDITION) ? UnitListWindow.MODE.TEAM_EX : UnitListWindow.MODE.TEAM);
		window.SetTeamParameter(m_Index, item.Index);
		window.SetTargetUnit(item.UnitData);
		window.Show();

		Window.FindWindow<TeamSettingWindow>().Hide();
	}
}
