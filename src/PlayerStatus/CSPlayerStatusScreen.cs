/*
 * Builds the player status screen from its registered object set, links parents and children,
 * activates every object and then hides the screen until View(true) is called. View shows the
 * vertical player-status list and the main, user, coin and left-menu headers, hides the sub-menu,
 * sort and area title, then calls UpdateParameter, which has no body yet.
 */
using UnityEngine;

/// <summary>
/// 画面：BackGroundを配置
/// </summary>
public class CSPlayerStatusScreen : CSCommonScreen {
	public CSPlayerStatusScreen() : base (CSBaseParam.mGameObjectIDDic[TransitionID.playerStatus], "PlayerStatusScreen") {
		//画像の親子情報をシーンに反映
		CreateParentChildRelationship(mGameObjectInfo);
		
		//全オブジェクトアクティブ化
		SetActiveAll(true);
		//初回は画面を非表示
		SetActive(false);
	}
	
	/// <summary>
	/// On hide it returns right after SetActive(false), so the list view and header menus keep
	/// whatever visibility they had; only showing resets them.
	/// </summary>
	public override void View(bool viewFlag) {
		//画面の見える、見えないを切り替える
		SetActive(viewFlag);
		//非表示化なら抜ける
		if(!viewFlag) { return; }
		
		//ListView表示切り替え
		CSListView.mScrollListDic[ListViewID.verticalPlayerStatusListScreen].View(viewFlag);
		
		//メインヘッダ　ユーザーヘッダ コインヘッダ 左メニュー表示
		CSSystemMenu.mSystemMenuDic[SystemMenuID.mainHeader].View(true);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.userHeader].View(viewFlag);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.coinsHeader].View(viewFlag);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.leftMenu].View(viewFlag);
		
		//サブメニュー　ソート　地名は非表示
		CSSystemMenu.mSystemMenuDic[SystemMenuID.subMenu].View(false);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.sort].View(false);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.areaTitle].View(false);
		
		//ページ遷移時に行う処理（例：データベースから取得した情報をUI表示へ反映）
		UpdateParameter();
	}
	
	/// <summary>
	/// ページ切り替え毎に一意に呼び出す関数
	/// </summary>
	public void UpdateParameter() {
		//一意の処理
	}
	
	/// <summary>
	/// Tap handler that moves to the chapter list transition.
	/// </summary>
	private void NaviInvButonTapActiton(GameObject gameObject) {
		//キャラ一覧へ遷移
		CSTransit.Transition(TransitionID.chapterList);
	}
}
