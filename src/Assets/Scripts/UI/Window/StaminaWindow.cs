/*
 * Shows a stamina refill prompt through a static Show, which reaches the instance stored in Awake
 * and does nothing when no instance exists yet. Each time the window is enabled it shows the
 * current coin count and stamina medicine count. The Yes button spends one coin and the item
 * button spends one stamina medicine. Each adds MaxStamina, saves, refreshes the header and
 * confirms, and both refuse when stamina is already full. Without coins, Yes opens the coin dialog
 * instead.
 */
using UnityEngine;

public class StaminaWindow : Window
{
	/** 		s_Instance		Instance
	 *	StaminaWindowのインスタンス
	 */
	private static StaminaWindow s_Instance;
	
	[SerializeField] private UILabel m_TitleLabel;

	[SerializeField] private UILabel m_CoinLabel;

	[SerializeField] private UILabel m_StaminaItemCountLabel;

	protected override void Awake()
	{
		// Stored before base.Awake so the static Show can reach this window.
		s_Instance = this;
		base.Awake();
	}
	
	public static void Show(string title)
	{
		if (s_Instance != null)
		{
			s_Instance._Show(title);
		}
	}
	
	protected void _Show(string title)
	{
		m_TitleLabel.text = title;
		base.Show();
	}

	/// <summary>
	/// Windowが表示されたときに呼ばれる	
	/// </summary>
	protected override void OnEnable()
	{
		m_CoinLabel.text = string.Empty + App.Instance.PlayData.GetItemCount(Define.COIN_ID);

		int itemCount = App.Instance.PlayData.GetItemCount(Define.STAMINA_MEDICINE_ID);
		m_StaminaItemCountLabel.text = "x" + itemCount;

		base.OnEnable();
	}

	/// <summary>
	/// Yesボタンを押したとき
	/// </summary>
	public void OnClickYesButton()
	{
		var count = App.Instance.PlayData.GetItemCount(Define.COIN_ID);

		// With zero or fewer coins, the coin purchase dialog replaces this window.
		if (count <= 0)
		{
			Window.FindWindow<InductionDialogWindow>().ShowCoinDialog();
			Hide();
		}
		else
		{
            //すでにゲージが満タンの場合回復できない
            if(App.Instance.PlayData.IsMaxPlayerStamina())
            {
                HomeDialogWindow.Show(string.Empty , "スタミナが全回復されているので\n回復できません" , HomeDialogWindow.Buttons.OK);
                return;
            }

            // Adds MaxStamina as a full refill, then removes one coin; both player and item data
            // are saved.
            App.Instance.PlayData.AddPlayerStamina(App.Instance.PlayData.MaxStamina);
            App.Instance.PlayData.ItemIncrease(Define.COIN_ID, -1);
            App.Instance.PlayData.SavePlayerData();
            App.Instance.PlayData.SaveUserItemData();
			Panel.FindPanel<MainHeaderPanel>().Refresh();
			Hide();

			HomeDialogWindow.Show(string.Empty, "スタミナが全回復しました！",
				HomeDialogWindow.Buttons.OK);
		}
	}

	/// <summary>
	/// Noボタンを押したとき
	/// </summary>
	public void OnClickNoButton()
	{
		Hide();
	}

	/// <summary>
	/// スタミナ回復アイテムを押した時
	/// </summary>
	public void OnClickStaminaItemButton()
	{
		var itemCount = App.Instance.PlayData.GetItemCount(Define.STAMINA_MEDICINE_ID);

		if(0 < itemCount)
		{
            //すでにゲージが満タンの場合回復できない
            if(App.Instance.PlayData.IsMaxPlayerStamina())
            {
                HomeDialogWindow.Show(string.Empty , "スタミナが全回復されているので\n回復できません" , HomeDialogWindow.Buttons.OK);
                return;
            }

            // The medicine is removed with the third argument true, and player data is saved after
            // the refill.
            App.Instance.PlayData.ItemIncrease(Define.STAMINA_MEDICINE_ID , -1 , true);
            App.Instance.PlayData.AddPlayerStamina(App.Instance.PlayData.MaxStamina);
            App.Instance.PlayData.SavePlayerData();
            Panel.FindPanel<MainHeaderPanel>().Refresh();
            HomeDialogWindow.Show(string.Empty, "スタミナが全回復しました！",
           HomeDialogWindow.Buttons.OK);
            Hide();
        }
	}
}
