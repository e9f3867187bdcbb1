/*
 * Dialog shown when the unit or equipment box is full, or when coins run short. The matching Show
 * method sets the text and m_IsCoin. The shop button then loads the shop page and opens either the
 * coin purchase window or the box expansion window, based on that flag.
 */
using UnityEngine;

/// <summary>
/// 誘導ダイアログ（BOXがいっぱい・金貨が足りない時にショップへ誘導する）
/// </summary>
public class InductionDialogWindow : Window
{
	public enum Mode
	{
		UnitBox,
		EquipBox,
		UnitAndEquipBox,
	}

	[SerializeField] private UILabel m_TitleLabel;
	[SerializeField] private UILabel m_MessageLabel;

	// 金貨の誘導か
	private bool m_IsCoin;

	/// <summary>
	/// BOXがいっぱいならダイアログを表示する
	/// </summary>
	/// <returns>BOXがいっぱいならtrue</returns>
	public bool ShowBoxOverDialog(Mode mode)
	{
		PlayData playData = App.Instance.PlayData;
		// The mode limits which boxes are checked: UnitBox never reports equipment as over, and
		// EquipBox never reports units as over.
		bool unitOver = mode != Mode.EquipBox && playData.IsOverUnitBox();
		bool equipOver = mode != Mode.UnitBox && playData.IsOverEquipBox();
		// When nothing is full, nothing is shown and the caller can go on.
		if (!unitOver && !equipOver) return false;

		m_IsCoin = false;
		m_TitleLabel.text = "BOXがいっぱいです";
		// Both boxes full gives "ユニットBOXと装備BOX"; otherwise the one full box is named.
		m_MessageLabel.text = (unitOver ? (equipOver ? "ユニットBOXと装備BOX" : "ユニットBOX") : "装備BOX")
			+ "がいっぱいです。\nショップでBOXを拡張するか\nBOXを整理してください";
		Show();
		return true;
	}

	/// <summary>
	/// 金貨が足りないダイアログを表示する
	/// </summary>
	public void ShowCoinDialog()
	{
		m_IsCoin = true;
		m_TitleLabel.text = "金貨が足りません";
		m_MessageLabel.text = "金貨が足りません。\nショップで金貨を購入しますか？";
		Show();
	}

	/// <summary>
	/// ショップへボタン
	/// </summary>
	public void OnClickShopButton()
	{
		// All windows, this one included, are hidden before the shop page and its sub-window are
		// opened.
		Window.HideAll();
		PagePool.FindPagePool<HomePagePool>().LoadShopPage();
		Panel.FindPanel<HomePanel>().Hide();

		// m_IsCoin comes from whichever Show method ran last.
		if (m_IsCoin)
		{
			Window.FindWindow<BuyCoinWindow>().Show();
		}
		else
		{
			Window.FindWindow<BoxExpansionWindow>().Show();
		}
	}

	/// <summary>
	/// 閉じるボタン
	/// </summary>
	public void OnClickNoButton()
	{
		Hide();
	}
}
