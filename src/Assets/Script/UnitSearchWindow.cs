/*
 * Steps through sort modes with wrap-around and shows the current mode's name. On OK it sends the
 * chosen mode to the target object and method given to Show, using SendMessage. Cancel only hides
 * the window and sends nothing.
 */
using UnityEngine;

/// <summary>
/// ユニットの並び替えウィンドウ
/// </summary>
public class UnitSearchWindow : SubWindow
{
	// Define.UnitSortMode の順の表示名
	static readonly string[] s_SortNames = { "キャラ", "属性", "Lv昇順", "Lv降順", "HP", "DEF", "STR", "DEX", "SPD", "LUC", "取得順", "レア度", "EXP" };

	[SerializeField] private UILabel m_SortLabel;

	private Define.UnitSortMode m_SortMode;
	private MonoBehaviour m_Target;
	private string m_Method;

	/// <summary>
	/// 現在の並び順を指定して表示する、決定すると target の method に並び順を渡す
	/// </summary>
	public void Show(Define.UnitSortMode mode, MonoBehaviour target, string method)
	{
		m_SortMode = mode;
		m_Target = target;
		m_Method = method;
		m_SortLabel.text = "表示順:" + s_SortNames[(int)m_SortMode];
		base.Show();
	}

	/// <summary>
	/// 次の並び順
	/// </summary>
	public void OnClickNextButton()
	{
		// Wraps modulo the 13 names, so from the last mode (12) it returns to 0.
		m_SortMode = (Define.UnitSortMode)(((int)m_SortMode + 1) % s_SortNames.Length);
		m_SortLabel.text = "表示順:" + s_SortNames[(int)m_SortMode];
	}

	/// <summary>
	/// 前の並び順
	/// </summary>
	public void OnClickPrevButton()
	{
		// Adding Length before subtracting keeps the value non-negative, so mode 0 steps back to
		// 12.
		m_SortMode = (Define.UnitSortMode)(((int)m_SortMode + s_SortNames.Length - 1) % s_SortNames.Length);
		m_SortLabel.text = "表示順:" + s_SortNames[(int)m_SortMode];
	}

	/// <summary>
	/// 決定ボタン
	/// </summary>
	public void OnClickOKButton()
	{
		// Hiding before SendMessage means anything the target shows in response is not hidden
		// afterwards.
		Hide();
		m_Target.SendMessage(m_Method, m_SortMode);
	}

	/// <summary>
	/// キャンセルボタン
	/// </summary>
	public void OnClickCancelButton()
	{
		Hide();
	}
}
