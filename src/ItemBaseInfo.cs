/*
 * Loads item records (ID, name, comment) from a tab-separated text file into a caller-supplied
 * dictionary keyed by ID, and offers copy and lookup helpers over such records. Loading runs as a
 * coroutine started on a component of the main camera object, then reads the lines left in the
 * shared static CachingLoad.mTextInfo. Lookups report misses through the shared error object
 * instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemBaseInfo
{
	//メンバ変数
	public int							mItemID { get; set; }
	public string						mName { get; set; }
	public string						mComment { get; set; }

	//---------------------------------------------------
	// 概　要：コンストラクタ
	// 引　数：なし
	// 戻り値：なし
	//---------------------------------------------------
	public ItemBaseInfo() {
	}

	public IEnumerator CreateItemBaseInfo(Dictionary<int, ItemBaseInfo> itemBaseInfo, string filename)
	{
		List<string> itemBaseInfoText = new List<string>();

		//monobehaviourをstartcoloutineを利用する時はnewたのではなく、componetする必要がある
		//other classのmonobehaviourは同じシーン中にあるmonobehaviourにnewが必要がある
		//スクリプトが参照されている場所が必要
		//参照していなければ（ぶらさがっているだけでもだめ）newが必要
		MonoBehaviour monoBehaviour = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
		CachingLoad cachingLoad = CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
		
		// The outer coroutine waits for the nested request to finish before reading
		// CachingLoad.mTextInfo below.
		yield return monoBehaviour.StartCoroutine(cachingLoad.CachingLoadRequest(
			"DataFile", 
			1,
			filename,
			CachingLoad.CallbackTextLoadRequest));

		// 読み込んだテキスト情報を取得
		itemBaseInfoText = CachingLoad.mTextInfo;

		// アイテム基本情報を設定
		int len = itemBaseInfoText.Count;
		for (int i = 0; i < len; i++)
		{
			// Each line needs at least three tab-separated fields with an integer first, e.g.
			// "12\tPotion\tHeals" gives ID 12; fewer fields or a non-numeric ID throws.
			string[] stArrayData = itemBaseInfoText[i].Split('\t');
			ItemBaseInfo itemInfo = new ItemBaseInfo();

			itemInfo.mItemID = int.Parse(stArrayData[0]);
			itemInfo.mName = stArrayData[1];
			itemInfo.mComment = stArrayData[2];

			// Indexer assignment lets a repeated ID overwrite the earlier entry rather than throw.
			itemBaseInfo[itemInfo.mItemID] = itemInfo;
		}
	}

	public void CopyItemBaseInfo(
		ItemBaseInfo destination, ItemBaseInfo source)
	{
		// On a null argument the error is logged and destination is left unchanged.
		if (destination == null || source == null)
		{
			CSBaseParam.mCSError.ErrorMessage(
				"argument is null.");
			return;
		}

		destination.mItemID = source.mItemID;
		destination.mName = source.mName;
		destination.mComment = source.mComment;
	}

	public int GetItemInfoIndex(List<ItemBaseInfo> itemInfo, int itemID)
	{
		int len = itemInfo.Count;
		for (int i = 0; i < len; i++)
		{
			// Linear scan returns the first matching index; -1 is returned after logging when none
			// matches.
			if (itemInfo[i].mItemID == itemID) return i;
		}

		CSBaseParam.mCSError.ErrorMessage(
			"itemIDに対するitemInfoが見つからなかった.");
		return -1;
	}

	public ItemBaseInfo GetItemBaseInfo(
		Dictionary<int, ItemBaseInfo> itemBaseInfo, int itemID)
	{
		if (itemBaseInfo.ContainsKey(itemID))
			return itemBaseInfo[itemID];
		
		CSBaseParam.mCSError.ErrorMessage(
			"itemIDに対するitemBaseInfoが見つからなかった.");
		// Callers must check for null on an unknown ID.
		return null;
	}
}
