/*
 * Routes a dropped item ID by numeric range to a handler that registers the drop in the user data
 * held in CSBaseParam and saves it. The handler also queues the drop in the static
 * DropItemInfoDic. ViewNextGetItem reads that queue in a fixed priority and opens the matching
 * result screen. Once nothing it handles is queued, it hides the shared effects and hands control
 * back to the battle result or expedition screen. The dictionary is shared by all of these static
 * methods, so drops gathered before a call to ViewNextGetItem are shown together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
// ============================================================
//
// ドロップアイテム情報
//
// ============================================================

/// <summary>
/// ドロップアイテム情報のクラス
/// </summary>
public class DropItemInfo{
	
	/// <summary>
	/// ドロップアイテムID
	/// </summary>
	public int mDropItemID 	{
		get { return mdropItemID; }
		set { mdropItemID = value; }
	}
	
	/// <summary>
	/// ドロップアイテム数
	/// </summary>
	public int mDropItemCount {
		get { return mdropItemCount; }
		set { mdropItemCount = value; }
	}
	
	/// <summary>
	/// アイテムの種類
	/// </summary>
	public ItemType mItemType {
		get { return mitemType; }
		set { mitemType = value; }
	}
	
	// 入手したアイテムを保持しておく.
	public static Dictionary<ItemType, List<DropItemInfo>> DropItemInfoDic = new Dictionary<ItemType, List<DropItemInfo>>(4);
	
	/// <summary>
	/// Pairs an inclusive item ID range with the handler and item type used for drops in that
	/// range.
	/// </summary>
	class ItemIDRange {
		public ItemIDRange(int min, int max, Action<DropItemInfo> action, ItemType itemType) {
			mMin = min;
			mMax = max;
			mAction = action;
			mItemType = itemType;
		}
		public int mMin {
			get { return mmin; }
			set { mmin = value; }
		}
		public int mMax {
			get { return mmax; }
			set { mmax = value; }
		}
		public Action<DropItemInfo> mAction {
			get { return maction; }
			set { maction = value; }
		}
		public ItemType mItemType {
			get { return mitemType; }
			set { mitemType = value; }
		}

		int mmin;
		int mmax;
		Action<DropItemInfo> maction;
		ItemType mitemType;
	}
	
	/// <summary>
	/// The ranges do not overlap, and bounds are inclusive, so 10001 and 19999 both go to GetUnit.
	/// An ID in a gap, such as 1000 or 25000, matches no range and AddItem ignores it.
	/// </summary>
	static List<ItemIDRange> mItemIDRange = new List<ItemIDRange>() {
		new ItemIDRange(101, 999, GetSPItem, ItemType.spItem),
		new ItemIDRange(1001, 9999, GetSP2Item, ItemType.spItem2),
		new ItemIDRange(10001, 19999, GetUnit, ItemType.unit),
		new ItemIDRange(30001, 39999, GetEquipment, ItemType.equipment)
	};
	
	/// <summary>
	/// アイテムを追加する.
	/// </summary>
	/// <param name="itemID">Item identifier.</param>
	public static void AddItem(int itemID, int itemCount) {
		
		foreach(ItemIDRange itemIDRange in mItemIDRange){
			
			if(itemID >= itemIDRange.mMin
			   && itemID <= itemIDRange.mMax){
				DropItemInfo dropItemInfo = new DropItemInfo();
				
				dropItemInfo.mDropItemID = itemID;
				dropItemInfo.mDropItemCount = itemCount;
				dropItemInfo.mItemType = itemIDRange.mItemType;
				
				itemIDRange.mAction(dropItemInfo);
				break;
			}
		}
	}
	
	/// <summary>
	/// 取得したアイテムを順番に見る.
	/// </summary>
	/// <param name="gameObject">Game object.</param>
	public static void ViewNextGetItem(GameObject gameObject) {
		
		// The priority is SP items, then units, then equipment. This method never removes SP item
		// or unit entries, so while one remains, each call opens that same screen again.
		if(DropItemInfoDic.ContainsKey(ItemType.spItem)) {
			
			CSGameObject.SetActive(CSGeneralEffects.mGeneralEffectGameObjectList["GetItem"], true);
			// アイテム入手エフェクト再生.
			CSGeneralEffects.mGeneralEffectGameObjectList["GetItem"].transform.GetChild(0).GetComponent<ParticleSystem>().Play();
			
			CSTransit.ViewModalScreen(TransitionID.getItemDetail);
		
		} else if(DropItemInfoDic.ContainsKey(ItemType.unit)) {
			
			CSTransit.ViewModalScreen(TransitionID.getUnitDetail);
			
		} else if(DropItemInfoDic.ContainsKey(ItemType.equipment)) {
			
			// 装備品は入手時に登録済み.表示せずに次へ.
			DropItemInfoDic.Remove(ItemType.equipment);
			ViewNextGetItem(gameObject);
		} else {
			
			// Reached when no SP item, unit or equipment entries are queued.
			CSGameObject.SetActive(CSGeneralEffects.mGeneralEffectGameObjectList["PaperEffect"], false);
			CSGameObject.SetActive(CSGeneralEffects.mGeneralEffectGameObjectList["GetUnit"], false);
			CSGameObject.SetActive(CSGeneralEffects.mGeneralEffectGameObjectList["GetItem"], false);

			if (CSTransit.mTransitionID == TransitionID.battleResult) {
				
				CSTransitAnimation transitAnimation = CSGeneralEffects.mGeneralEffectGameObjectList["Transit"].transform.GetChild(1).GetComponent<CSTransitAnimation>();
				
				// バトルリザルト画面へ.
				transitAnimation.mTransitionID = TransitionID.battleResult;
				// The animation is pointed at the battle result, and then its middle and finish
				// callbacks are called back to back.
				transitAnimation.OnAnimationMiddle();
				transitAnimation.OnAnimationFinish();
			}
			else if (CSTransit.mTransitionID == TransitionID.expedition) {

				// 探索画面の更新とレベルアップチェック.
				CSExpeditionScreen exp;
				exp = (CSExpeditionScreen)CSCommonScreen.mCommonScreenDic[TransitionID.expedition];

				// ドロップなし
				CSGameObject.SetActive(exp.mGameObjectInfoDic[105062].mGameObject, false);
				// Object 105062 is hidden and its tap is replaced with GameObjectInfo.NullAction,
				// so it no longer responds.
				exp.mGameObjectInfoDic[105062].mTapAction = GameObjectInfo.NullAction;

				// The flag is cleared before the follow-up runs, so a later call does not repeat
				// it.
				if (exp.mGetCompleteAllFlag == true) {
					exp.mGetCompleteAllFlag = false;
					exp.GetCompleteAllButtonTapAction(gameObject);
				}

				if (exp.mGetCompleteFlag == true) {
					exp.mGetCompleteFlag = false;
				}
				
				if (exp.mNotCompleteAllFlag == true) {
					exp.mNotCompleteAllEffectStartFlag = false;
					exp.NotCompleteAllAction(gameObject);
				}
			}
		}
	}
	
	
	/// <summary>
	/// SPアイテムをデータフィールドと所持用リストに格納.
	/// </summary>
	/// <param name="dropItemInfo">Drop item info.</param>
	static void GetSPItem(DropItemInfo dropItemInfo) {
		
		// ユーザーに登録
		ItemUserInfo itemInfo = new ItemUserInfo();
		
		// The returned count is how much the stored data changed. A count of 0 means nothing is
		// saved or queued.
		int changeCount = itemInfo.GetNewItem(CSBaseParam.mItemUserInfo, dropItemInfo.mDropItemID, dropItemInfo.mDropItemCount);
		
		// 既存のアイテムだった場合、ユーザーデータは変化無し
		if(changeCount == 0){
			return;
		}
		
		// ユーザー更新
		ItemUserInfo info = new ItemUserInfo ();
		
		// CSBaseParam.mItemUserInfo is written to the user item file after every drop that changed
		// it.
		info.SaveItemUserInfo (CSBaseParam.mItemUserInfo, "DataFile/User/ItemUserInfo_txt.bytes");
		
		// 連続で取得しても表示できるように、リストに保持
		if(!DropItemInfoDic.ContainsKey(ItemType.spItem)) {
		
			DropItemInfoDic[ItemType.spItem] = new List<DropItemInfo>();
		
		}
		else {
			
			// A queued entry with the same ID absorbs the new count instead of adding a second
			// entry. For example, drops of ID 105 with counts 2 and 3 show as one entry of 5. A
			// freshly created list falls through to the Add below.
			foreach(DropItemInfo itemData in DropItemInfoDic[ItemType.spItem]) {
				if(itemData.mDropItemID == dropItemInfo.mDropItemID) {
					itemData.mDropItemCount += dropItemInfo.mDropItemCount;
					return;
				}
			}
		}
		
		DropItemInfoDic[ItemType.spItem].Add(dropItemInfo);
	}
	
	
	/// <summary>
	/// SP2アイテムを取得.
	/// </summary>
	/// <param name="dropItemInfo">Drop item info.</param>
	static void GetSP2Item(DropItemInfo dropItemInfo) {
		
	}
	
	
	/// <summary>
	/// ユニットを取得.
	/// </summary>
	/// <param name="dropUnit">Drop unit.</param>
	static void GetUnit(DropItemInfo dropUnit) {
		
		// ユーザーに登録
		UnitUserInfo unitInfo = new UnitUserInfo();
		// A null result means the unit was not registered, so nothing is saved or queued.
		UnitUserInfo unit = unitInfo.GetNewUnitUser (CSBaseParam.mUnitBaseInfo, CSBaseParam.mUnitUserInfo, dropUnit.mDropItemID);

		if(unit == null) {
			return;
		}
		
		// ユーザー更新
		UnitUserInfo info = new UnitUserInfo ();
		
		info.SaveUnitUserInfo (CSBaseParam.mUnitUserInfo, "DataFile/User/UnitUserInfo_txt.bytes");
		
		// 連続で取得しても表示できるように、リストに保持
		if(!DropItemInfoDic.ContainsKey(ItemType.unit)) {
			DropItemInfoDic[ItemType.unit] = new List<DropItemInfo>();
		}
		
		// Unit entries are never merged, so each drop gets its own entry, even for a repeated ID.
		DropItemInfoDic[ItemType.unit].Add(dropUnit);
	}
	
	/// <summary>
	/// 装備品を取得.
	/// </summary>
	/// <param name="dropEquipment">Drop equipment.</param>
	static void GetEquipment(DropItemInfo dropEquipment) {
		
		// ユーザーに登録
		EquipUserInfo equipInfo = new EquipUserInfo();
		// Follows the same flow as GetUnit. The queued equipment entries are later removed by
		// ViewNextGetItem without being shown.
		EquipUserInfo equipment = equipInfo.GetNewEquipment (CSBaseParam.mEquipBaseInfo, CSBaseParam.mEquipUserInfo, dropEquipment.mDropItemID);

		if(equipment == null) {
			return;
		}
		
		// ユーザー更新
		EquipUserInfo info = new EquipUserInfo ();

		info.SaveEquipUserInfo (CSBaseParam.mEquipUserInfo, "DataFile/User/EquipUserInfo_txt.bytes");

		// 連続で取得しても表示できるように、リストに保持
		if(!DropItemInfoDic.ContainsKey(ItemType.equipment)) {
			DropItemInfoDic[ItemType.equipment] = new List<DropItemInfo>();
		}
		
		DropItemInfoDic[ItemType.equipment].Add(dropEquipment);
	}

	int mdropItemID;
	int mdropItemCount;
	ItemType mitemType;
}
