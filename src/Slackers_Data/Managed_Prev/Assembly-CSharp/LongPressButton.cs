/*
 * Fires registered EventDelegates while the UIButton is held: OnPress starts and stops timing, and
 * Update fires once the held time passes m_Interval, then restarts the timer so it repeats unless
 * m_IsSingleSend limits it to one firing per press. Moving the first touch 5 units or more from
 * its start counts as a release.
 */
using UnityEngine;
using System.Collections.Generic;

// 長押し時に発行するイベントを登録できる
[RequireComponent( typeof(UIButton) )]
public class LongPressButton : MonoBehaviour 
{
	bool m_Pressed = false;
	float m_PressTime = 0;

	bool m_SendEvent = false;

	Vector2 m_StartTouchPoint;	// タッチした座標

	[SerializeField] bool m_IsSingleSend = true;	// true だと、１度だけイベントを発行する。（リピートしない）
	[SerializeField] float m_Interval = 0.25f;	// イベントを発行するインターバル時間
	[SerializeField] List<EventDelegate> m_OnPressed;	// 登録した EventDelegate を実行させる

	void OnEnable()
	{
		SetPressed(false);
	}

	void SetPressed(bool pressed)
	{
		m_Pressed = pressed;
		if(!m_Pressed){
			m_PressTime = 0;
			m_SendEvent = false;
		}else{
			m_StartTouchPoint = Input.touches[0].position;
		}
	}

	void OnPress(bool pressed)
	{
		SetPressed(pressed);
	}

	// タッチを動かしていたらtrue
	bool IsMoveTouch(){

		if( Mathf.Abs(Vector2.Distance( m_StartTouchPoint , GetTouchPoint() )) < 5f ){
			return false;
		}
		return true;
	}

	// Update is called once per frame
	void Update () 
	{
		if(!m_Pressed){
			return;
		}
		m_PressTime+=Time.deltaTime;

		// タッチを動かしたら離した扱いにする
		if(IsMoveTouch()){
			// The reset zeroes m_PressTime, so the interval check below returns this frame.
			SetPressed(false);
		}

		// Example: with interval 0.25 and repeat on, a one-second hold fires about four times.
		if(m_PressTime <= this.m_Interval){
			return;
		}

		m_PressTime = 0;

		if(m_SendEvent && m_IsSingleSend){
			return;
		}
		m_SendEvent = true;

		EventDelegate.Execute( m_OnPressed );
	}

	// 現在タッチしている座標を返す
	Vector2 GetTouchPoint()
	{
		return Input.touches[0].position;
	}
}
