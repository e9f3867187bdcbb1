/*
 * Keeps the current and previous screen and unit-detail modal IDs in static fields. A screen
 * change hides every active common screen and all scroll lists, rebuilds the scroll lists for the
 * new ID, and shows its screen. A battle first builds battle info and starts the warp animation
 * with the target ID; per the method's comment, TransitionMain is then called midway through that
 * animation. Modal methods index CSModalScreen.mModalScreenDic directly, so CreatemModalScreenDic
 * must have run first.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 画面遷移クラス
/// </summary>
public class CSTransit
{
	// 表示中の画面(起動中はself)
	public static TransitionID mTransitionID = TransitionID.self;
	/// <summary>
	/// Set only in TransitionMain, to the screen being left.
	/// </summary>
	public static TransitionID mLastTransitionID = TransitionID.self;
	// 表示中のユニット詳細系モーダル画面(無い場合はself)
	public static TransitionID mModalTransitionID = TransitionID.self;
	/// <summary>
	/// Updated on switching to a different unit-detail modal and on closing one.
	/// </summary>
	public static TransitionID mLastModalTransitionID = TransitionID.self;

	/// <summary>
	/// 画面遷移(戦闘はワープ演出の中間でTransitionMainが呼ばれる)
	/// </summary>
	public static void Transition(TransitionID transitionID)
	{
		if (transitionID == TransitionID.battle)
		{
			// 戦闘情報を生成
			((CSBattleScreen)CSCommonScreen.mCommonScreenDic[TransitionID.battle]).CreateBattleInfo();

			// ワープ演出開始
			GameObject transit = CSGeneralEffects.mGeneralEffectGameObjectList["Transit"];
			transit.SetActive(true);
			// The animation component is expected on the Transit object's second child.
			CSTransitAnimation transitAnimation = transit.transform.GetChild(1).GetComponent<CSTransitAnimation>();
			transitAnimation.mTransitionID = transitionID;
			transitAnimation.OnInit();
			return;
		}

		TransitionMain(transitionID);
	}

	/// <summary>
	/// 画面遷移本体:表示中の画面を隠し、遷移先のスクロールリストを生成して表示する
	/// </summary>
	public static void TransitionMain(TransitionID transitionID)
	{
		foreach (CSCommonScreen commonScreen in CSCommonScreen.mCommonScreenDic.Values)
		{
			if (CSGameObject.ActiveSelf(commonScreen.mGameObjectInfo.mGameObject))
			{
				commonScreen.View(false);
			}
		}
		CSListView.AllUnViewScrollList();
		CSMessageBox.mMessageBoxDic[TransitionID.messageBox].View(false);	// 遷移するメッセージ(21,27,29等)は閉じずに遷移する

		// Recorded before mTransitionID is overwritten, so it holds the screen just left.
		mLastTransitionID = mTransitionID;
		mTransitionID = transitionID;

		// スクロールリストは遷移先(mTransitionID)に合わせて生成する
		IEnumerator createScrollList = CSListView.CreateScrollListDic();
		while (createScrollList.MoveNext()) { }

		CSCommonScreen.mCommonScreenDic[transitionID].View(true);
	}

	/// <summary>
	/// モーダル画面表示
	/// </summary>
	public static void ViewModalScreen(TransitionID transitionID)
	{
		CSModalScreen.mModalScreenDic[transitionID].View(true);
	}

	/// <summary>
	/// モーダル画面を閉じる
	/// </summary>
	public static void CloseModalScreen(TransitionID transitionID)
	{
		CSModalScreen.mModalScreenDic[transitionID].View(false);
	}

	/// <summary>
	/// ユニット詳細系モーダル画面表示(表示中のものと入れ替える)
	/// </summary>
	public static void ViewUnitDetailModalScreen(TransitionID transitionID)
	{
		// ContainsKey covers self, which has no screen registered.
		if (CSModalScreen.mModalScreenDic.ContainsKey(mModalTransitionID))
		{
			CSModalScreen.mModalScreenDic[mModalTransitionID].View(false);
		}
		// Reopening the same screen keeps the previous ID, so a screen never records itself as its
		// own predecessor.
		if (mModalTransitionID != transitionID)
		{
			mLastModalTransitionID = mModalTransitionID;
		}
		mModalTransitionID = transitionID;
		CSModalScreen.mModalScreenDic[transitionID].View(true);
	}

	/// <summary>
	/// ユニット詳細系モーダル画面を閉じる
	/// </summary>
	public static void CloseUnitDetailModalScreen()
	{
		// With mModalTransitionID at self there is no entry, so the lookup throws.
		CSModalScreen.mModalScreenDic[mModalTransitionID].View(false);
		mLastModalTransitionID = mModalTransitionID;
		mModalTransitionID = TransitionID.self;
	}
}

/// <summary>
/// 遷移情報(CSGameObject.mTransitionInfoの宣言のみで使われていない)
/// </summary>
public class TransitionInfo
{
}
