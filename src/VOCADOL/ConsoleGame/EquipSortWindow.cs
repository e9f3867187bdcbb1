/*
 * Popup that lets the player choose an equip sort mode from switch buttons; a button's position in
 * the list equals its Define.EquipSortMode value. ShowEx highlights the current mode and stores a
 * target and a method name. A button click records and highlights the mode, calls the target's
 * method through SendMessage with the mode, then hides the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipSortWindow : Window
{
	/// <summary>スイッチボタンリスト</summary>
	[SerializeField]
	private List<SwitchButton> m_SwitchButtons;

	/// <summary>通知先</summary>
	private MonoBehaviour m_NotifyTarget;
	/// <summary>通知メソッド</summary>
	private string m_NotifyMethod;

	/// <summary>ソートモード</summary>
	private Define.EquipSortMode m_SortMode = Define.EquipSortMode.GET_DATE;

	/// <summary>
	/// Inspector上からボタンを自動収集する
	/// </summary>
	[ContextMenu("Auto attach buttons")]
	public void AutoAttachButtons()
	{
		// Editor helper: replaces the list with the child SwitchButtons in hierarchy order, and
		// that order then sets each button's mode index.
		var sbs = GetComponentsInChildren<SwitchButton>();

		m_SwitchButtons.Clear();
		m_SwitchButtons.AddRange(sbs);
	}

	/// <summary>
	/// 初期化メソッド
	/// </summary>
	protected override void Awake ()
	{
		base.Awake();
		for(int i=0; i<m_SwitchButtons.Count; i++)
		{
			// Every button reports its clicks to OnClickSortButtons.
			m_SwitchButtons[i].AddButtonEvent(this, "OnClickSortButtons", false);
		}
	}

	/// <summary>
	/// 画面タップ時のメソッド
	/// </summary>
	public void OnClickScreen()
	{
		Hide();
	}

	/// <summary>
	/// 無効になった
	/// </summary>
	protected override void OnDisable ()
	{
		base.OnDisable ();
		// Clearing the target here means a later ShowEx starts with no target stored.
		m_NotifyMethod = string.Empty;
		m_NotifyTarget = null;
	}

	/// <summary>
	/// 拡張モードで表示する
	/// </summary>
	/// <param name="sortMode">初期ソートモード</param>
	/// <param name="notifyTarget">デリゲート周知先</param>
	/// <param name="notifyMethod">デリゲートメソッド</param>
	public void ShowEx (Define.EquipSortMode sortMode, MonoBehaviour notifyTarget, string notifyMethod)
	{
		m_SortMode = sortMode;
		// Highlights the saved mode, using the enum value as the button index. The target is
		// stored only afterwards, so while none is stored this call neither notifies nor hides.
		OnClickSortButtons(m_SwitchButtons[(int)sortMode]);
		m_NotifyTarget = notifyTarget;
		m_NotifyMethod = notifyMethod;
		Show();
	}
	
	/// <summary>
	/// 表示順変更ボタンがクリックされたときの処理
	/// </summary>
	private void OnClickSortButtons(SwitchButton b)
	{
		if(b == null)
		{
			return;
		}

		int index = m_SwitchButtons.IndexOf( b );

		// ON/OFF切り替え
		for(int i = 0; i < m_SwitchButtons.Count; ++i)
		{
			if(m_SwitchButtons[i] == b)
			{
				// Button index i becomes mode i. The chosen button is lit and its collider
				// disabled so it cannot be pressed again, and the other buttons are reset.
				m_SortMode = (Define.EquipSortMode)i;

				m_SwitchButtons[i].SetIndex( 1 );
				m_SwitchButtons[i].ColliderEnable(false);
			}
			else
			{
				m_SwitchButtons[i].SetIndex( 0 );
				m_SwitchButtons[i].ColliderEnable(true);
			}
		}

		// 未登録は戻る
		if( m_NotifyTarget == null )
		{
			return;
		}

		m_NotifyTarget.SendMessage( m_NotifyMethod, m_SortMode );

		Hide();
	}
}
