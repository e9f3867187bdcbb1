/*
 * Confirms and carries out the discard of the equips chosen in EquipListWindow.
 * SetRemoveEquipDatas stores the list and resets the flags, and Show fills the coin preview.
 * OnOKButton only sets m_IsOK and hides. The discard itself runs in OnHided: it removes each
 * equip, grants the summed sale coins as items, saves, and updates the discard mission count. It
 * then reopens the list with the remaining equips. Cancel clears the list's selection instead.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class EquipRemoveWindow : SubWindow
{
	// 文字
	[SerializeField]
	private UILabel m_Label;
	// コイン返還
	[SerializeField]
	private ConvertCoinView m_ConvertCoinView;
	/// <summary>
	/// Set by OK; OnHided acts only while this is true, so closing any other way discards nothing.
	/// </summary>
	private bool m_IsOK = false;

	// 破棄する装備品
	private List<PlayData.EquipData> m_RemoveEquips = new List<PlayData.EquipData>();
	// 最終確認
	private bool m_IsLastCheck = true;

	public void SetRemoveEquipDatas(PlayData.EquipData[] datas)
	{
		m_RemoveEquips.Clear();
		m_RemoveEquips.AddRange( datas );
		m_Label.text = "選択した装備品" + m_RemoveEquips.Count + "個を破棄します。\r\nよろしいですか？";
		m_IsOK = false;
		m_IsLastCheck = false;
	}

	public void OnCanceleButton()
	{
		// Cancelling also drops the list window's selection.
		var eq = Window.FindWindow<EquipListWindow>();
		eq.SelectItemClear();
		m_IsOK = false;
		m_IsLastCheck = false;
		Hide();
	}

	public void OnOKButton()
	{
		// 二回目の確認なら最終確認済み
		if(m_IsOK == true)
		{
			// A second OK while m_IsOK is still set marks the last check as done.
			m_IsLastCheck = true;
		}
		m_IsOK = true;
		Hide();
	}

	public override void Show ()
	{
		m_ConvertCoinView.Setup(m_RemoveEquips.ToArray());

		base.Show();
	}

	protected override void OnHided()
    {
		if(m_IsOK == false)
		{
			base.OnHided();
			return;
		}

		bool isLock = false;

		if( isLock == false || m_IsLastCheck == true )
		{
			// 破棄数のものをカテゴリ別に集約
			int[] coins = new int[6];
			// The six SaleCoins entries are summed per category over all removed equips. For
			// example, two equips whose first entries are 2 and 3 give coins[0] = 5.
			for(int i = 0; i < m_RemoveEquips.Count; ++i)
			{
				for(int j = 0; j < 6; ++j)
				{
					coins[j] += m_RemoveEquips[i].BaseEquip.SaleCoins[j];
				}
				// 装備品を削除する
				App.Instance.PlayData.RemoveEquip( m_RemoveEquips[i].ID );
			}

			// 装備品の変更を保存
			App.Instance.PlayData.SaveUserEquipData();

			// このタイミングで一括的に
			uint itemID = 111;
			// Category j is granted as item ID 111 + j, so the six sums go to IDs 111 through 116.
			for( int i = 0; i < coins.Length; i++ )
			{
				App.Instance.PlayData.ItemIncrease( itemID, coins[i], false );
				++itemID;
			}

			// アイテムも保存
			App.Instance.PlayData.SaveUserItemData();

			// ミッションで装備を破棄したか

			App.Instance.PlayData.MissionCheck_EquipRemoveCount( m_RemoveEquips.Count );

			// 破棄音
			SoundManager.PlaySE("装備破棄");

			// The base hide runs only after everything is saved, and before the follow-up window
			// opens.
			base.OnHided();

			PlayData.EquipData[] equips = App.Instance.PlayData.Equips;
			// With no equips left, a dialog replaces the list. Otherwise the list is reloaded with
			// all equips and re-sorted through Refresh.
			if( equips == null || equips.Length <= 0 )
			{
				// メッセージを表示
				HomeDialogWindow.Show( string.Empty, "装備できる装備品がありません", HomeDialogWindow.Buttons.OK, null, null );
			}
			else
			{
				var listWindow = Window.FindWindow<EquipListWindow>();
				listWindow.SetEquipDatas( equips, Define.EQUIP_TYPE.ALL );
				listWindow.Refresh();
				listWindow.Show();
			}
		}
		else
		{
			// この場は扱わなくていい隠される処理
			base.OnHided();

            // 注意のウィンドウを表示
            Show();

			m_Label.text = "選択した装備品を装備している\r\nユニットが存在します。\r\n破棄してもよろしいですか？";
		}
	}
}
