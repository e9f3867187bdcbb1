/*
 * Shows a unit's stat changes as a colored text list and its accumulated delay turns as a number.
 * Setup hides either part when it finds nothing for it.
 */
using UnityEngine;

public class BattleStatusEffectUI : MonoBehaviour {
	//==========================================================================
	//インスペクタ設定メンバ変数.

	[SerializeField] UILabel m_StatusEffectLabel;
	[SerializeField] BattleDelayEffectObject m_DelayEffectObject;


	//==========================================================================
	//Unityイベント.

	/// <summary>
	/// 起動時の処理.
	/// </summary>
	private void Awake() {
		// Both displays start hidden until Setup decides what to show.
		m_StatusEffectLabel.text = string.Empty;
		m_StatusEffectLabel.gameObject.SetActive(false);
		m_DelayEffectObject.gameObject.SetActive(false);
	}



	//==========================================================================
	//クラスメソッド.

	public void Setup(BattleUnit.StatusChange[] statusChanges) {
		// Each non-delay entry adds one line in NGUI color markup: the stat name, then a green up
		// arrow when value is above 1 and a red down arrow otherwise. A value of exactly 1
		// therefore shows as a drop.
		string effect = string.Empty;
		int delayTime = 0;

		//上昇するステータスと低下するステータスを表示する
		for (int i=0; i<statusChanges.Length; i++) 
		{
			if (statusChanges[i].type == BattleUnit.StatusChangeType.DELAY) 
			{
				// Delay turns are summed; for example, two DELAY entries of 2 and 1 turns show 3.
				delayTime += statusChanges[i].turn;
			} 
			else 
			{
				effect += "[0088FF]";
				if (statusChanges[i].type == BattleUnit.StatusChangeType.DEF) 
				{
					effect += "DEF";
				} 
				else if (statusChanges[i].type == BattleUnit.StatusChangeType.DEX) 
				{
					effect += "DEX";
				}
				else if (statusChanges[i].type == BattleUnit.StatusChangeType.LUC) 
				{
					effect += "LUC";
				}
				else if (statusChanges[i].type == BattleUnit.StatusChangeType.SPD) 
				{
					effect += "SPD";
				}
				else if (statusChanges[i].type == BattleUnit.StatusChangeType.STR) 
				{
					effect += "STR";
				}
				effect += "[-]";
				if (statusChanges[i].value > 1f) 
				{
					effect += "[00FF00]▲[-]\n";
				} 
				else 
				{
					effect += "[FF0000]▼[-]\n";
				}
			}
		}

		// An empty or delay-only array leaves the label text unchanged but hidden.
		if (string.IsNullOrEmpty(effect)) 
		{
			if (m_StatusEffectLabel.gameObject.activeSelf) 
			{
				m_StatusEffectLabel.gameObject.SetActive(false);
			}
		} 
		else 
		{
			m_StatusEffectLabel.text = effect;
			if (!m_StatusEffectLabel.gameObject.activeSelf) 
			{
				m_StatusEffectLabel.gameObject.SetActive(true);
			}
		}

		if (delayTime > 0) 
		{
			m_DelayEffectObject.Text = delayTime.ToString();
			if (!m_DelayEffectObject.gameObject.activeSelf) 
			{
				m_DelayEffectObject.gameObject.SetActive(true);
			}
		} 
		else if (m_DelayEffectObject.gameObject.activeSelf) 
		{
			m_DelayEffectObject.gameObject.SetActive(false);
		}
	}
}
