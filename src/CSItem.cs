/*
 * Shows one item slot from an ItemUserInfo. A positive item ID makes the slot's parent hierarchy
 * visible and fills the get-item image and possession count; any other ID switches to an empty
 * frame. The constructor builds the item-ID to sprite-file lookup that the image methods depend
 * on. It also hooks the tap and long-tap callbacks onto every game object of the slot.
 * UpdateItemUserInfo stores the data that all the Update methods read, so it has to run before any
 * of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/*=========================================================================================*/
// CSItemクラス
/*=========================================================================================*/
public class CSItem : CSObject
{
	// ItemGameObjectIDリスト ===============================================================
	public static List<int> mItemGameObjectIDList =
		new List<int>{
			(int)GameObjectInfo.IdType.ItemFrame,
			(int)GameObjectInfo.IdType.ItemImage,
			(int)GameObjectInfo.IdType.ItemLockIcon,
			(int)GameObjectInfo.IdType.ItemName,
			(int)GameObjectInfo.IdType.ItemEmptyFrame
		};

	// GetItemGameObjectIDリスト ============================================================
	public static List<int> mGetItemGameObjectIDList =
		new List<int>{
			(int)GameObjectInfo.IdType.GetItemImage,
			(int)GameObjectInfo.IdType.GetItemPossessions,
			(int)GameObjectInfo.IdType.GetItemPossessionsNum
		};

/*=========================================================================================*/
// インスタンス変数
/*=========================================================================================*/
	private Dictionary<int, string> mAttributeFileDictionary;

	// ItemUserInfo プロパティ ==============================================================
	public ItemUserInfo mItemUserInfo { get; set; }

/*=========================================================================================*/
// コンストラクタ
/*=========================================================================================*/
	public CSItem( List<int> gameObjectIDList)
		: base( gameObjectIDList)
	{
		// Item-ID to sprite-file lookup, filled from GameObjectInfo when the item is constructed.
		// UpdateItem and UpdateGetItem index it with mItemUserInfo.mItemID, so an ID missing from
		// these keys throws KeyNotFoundException there.
		mAttributeFileDictionary = new Dictionary<int, string> {
			{ 101, GameObjectInfo.GetGameObjectInfo( (int)GameObjectInfo.IdType.RedCircleSprite).mFileName},
			{ 112, GameObjectInfo.GetGameObjectInfo( (int)GameObjectInfo.IdType.GreenTriangleSprite).mFileName},
			{ 111, GameObjectInfo.GetGameObjectInfo( (int)GameObjectInfo.IdType.PurpleDiamondSprite).mFileName},
			{ 113, GameObjectInfo.GetGameObjectInfo( (int)GameObjectInfo.IdType.YellowStarSprite).mFileName},
			{ 114, GameObjectInfo.GetGameObjectInfo( (int)GameObjectInfo.IdType.OrangeOctagonSprite).mFileName},
			{ 115, GameObjectInfo.GetGameObjectInfo( (int)GameObjectInfo.IdType.SkyblueCrescentSprite).mFileName},
			{ 116, GameObjectInfo.GetGameObjectInfo( (int)GameObjectInfo.IdType.BlueSquareSprite).mFileName},
			{ 121, GameObjectInfo.GetGameObjectInfo( (int)GameObjectInfo.IdType.SmallCoalSprite).mFileName},
			{ 122, GameObjectInfo.GetGameObjectInfo( (int)GameObjectInfo.IdType.SmallAluminumSprite).mFileName}
		};

		// Every game object of this item, whichever ID list built it, routes taps and long taps to
		// this instance.
		foreach( int id in mGameObjectInfoDic.Keys) {
			mGameObjectInfoDic[id].mTapAction      = TapAction;
			mGameObjectInfoDic[id].mLongTapAction  = LongTapAction;
		}
	}

	/*=========================================================================================*/
	// ItemUserInfoの更新
	/*=========================================================================================*/
	public void UpdateItemUserInfo( ItemUserInfo itemUserInfo)
	{
		// Stored before branching, because the Update methods below read the field rather than the
		// argument.
		mItemUserInfo = itemUserInfo;

		// Only positive IDs count as real items; the -1 placeholders made by the list sets, and
		// zero, take the empty-frame branch.
		if( mItemUserInfo.mItemID > 0) {
			// GetItemを表示する
			if( mGameObjectInfoList[0].mGameObject.transform.parent != null) {
				// Re-activates the whole parent hierarchy, undoing an earlier SetEmptyFrame;
				// skipped when the item has not been parented yet.
				CSGameObject.SetActiveAll( mGameObjectInfoList[0].mGameObject.transform.parent.gameObject, true);
			}

			// Requires the item ID to be a key of mAttributeFileDictionary and GetItemImage to be
			// among this item's game objects.
			UpdateGetItem();				// ITEM情報にもとづいて表示内容を変更
			// Shows mPossessions as text; requires GetItemPossessionsNum among this item's game
			// objects.
			UpdateGetItemPossessions();		// アイテム所持数を更新
			DeleteAllEmptyFrame();			// 枠なし画像を非表示にする
		} else {
			// The empty path returns silently when the item has no parent yet, which is the case
			// when the container calls this before CreateParentChildRelationship.
			SetEmptyFrame();				// ITEM枠の画像をON、ITEMイメージの画像をOFF
		}
	}

	/*=========================================================================================*/
	// アイテムを更新
	/*=========================================================================================*/
	public void UpdateItem()
	{
		// Uses the ItemImage object, which mItemGameObjectIDList includes but
		// mGetItemGameObjectIDList does not; on an item built from the get-item list this lookup
		// throws.
		CSAtlas.UpdateTexture( mGameObjectInfoDic[(int)GameObjectInfo.IdType.ItemImage], mAttributeFileDictionary[mItemUserInfo.mItemID]);
	}

	/*=========================================================================================*/
	// ロックアイコンを更新
	/*=========================================================================================*/
	public void UpdateLockIcon()
	{
	}

	/*=========================================================================================*/
	// アイテムの名称を更新
	/*=========================================================================================*/
	public void UpdateItemName()
	{
		// Writes mName.ToString() into the ItemName object; that ID is in mItemGameObjectIDList
		// only.
		CSTextGameObject.UpdateText( mGameObjectInfoDic[(int)GameObjectInfo.IdType.ItemName], mItemUserInfo.mName.ToString());
	}

	/*=========================================================================================*/
	// ゲットアイテムを更新
	/*=========================================================================================*/
	public void UpdateGetItem()
	{
		// Same sprite lookup as UpdateItem, but aimed at the GetItemImage object of the get-item
		// layout.
		CSAtlas.UpdateTexture( mGameObjectInfoDic[(int)GameObjectInfo.IdType.GetItemImage], mAttributeFileDictionary[mItemUserInfo.mItemID]);
	}

	/*=========================================================================================*/
	// ゲットアイテムの所持数を更新
	/*=========================================================================================*/
	public void UpdateGetItemPossessions()
	{
		// Possession count is shown as its decimal text, e.g. 12 becomes "12".
		CSTextGameObject.UpdateText( mGameObjectInfoDic[(int)GameObjectInfo.IdType.GetItemPossessionsNum], mItemUserInfo.mPossessions.ToString());
	}

	/*=========================================================================================*/
	// 空の枠組みを設定する
	/*=========================================================================================*/
	public void SetEmptyFrame()
	{
		// Without a parent there is no hierarchy to hide or show, so nothing changes.
		if( mGameObjectInfoList[0].mGameObject.transform.parent == null) {
			// Returning here leaves the active state as it was before the call.
			return;
		}
		// GetItemを非表示にする
		CSGameObject.SetActiveAll( mGameObjectInfoList[0].mGameObject.transform.parent.gameObject, false);
		// 空の枠組みを表示する
		CSGameObject.SetActive( mGameObjectInfoList[0].mGameObject.transform.parent.gameObject, true);

		// The frame is shown only when this item was built with ItemFrame. With the get-item list
		// it is absent, so only the parent object stays active.
		if( mGameObjectInfoDic.ContainsKey( (int)GameObjectInfo.IdType.ItemFrame) == true) {
			// ITEM枠を表示する
			CSGameObject.SetActive(
				mGameObjectInfoDic[(int)GameObjectInfo.IdType.ItemFrame].mGameObject,
				true);
		}
	}

	/*=========================================================================================*/
	// 全ての枠なし画像を削除
	/*=========================================================================================*/
	public void DeleteAllEmptyFrame()
	{
	}

	/*=========================================================================================*/
	// アイテムをタップした時のコールバック
	/*=========================================================================================*/
	public void TapAction( GameObject gameObject)
	{
		// タップアクションの画面遷移テーブル
		Dictionary<TransitionID, Action<CSItem>> tapActionTransitionDic = new Dictionary<TransitionID, Action<CSItem>>();

		// Action実行
		if( tapActionTransitionDic.ContainsKey( CSTransit.mTransitionID) == true) {
			// The handler is chosen by the current CSTransit.mTransitionID and receives this item;
			// with no matching entry the tap does nothing.
			tapActionTransitionDic[CSTransit.mTransitionID]( this);
			// Stops after the first matching handler.
			return;
		}
	}

	/*=========================================================================================*/
	// アイテムを長押しした時のコールバック
	/*=========================================================================================*/
	public void LongTapAction( GameObject gameObject)
	{
	}
}
