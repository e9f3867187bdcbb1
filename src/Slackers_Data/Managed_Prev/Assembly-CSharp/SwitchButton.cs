/*
 * Cycles through a set of UIButtons, keeping only the one at m_Index active. With m_ClickSwitch
 * on, Start and AutoAttach put an OnSwitch delegate first in each button's onClick, so a click
 * advances the index before other handlers run. AddButtonEvent appends a handler that receives
 * this SwitchButton, so it can read Index.
 */
using UnityEngine;
using System;
public class SwitchButton : MonoBehaviour {

	[SerializeField] UIButton[] m_Buttons =null;
	int m_Index =0;

	[Header("[ ボタン設定 ]")]
	[SerializeField] bool m_ClickSwitch = true;	// クリックで切り替えるフラグ
	
	// 現在のインデックスを取得する
	public int Index{
		get{ return m_Index; }
	}

	// ボタンを取得する
	public UIButton Button{
		get{ return m_Buttons[m_Index]; }
	}

	// Use this for initialization
	void Start () {
		for (int i = 0; i < m_Buttons.Length; ++i) {
			if(m_ClickSwitch){	// クリックで切り替えるようにしている場合
				// ボタンイベントに切り替えるメソッドを追加する
				EventDelegate onClick = new EventDelegate(this,"OnSwitch");
				if(!m_Buttons[i].onClick.Contains(onClick)){
					m_Buttons[i].onClick.Insert(0,onClick);
				}
			}
		}
	}

	// 表示するボタンのインデックスを設定する
	public void SetIndex(int index){
		// An out-of-range index leaves the shown button and m_Index unchanged.
		if(index < 0 || m_Buttons.Length <= index){
			return;
		}
		for (int i = 0; i < m_Buttons.Length; ++i) {
			m_Buttons[i].gameObject.SetActive(false);
		}
		m_Index = index;
		m_Buttons[m_Index].gameObject.SetActive(true);
	}

	// ボタンイベントの追加
	public void AddButtonEvent(MonoBehaviour notifyTarget , string methodName , bool clear = false)
	{
		EventDelegate onClick = new EventDelegate( notifyTarget , methodName );
		// The target method needs at least one parameter, which is filled with this component.
		onClick.parameters[0].obj = this;
		for( int i =0;i < m_Buttons.Length ; ++i ){
			if(clear){
				// With clear set, each button's existing handlers, OnSwitch included, are removed
				// first.
				m_Buttons[i].onClick.Clear();
			}
			if(!m_Buttons[i].onClick.Contains(onClick)){
				m_Buttons[i].onClick.Add(onClick);
			}
		}
	}

	// コライダーの有効化
	public void ColliderEnable(bool enable){
		for (int i=0;i < m_Buttons.Length ; ++i) {
			m_Buttons[i].enabled = enable;
		}
	}

	// ボタンの切り替え
	void OnSwitch()
	{
		if(!m_ClickSwitch){
			return;
		}

		m_Index++;
		// Wraps around: with 3 buttons, index 2 advances to 0.
		m_Index %= m_Buttons.Length;
		SetIndex(m_Index);
	}


	// ボタンを自動でアタッチする
	[ContextMenu("Auto attach")]
	public void AutoAttach() {
		this.m_Buttons = this.GetComponentsInChildren<UIButton>();

		if(m_ClickSwitch){
			for (int i = 0; i < m_Buttons.Length; ++i) {
				// ボタンイベントに切り替えるメソッドを追加する
				EventDelegate onClick = new EventDelegate(this,"OnSwitch");
				if(!m_Buttons[i].onClick.Contains(onClick)){
					m_Buttons[i].onClick.Insert(0,onClick);
				}
			}
		}
	}
}
