//ストア購入のプログラム
using UnityEngine;
using Soomla.Store;
using System;
using System.Collections.Generic;

/// <summary>
/// Wraps store purchases. Start subscribes to the store events and initializes the store, and
/// StartPurchase records the item ID and callback. The purchase and restore handlers then call that
/// callback with this component's GameObject.
/// </summary>
public class CSStore : MonoBehaviour
{
	//購入完了を知らせるフラグ
	private bool mPurchasedFlag;
	//購入アイテムID
	private string mPurchaseItemID;
	//コールバック
	private Action<GameObject> mCallbackStore;

	/// <summary>
	/// The handlers are subscribed before Initialize so the initialization event is not missed.
	/// </summary>
	void Start ()
	{
		//初期化完了時の処理を登録する
		StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;
		//購入完了次第購入メソッドに移行する処理
		StoreEvents.OnMarketPurchase += OnMarketPurchase;
		//購入復元が成功したか確認するための処理
		StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;

		//アセットを登録する
		SoomlaStore.Initialize (new CSStoreItemInfo ());

	}

	/// <summary>
	/// While mPurchasedFlag is true, the call does nothing. OnRestoreTransactionsFinished sets it
	/// when the stored item's balance is at least 1.
	/// </summary>
	public void StartPurchase (string itemID, Action<GameObject> callbackStore)
	{
		//一回も購入していなければ以下の処理を実行する。
		if (!mPurchasedFlag) {
			//購入アイテムIDを格納
			mPurchaseItemID = itemID;
			//コールバックを格納
			mCallbackStore = callbackStore;
			// Exceptions from BuyItem are only logged, and the ID and callback stay stored.
			try {
				//実際の購入処理
				StoreInventory.BuyItem (itemID);
			} catch (Exception e) {
				// Nothing is rethrown, and the callback is not invoked from here.
				Debug.Log ("Exception: " + e.Message);
			}
		}
	}

	//初期化完了時の処理
	public void OnSoomlaStoreInitialized ()
	{
		// 課金サービスをバックグラウンドで開始する
		SoomlaStore.StartIabServiceInBg ();
	}

	//バックグラウンドの課金サービスを停止する
	void OnDestroy ()
	{
		// Unity runs this on destruction, and both event handlers also call it directly after
		// invoking the callback.
		SoomlaStore.StopIabServiceInBg ();
	}

	//購入完了時に設定したコールバックを実行する処理
	public void OnMarketPurchase (PurchasableVirtualItem pvi, string purchaseToken, Dictionary<string, string> payload)
	{
		//購入完了
		mPurchasedFlag = true;
		//コールバック
		mCallbackStore.Invoke (this.gameObject);

		//バックグラウンド処理
		OnDestroy ();

		//購入フラグを変更
		mPurchasedFlag = false;
	}

	//購入復元可能かチェックする処理
	public void OnRestoreTransactionsFinished (bool success)
	{
		//購入復元
		if (success) {
			//購入していれば
			if (StoreInventory.GetItemBalance (mPurchaseItemID) >= 1) {
				//一回でも購入していたら
				mPurchasedFlag = true;
			}
		}

		//失敗した場合もコールバック
		mCallbackStore.Invoke (this.gameObject);
		// Called after the callback whether or not the restore succeeded.
		OnDestroy ();
	}
}
