/*
 * Stores the player's birth year and month as the first day of that month, marks the birthday as
 * stored and saves. Cancel returns to the shop and hides the coin window.
 */
using UnityEngine;

public class AgeAuthWindow : SubWindow
{
	[SerializeField] private UILabel m_YearLabel;
	[SerializeField] private UILabel m_MonthLabel;

	public void OnClickCancelButton()
	{
		Window.FindWindow<ShopWindow>().Show();
		Window.FindWindow<BuyCoinWindow>().Hide();
		Hide();
	}

	public void OnClickOKButton()
	{
		var year = int.Parse(m_YearLabel.text);
		var month = int.Parse(m_MonthLabel.text);
		var temp = new System.DateTime(year, month, 1);
		
		App.Instance.PlayData.Birthday = temp;
		App.Instance.PlayData.IsBirthdayAreStored = true;
		App.Instance.PlayData.SavePlayerData();
		var age = App.Instance.PlayData.Age;
		Hide();
	}
}
