/*
 * Help entry whose View(true) never activates its own objects: it transitions straight back to
 * settings and opens the external manual page with Application.OpenURL. View(false) does nothing.
 */
using UnityEngine;

/// <summary>
/// 画面：BackGroundを配置
/// </summary>
public class CSWebHelpScreen : CSCommonScreen {

	public CSWebHelpScreen() : base (CSBaseParam.mGameObjectIDDic[TransitionID.help], "WebHelpScreen") {
		//画像の親子情報をシーンに反映
		CreateParentChildRelationship(mGameObjectInfo);
		
		//全オブジェクトアクティブ化
		SetActiveAll(true);
		//初回は画面を非表示
		SetActive(false);
	}

	public override void View(bool viewFlag) {
		//非表示化なら抜ける
		if(!viewFlag) { return; }
		
		CSTransit.Transition(TransitionID.setting);
			Application.OpenURL("http://app.example/?f=manual");
	}
	
	/// <summary>
	/// ページ切り替え毎に一意に呼び出す関数
	/// </summary>
	public void UpdateParameter() {
		//一意の処理
	}
}
