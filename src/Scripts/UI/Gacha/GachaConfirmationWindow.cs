/*
 * Shows the cost confirmation for a gacha draw in one of two layouts, chosen by the public field
 * tyoeNum. Callers set tyoeNum and costNum before calling Show. Show reloads player data, reads
 * owned item counts into labels, fills in the coin name and cost, and makes only the matching coin
 * group visible.
 */
using UnityEngine;

public class GachaConfirmationWindow : Window {

	private enum TYPE
	{
		GOLD_COIN,
		ATTRIBUTE_COIN
	}

	private TYPE m_CoinType;

	[SerializeField]
	private UILabel PossessionGoldCoinCountLabel;
	[SerializeField]
	private UILabel CoinNameLabel;
	[SerializeField]
	private UILabel CoinCostLabel;
	[SerializeField]
	private UILabel[] PossessionAttributeCoinLabels = new UILabel[4];

	[SerializeField]
	private GameObject GoldCoinObj;
	[SerializeField]
	private GameObject AttributeCoinObj;

	public int tyoeNum;
	public int costNum;

	public override void Show ()
	{
		base.Show ();
		PlayData play_data = App.Instance.PlayData;
		// Player data is reloaded before any count is read, so the labels use freshly loaded
		// values.
		play_data.LoadPlayerData ();

		// The enum cast does not check its input. A value of 0 gives GOLD_COIN, and 1 or any other
		// number, such as 7 or -1, reaches the default branch.
		m_CoinType = (TYPE)this.tyoeNum;
		switch (m_CoinType) {
			case TYPE.GOLD_COIN:
				PossessionGoldCoinCountLabel.text = play_data.GetItemCount (101) + " 枚";
				CoinNameLabel.text = "金貨";
				CoinCostLabel.text = "" + this.costNum;
				this.AttributeCoinObj.SetActive(false);
				this.GoldCoinObj.SetActive(true);
				break;

			case TYPE.ATTRIBUTE_COIN:
			default:
				// Needs at least four labels in the serialized array. Each slot shows the owned
				// count of its own item id.
				PossessionAttributeCoinLabels [0].text = play_data.GetItemCount (111) + " 枚";
				PossessionAttributeCoinLabels [1].text = play_data.GetItemCount (112) + " 枚";
				PossessionAttributeCoinLabels [2].text = play_data.GetItemCount (113) + " 枚";
				PossessionAttributeCoinLabels [3].text = play_data.GetItemCount (114) + " 枚";
				CoinNameLabel.text = "コイン";
				// One cost is shown for all four coin kinds, prefixed with "各".
				CoinCostLabel.text = "各" + this.costNum;
				this.GoldCoinObj.SetActive(false);
				this.AttributeCoinObj.SetActive(true);
				break;

		}
	}

}
