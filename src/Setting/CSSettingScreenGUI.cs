/*
 * MonoBehaviour that draws one text box over the settings screen. Start builds a gray-backed,
 * black-text, centered style and a screen rectangle once. OnGUI redraws the box on each GUI event
 * and writes every edit straight back into CSSettingScreen.mUserRegistrationEmail.
 */
using UnityEngine;

public class CSSettingScreenGUI : MonoBehaviour {
	
	Rect mTextAreaRect;
	
	GUIStyleState mTextAreaStyleState = new GUIStyleState();
	GUIStyle mTextAreaStyle = new GUIStyle();
	
	void Start () {
		//背景用
		mTextAreaStyleState.background = Resources.Load("Texture/nullTextureGray") as Texture2D;
		mTextAreaStyleState.textColor = new Color(0.0f, 0.0f, 0.0f);
		mTextAreaStyle.alignment = TextAnchor.MiddleCenter;
		// Font scales with screen height from a 768-pixel reference; at 1080 pixels high, integer
		// math gives 24*1080/768 = 33.
		mTextAreaStyle.fontSize = (24*Screen.height/768);
		mTextAreaStyle.normal = mTextAreaStyleState;
		mTextAreaStyle.clipping = TextClipping.Clip;	//横クリップ
		Vector3 PositionGUIElement = new Vector3(0, 0, 0);			//基本座標(MAYA上での座標)
		// Example: on a 1920x1080 screen the size works out to 6*100 = 600 by 0.5*100 = 50 pixels,
		// and the projected corner is the world point (-3, -0.25, 0).
		Vector3 SizeGUIElement = new Vector3(6f, 0.5f, 0);				//基本サイズ(MAYA上での座標)
		//GUIの座標(未的)
		Vector3 screenPosition = Camera.main.WorldToScreenPoint(new Vector3(
			(PositionGUIElement.x - SizeGUIElement.x / 2), 
			-(PositionGUIElement.y + SizeGUIElement.y / 2), 
			(PositionGUIElement.z)
		));
		//GUIのサイズ(未的)
		Vector3 screenSize = new Vector3(
			(SizeGUIElement.x * Screen.width / 1920 * 100), 
			(SizeGUIElement.y * Screen.height / 1080 * 100), 
			(SizeGUIElement.z)
		);
		
		mTextAreaRect = new Rect(screenPosition.x, screenPosition.y, screenSize.x, screenSize.y);
		
	}
	
	void Update () {
	}
	
	void OnGUI() {
		// The 255 argument caps the text length the box accepts.
		CSSettingScreen.mUserRegistrationEmail = GUI.TextArea(mTextAreaRect, CSSettingScreen.mUserRegistrationEmail, 255, mTextAreaStyle);
	}
}
