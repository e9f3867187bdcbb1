/*
 * Dialog that lists what a present contained. When OK is pressed, the dialog hides and then calls
 * the given method on the target.
 */
using UnityEngine;

/// <summary>
/// 報酬ダイアログ（受け取ったプレゼントの内容を表示する）
/// </summary>
public class RewardDialogWindow : Window
{
	[SerializeField] private UILabel m_TitleLabel;
	[SerializeField] private UILabel m_NameLabel;
	[SerializeField] private UILabel m_ItemLabel;

	private MonoBehaviour m_Target;
	private string m_Method;

	/// <summary>
	/// 表示内容を設定、閉じると target の method を呼ぶ
	/// </summary>
	public void Setup(string title, PlayData.PresentData presentData, MonoBehaviour target, string method)
	{
		m_Target = target;
		m_Method = method;
		m_TitleLabel.text = title;
		m_NameLabel.text = presentData.Name;

		string text = string.Empty;
		for (int i = 0; i < presentData.CountItems; i++)
		{
			// ItemIDs and ItemCoutns are read at the same index, so both must have at least
			// CountItems entries.
			uint id = presentData.ItemIDs[i];
			Item item = App.Instance.FindItem(id);
			Unit unit = (item == null) ? App.Instance.FindUnit(id) : null;
			// An ID is first looked up as an item, then as a unit. If neither is found, the ID
			// itself is the name, so 42 with a count of 1 shows "42 x1".
			string name = (item != null) ? item.Name : (unit != null) ? unit.Name : string.Empty + id;
			text += name + " x" + presentData.ItemCoutns[i] + "\n";
		}
		m_ItemLabel.text = text;
	}

	/// <summary>
	/// OKボタン
	/// </summary>
	public void OnClickOKButton()
	{
		// The dialog hides first, and then the method is called with no argument.
		Hide();
		if (m_Target != null)
		{
			m_Target.SendMessage(m_Method);
		}
	}
}
