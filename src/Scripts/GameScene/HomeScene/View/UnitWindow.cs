using UnityEngine;

/// <summary>
/// ユニットメニューウィンドウ
/// </summary>
public class UnitWindow : SubWindow
{
	protected override void OnShowed()
	{
		base.OnShowed();
		TutorialWindow.ShowFirst(TutorialData.TUTORIAL_ID.UNIT);
	}

	// ユニットリストをモードを指定して表示する
	private void ShowUnitList(UnitListWindow.MODE mode)
	{
		UnitListWindow window = Window.FindWindow<UnitListWindow>();
		window.SetMode(mode);
		window.Show();
		Hide();
	}

	/// <summary> ユニットBOXボタン </summary>
	public void OnClickUnitListButton()
	{
		ShowUnitList(UnitListWindow.MODE.LIST);
	}

	/// <summary> 強化ボタン </summary>
	public void OnClickPowerUpButton()
	{
		ShowUnitList(UnitListWindow.MODE.POWER_UP);
	}

	/// <summary> 進化ボタン </summary>
	public void OnClickEvolutionButton()
	{
		ShowUnitList(UnitListWindow.MODE.EVOLUTION);
	}

	/// <summary> 装備ボタン </summary>
	public void OnClickEquipButton()
	{
		ShowUnitList(UnitListWindow.MODE.EQUIP);
	}

	/// <summary> 破棄ボタン </summary>
	public void OnClickRemoveButton()
	{
		ShowUnitList(UnitListWindow.MODE.REMOVE);
	}

	/// <summary> チーム編成ボタン </summary>
	public void OnClickTeamButton()
	{
		TeamSettingWindow window = Window.FindWindow<TeamSettingWindow>();
		window.SetMode(TeamSettingWindow.MODE.EDIT);
		window.Show();
		Hide();
	}

	/// <summary> 装備品ボタン </summary>
	public void OnClickWeponButton()
	{
		Window.FindWindow<WeponWindow>().Show();
		Hide();
	}

	/// <summary> 戻るボタン </summary>
	public override void OnClickBackButton()
	{
		Panel.FindPanel<HomePanel>().Show();
		Hide();
	}
}
