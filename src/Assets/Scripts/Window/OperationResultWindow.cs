/*
 * Applies and shows the results of an operation. Setup adds player and unit experience, grants the
 * drops, saves, and updates mission progress, so each call applies the results again. The OK
 * button then returns to home or to the sub-scenario list of the parent scenario.
 */
using UnityEngine;

/// <summary>
/// オペレーション結果ウィンドウ（経験値とドロップアイテムを反映して表示する）
/// </summary>
public class OperationResultWindow : Window
{
	[SerializeField] private UILabel m_TitleLabel;
	[SerializeField] private UILabel m_PlayerExpLabel;
	[SerializeField] private UILabel m_UnitExpLabel;
	[SerializeField] private UILabel m_DropLabel;

	private PlayData.ScenarioData.SubScenarioData m_SubScenarioData;
	private bool m_BackHome;

	/// <summary>
	/// 結果を反映して表示内容を設定する
	/// </summary>
	public void Setup(PlayData.ScenarioData.SubScenarioData subScenarioData, DropItemData[] dropItemDatas,
		PlayData.UnitData[] units, long[] unitsExp, long playerExp, bool backHome)
	{
		m_SubScenarioData = subScenarioData;
		m_BackHome = backHome;
		PlayData playData = App.Instance.PlayData;

		m_TitleLabel.text = (subScenarioData != null) ? subScenarioData.BaseSubScenario.Name : "オペレーション結果";

		// プレイヤー経験値
		playData.AddPlayerExp((ulong)playerExp);
		playData.SavePlayerData();
		m_PlayerExpLabel.text = "EXP +" + playerExp + "  Lv." + playData.Lv;

		// ユニット経験値
		string text = string.Empty;
		// The loop stops at the shorter array. For example, 3 units with 2 experience values
		// updates only the first 2. Null units are skipped.
		for (int i = 0; units != null && unitsExp != null && i < units.Length && i < unitsExp.Length; i++)
		{
			if (units[i] == null) continue;
			// The stored unit with the same UniqueID receives the experience. If none is found,
			// the object passed in is used instead.
			PlayData.UnitData unit = playData.FindUnitData(units[i].UniqueID) ?? units[i];
			unit.AddExp((ulong)unitsExp[i]);
			text += unit.BaseUnit.Name + " Lv." + unit.Lv + " EXP +" + unitsExp[i] + "\n";
		}
		playData.SaveUserUnitData();
		m_UnitExpLabel.text = text;

		// ドロップアイテム
		text = string.Empty;
		int itemCount = 0, unitCount = 0;
		for (int i = 0; dropItemDatas != null && i < dropItemDatas.Length; i++)
		{
			// Entries with an item count toward the item total, entries with only a unit count
			// toward the unit total, and entries with neither are left out of the text and totals.
			if (dropItemDatas[i].BaseItem != null)
			{
				text += dropItemDatas[i].BaseItem.Name + " x" + dropItemDatas[i].Count + "\n";
				itemCount += dropItemDatas[i].Count;
			}
			else if (dropItemDatas[i].BaseUnit != null)
			{
				text += dropItemDatas[i].BaseUnit.Name + " x" + dropItemDatas[i].Count + "\n";
				unitCount += dropItemDatas[i].Count;
			}
		}
		// The whole array is passed on, including entries that were not listed above.
		if (dropItemDatas != null) playData.ItemIncreaseFromDropItems(dropItemDatas, true);
		m_DropLabel.text = (text == string.Empty) ? "ドロップアイテムなし" : text;

		// ミッション
		if (0 < itemCount) playData.MissionCheck_ItemDrop(itemCount);
		if (0 < unitCount) playData.MissionCheck_UnitDropCount(unitCount);
		if (subScenarioData != null && subScenarioData.IsClear) playData.MissionCheck_SubScenarioClearCount(subScenarioData);
		playData.MissionReChecks();
		Panel.FindPanel<MainHeaderPanel>().Refresh();
	}

	/// <summary>
	/// OKボタン
	/// </summary>
	public void OnClickOKButton()
	{
		// The home track is started only if it is not already playing, so it does not restart.
		if (SoundManager.GetPlayBGM() != "ホームBGM")
		{
			SoundManager.PlayBGM("ホームBGM", true);
		}
		Hide();

		var subScenarioData = m_SubScenarioData;
		// The player returns home if asked to, if there is no sub-scenario or parent scenario, or
		// if every part of the parent other than Ex is clear. Otherwise the parent's sub-scenario
		// list opens.
		if (m_BackHome || subScenarioData == null || subScenarioData.ParentScenario == null
			|| subScenarioData.ParentScenario.IsClearAllOtherThanEx())
		{
			Panel.FindPanel<HomePanel>().Show();
			if (m_BackHome) Scene.FindScene<HomeScene>().ShowFirstDialog();
		}
		else
		{
			OperationSubsectiosWindow subsectiosWindow = Window.FindWindow<OperationSubsectiosWindow>();
			subsectiosWindow.SetData(subScenarioData.ParentScenario);
			subsectiosWindow.Show();
			Panel.FindPanel<HomePanel>().Hide();
		}
	}
}
