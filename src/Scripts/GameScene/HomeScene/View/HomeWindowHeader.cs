/*
 * Header bar for home windows that exposes its title text and toggles for the whole header and its
 * right button.
 */
using UnityEngine;

/// <summary>
/// ホームのウィンドウのヘッダー
/// </summary>
public class HomeWindowHeader : MonoBehaviour
{
	[SerializeField] private UILabel	m_TitleLabel;
	[SerializeField] private GameObject	m_RightButton;

	public string HeaderTitle
	{
		get { return m_TitleLabel.text; }
		set { m_TitleLabel.text = value; }
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	public void SetActiveRightButton(bool active)
	{
		m_RightButton.SetActive(active);
	}
}
