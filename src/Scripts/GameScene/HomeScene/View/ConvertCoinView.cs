/*
 * Adds six per-attribute coin counts over the given units (BuyCoints) or equipment (SaleCoins) and
 * shows one "name xN" line per attribute.
 */
using UnityEngine;

/// <summary>
/// 破棄で返還される属性コインの表示（火・風・土・水・光・闇）
/// </summary>
public class ConvertCoinView : MonoBehaviour
{
	[SerializeField] private UILabel m_CoinLabel;

	public void Setup(PlayData.UnitData[] unitDatas)
	{
		int[] coins = new int[6];
		for (int i = 0; i < unitDatas.Length; i++)
		{
			Add(coins, unitDatas[i].BaseUnit.BuyCoints);
		}
		SetCoins(coins);
	}

	public void Setup(PlayData.EquipData[] equipDatas)
	{
		int[] coins = new int[6];
		for (int i = 0; i < equipDatas.Length; i++)
		{
			Add(coins, equipDatas[i].BaseEquip.SaleCoins);
		}
		SetCoins(coins);
	}

	private void Add(int[] coins, int[] add)
	{
		// Loops over six entries, so each add array and the names array need at least six entries.
		for (int j = 0; j < coins.Length; j++)
		{
			coins[j] += add[j];
		}
	}

	private void SetCoins(int[] coins)
	{
		string[] names = Define.GetAttributeCoinItemNames();
		string text = string.Empty;
		for (int i = 0; i < coins.Length; i++)
		{
			text += names[i] + " x" + coins[i] + "\n";
		}
		// The trailing newline from the last line is removed.
		m_CoinLabel.text = text.TrimEnd('\n');
	}
}
