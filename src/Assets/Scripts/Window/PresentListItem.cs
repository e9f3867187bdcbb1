/*
 * Present box row that shows a present's icon, name, description and date, and passes itself to
 * the claim handler when its button is pressed.
 */
using UnityEngine;

/// <summary>
/// プレゼントBOXのリストアイテム
/// </summary>
public class PresentListItem : CustomScrollViewItem
{
	[SerializeField] private UISprite	m_IconSprite;
	[SerializeField] private UILabel	m_NameLabel;
	[SerializeField] private UILabel	m_DescriptionLabel;
	[SerializeField] private UILabel	m_DateLabel;

	private PlayData.PresentData m_PresentData;

	public PlayData.PresentData PresentData { get { return m_PresentData; } }

	public void SetPresentData(PlayData.PresentData presentData)
	{
		m_PresentData = presentData;
		// A null present is stored, but the labels keep whatever a reused row showed before.
		if (m_PresentData == null)
		{
			return;
		}

		// The icon follows the first item only. A present with no items leaves the sprite
		// unchanged.
		if (m_PresentData.CountItems > 0)
		{
			m_IconSprite.spriteName = "item_" + m_PresentData.ItemIDs[0];
		}
		m_NameLabel.text = m_PresentData.Name;
		m_DescriptionLabel.text = m_PresentData.Description;
		// The date is shown as year/month/day hour:minute.
		m_DateLabel.text = m_PresentData.GetDateTime.ToString("yyyy/MM/dd HH:mm");
	}

	/// <summary>
	/// 受取ボタンのイベントを登録する
	/// </summary>
	public void AddReciveButtonEvent(MonoBehaviour target, string methodName)
	{
		// Earlier handlers are always cleared, and the handler receives this row.
		AddButtonEvent(target, methodName, true);
	}
}
