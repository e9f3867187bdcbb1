/*
 * Reuses the damage popup to show a green "+heal" value, for example "+25".
 */
using UnityEngine;

/// <summary>
/// ユニットの上に浮かび上がって消える回復量表示
/// </summary>
public class BattleHealLabel : BattleDamageLabel
{
	public void Setup( BattleUnit unit, int heal )
	{
		Popup( unit, "+" + heal, Color.green );
	}
}
