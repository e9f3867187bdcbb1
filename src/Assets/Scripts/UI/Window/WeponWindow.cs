using UnityEngine;

/// <summary>
/// 装備品メニューウィンドウ
/// </summary>
public class WeponWindow : SubWindow
{
	// 装備リストをモードを指定して表示する
	private void ShowEquipList(EquipListWindow.MODE mode)
	{
		EquipListWindow window = Window.FindWindow<EquipListWindow>();
		window.SetMode(mode);
		window.Show();
		Hide();
	}

	/// <summary> 装備BOXボタン </summary>
	public void OnClickListButton()
	{
		ShowEquipList(EquipListWindow.MODE.LIST);
	}

	/// <summary> 装備破棄ボタン </summary>
	public void OnClickRemoveButton()
	{
		ShowEquipList(EquipListWindow.MODE.REMOVE);
	}

	/// <summary> 装備作成ボタン </summary>
	public void OnClickCreateButton()
	{
		Window.FindWindow<EquipCreateWindow>().Show();
		Hide();
	}

	/// <summary> 戻るボタン </summary>
	public override void OnClickBackButton()
	{
		Window.FindWindow<UnitWindow>().Show();
		Hide();
	}
}
