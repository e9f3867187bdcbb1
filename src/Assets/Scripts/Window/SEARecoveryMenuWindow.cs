/*
 * Offers to spend one life medicine to fully heal the team unit whose icon was clicked in the
 * search scene. Setup reloads player data, caches the medicine count and hides that unit's effect.
 * A successful heal consumes the item, plays the effect and sound, sets HP to MaxHP and closes.
 * The no button and either message box close the window and resume the scene.
 */
using UnityEngine;

public class SEARecoveryMenuWindow : Window
{
	SearchScene m_SearchScene;
	
	[SerializeField] private UIButton m_Button;
	[SerializeField] private UILabel m_Label;
	[SerializeField] private GameObject[] m_Effects;
	[SerializeField] private UILabel m_MessageLabel;

	PlayData.UnitData m_UnitData;

	/// <summary>
	/// Read once in Setup; the yes handler checks this cached count.
	/// </summary>
	int itemCount;

	public void Setup(SearchScene scene)
	{
		ShowTime = 0f;
		m_SearchScene = scene;
		App.Instance.PlayData.LoadPlayerData();
		itemCount = App.Instance.PlayData.GetItemCount(Define.LIFE_MEDICINE_ID);
		
		m_Label.text = ""+itemCount;
		
		m_Effects[m_SearchScene.ClickUnitIconNum].SetActive(false);
	}

	public void OnClickYesButton()
	{
		if(itemCount > 0)
		{
			m_UnitData = App.Instance.PlayData.CurrentTeam.Units[m_SearchScene.ClickUnitIconNum];
			if(m_UnitData.HP != m_UnitData.MaxHP)
			{
			App.Instance.PlayData.ItemIncrease(Define.LIFE_MEDICINE_ID, -1, true);
			
			
			m_Effects[m_SearchScene.ClickUnitIconNum].SetActive(true);
			
			SoundManager.PlaySE("Battle_回復");
			
			m_UnitData.HP = m_UnitData.MaxHP;
			m_MessageLabel.text = "ユニットが回復しました";
			OnClickCloseButton();
		}
			else
			{
				MessageBoxWindow.Show("HPはすでに満タンです", MessageBoxWindow.Buttons.OK, gameObject, "OnRecovery");
			}
		}
		else
		{
			MessageBoxWindow.Show("回復薬がありません", MessageBoxWindow.Buttons.OK, gameObject, "OnRecovery");
		}
		
	}

	public void OnClickNoButton()
	{
		
		OnClickCloseButton();
		m_SearchScene.Resume();
	}
	
	public void OnRecovery(MessageBoxWindow.Result result)
	{
		OnClickCloseButton();
		m_SearchScene.Resume();
	}
}
