/*
 * Shows each evolution coin cost next to the player's count of that coin.
 */
using UnityEngine;

public class UnitEvolutionCostView : MonoBehaviour
{
	[SerializeField] private UILabel[] m_CostLabels;
	[SerializeField] private UILabel[] m_HaveCountLabels;
	
	public void Setup(Unit unit)
	{
		if ( unit == null ) return;
		
		uint id = Define.COIN_FIRE_ID;			//属性ＩＤのコストラベルはハードコーディング
		for (int i = 0; i < unit.EvolutionCoins.Length; i++ ) 
		{
			m_CostLabels[i].text = ("x" + unit.EvolutionCoins[i]);
			m_HaveCountLabels[i].text = ("所持\n" + App.Instance.PlayData.GetItemCount(id));
			// Cost index i pairs with coin id 111 + i, so index 0 is fire and index 5 is dark.
			id++;
		}
	}
}
