/*
 * Shows one shop entry and runs its purchase. The same class serves coin-priced and money-priced
 * entries, chosen in the constructor by which static ID list was passed. UpdateShopItemBaseInfo
 * pushes name, quantity and price into the entry's objects. A tap opens a confirmation box, and OK
 * either spends in-game coins or starts a store purchase. Both routes end in CallbackStore, which
 * grants the item by its item ID, sends a purchase log, saves item data and returns to the shop.
 */
using UnityEngine;
using System.Collections.Generic;

//=========================================
// CSクラス(CSShopItemモジュール)
//=========================================
[System.Serializable]
public class CSShopItem : CSObject
{
	//=========================================
	// 定数
	//========================================
	public static List<int> mShopCoinGameObjectIDList = new List<int>()
		{
		110009,
		110010,
		110011,
		110012,
		110013,
		110020
		};
	/// <summary>
	/// Both lists hold six IDs; the code below reads positions 1 to 3 of the object list for name,
	/// quantity and price, and gives position 4 the tap action.
	/// </summary>
	public static List<int> mShopItemGameObjectIDList = new List<int>()
		{
		110015,
		110016,
		110017,
		110018,
		110019,
		110021
		};


	//========================================
	// 変数
	//========================================

	// アイテム共通情報
	bool 				   mCoinFlag;

	/// <summary>
	/// Set when OK is first handled, so later taps on OK in the same box are ignored until
	/// TapAction opens a new box.
	/// </summary>
	bool				   mMessageBoxOKButtonTapFlag;

	//=======================================
	// プロパティ
	//=======================================
	
	// 現在のショップアイテムの情報
	public ShopItemBaseInfo mShopItemBaseInfo { get; set; }

	
	//=========================================
	// コンストラクタ:
	//=========================================
	public CSShopItem( List<int> gameObjectIDList )
		:  base( gameObjectIDList )
	{
		// ここで、全てのCSShopItemモジュールのゲームオブジェクトにアクションを差しこむ
		mGameObjectInfoList[ 4 ].mTapAction = TapAction;
		
		mCoinFlag = false;
		// == on List<int> compares references, so only the exact static mShopCoinGameObjectIDList
		// instance selects coin pricing; a copy with the same IDs does not.
		if ( gameObjectIDList == mShopCoinGameObjectIDList )
		{
			mCoinFlag = true;
		}
	}
	
	
	//========================================
	// ショップアイテム情報更新
	//========================================
	public void UpdateShopItemBaseInfo()
	{
		ShopItemBaseInfo shopItemBaseInfo = new ShopItemBaseInfo();
		// Reloads the record for the current shop item ID from CSBaseParam.mShopItemBaseInfo, so a
		// record must already have been set by the other overload.
		UpdateShopItemBaseInfo( shopItemBaseInfo.GetShopItemBaseInfo( CSBaseParam.mShopItemBaseInfo, mShopItemBaseInfo.mShopItemID ) );
	}
	public void UpdateShopItemBaseInfo( ShopItemBaseInfo shopItemBaseInfo )
	{
		mShopItemBaseInfo = shopItemBaseInfo;

		UpdateName();
		UpdatePossessions();
		UpdatePrice();
	}

	
	//========================================
	// ジャンル
	//========================================
	// アイテム名を更新
	public void UpdateName()
	{
		CSTextGameObject.UpdateText( mGameObjectInfoList[ 1 ], mShopItemBaseInfo.mItemName );
	}
	// 所持数を更新
	public void UpdatePossessions()
	{
		CSTextGameObject.UpdateText( mGameObjectInfoList[ 2 ], mShopItemBaseInfo.mPossessions.ToString() + mShopItemBaseInfo.mItemUnitList );
	}
	// 価格を更新
	public void UpdatePrice()
	{
		string price;
		if ( mCoinFlag )
		{
			// Coin prices read as "金貨" + price + "枚", for example "金貨300枚"; other prices read like
			// "300円".
			price = "金貨" + mShopItemBaseInfo.mPrice.ToString() + "枚";
		}
		else
		{
			price = mShopItemBaseInfo.mPrice.ToString() + "円";
		}
		CSTextGameObject.UpdateText( mGameObjectInfoList[ 3 ], price );
	}


	//========================================
	// タップ時の動き
	//========================================
	// 購入確認表示
	public void TapAction( GameObject gameObject )
	{
		// An ID of zero or less means no item, so taps do nothing.
		if ( mShopItemBaseInfo.mShopItemID <= 0 )
		{
			return;
		}

		string price;
		if ( mCoinFlag )
		{
			price = "金貨" + mShopItemBaseInfo.mPrice.ToString() + "枚";
		}
		else
		{
			price = mShopItemBaseInfo.mPrice.ToString() + "円";
		}

		// Reset so the OK handler for this new box runs once.
		mMessageBoxOKButtonTapFlag = false;
		( CSMessageBox.mMessageBoxDic[ TransitionID.messageBox ] as CSGeneralMessageBox ).View(
			mShopItemBaseInfo.mItemName + " " + mShopItemBaseInfo.mPossessions.ToString() + mShopItemBaseInfo.mItemUnitList + "：" + price,
			new List<string>()
				{
				"system/b_ok",
				"",
				"system/b_cancel"
				},
			new List<System.Action<GameObject>>()
				{
				CallbackMessageBoxOK,
				null,
				CallbackMessageBoxCancel
				}
			);
	}
	// 確認ボックスのOK時の動き
	void CallbackMessageBoxOK( GameObject gameObject  )
	{
		// A second or later OK tap on the same box returns here.
		if ( mMessageBoxOKButtonTapFlag )
		{
			return;
		}

		// ボタンを押せなくする
		CSGameObject.SetActive( ( CSMessageBox.mMessageBoxDic[ TransitionID.messageBox ] as CSGeneralMessageBox ).mGeneralMessageBoxSet.mGeneralMessageBoxObject.mGameObjectInfoDic[ UIGeneralMessageBox.EOkCancel ].mGameObject, false );
		mMessageBoxOKButtonTapFlag = true;

		if ( mCoinFlag ){
			// Coins must cover the full price: with 250 coins and a price of 300, 250 - 300 is
			// negative, so the shortage message is shown and nothing is granted.
			if ( CSBaseParam.mItemUserInfo[ ItemID.Coin ].mPossessions - mShopItemBaseInfo.mPrice < 0 )
			{
				// 金貨が不足してます
				( CSMessageBox.mMessageBoxDic[ TransitionID.messageBox ] as CSGeneralMessageBox ).View( CSBaseParam.mMessageBoxInfo, 36 );

			}
			else{
				ItemUserInfo itemUserInfo = new ItemUserInfo();
				// Coins are spent by adding a negative amount of the coin item, and the same
				// negative amount is reported to the mission event.
				itemUserInfo.GetNewItem( CSBaseParam.mItemUserInfo, ItemID.Coin, (-1) * mShopItemBaseInfo.mPrice );
				
				MissionEvent.MissionEventAction00010( ItemID.Coin, (-1) * mShopItemBaseInfo.mPrice );
				
				// A coin purchase completes at once, so CallbackStore is called directly.
				CallbackStore( gameObject );
			}
		}
		else{
			// A money purchase goes through the CSStore component with the shop item ID as the
			// product ID; CallbackStore runs only when the store calls it back.
			CSGameObject.mSoomlaGameObject.GetComponent<CSStore>().StartPurchase ( mShopItemBaseInfo.mShopItemID.ToString(), CallbackStore );
		}
	}
	
	// 購入OK時の動き
	public void CallbackStore( GameObject gameObject )
	{
		// Routes the grant by item ID; the dictionary indexer throws KeyNotFoundException for an
		// item ID that is not listed.
		Dictionary<int, System.Action<GameObject>> func = new Dictionary<int, System.Action<GameObject>>()
        {
 			{ ItemID.Bed,		  	AddBed },
			{ ItemID.Unit,		  	AddMember },
			{ ItemID.Team1,		  	AddInvestigateTeam },
			{ ItemID.Team2,		  	AddExpeditionTeam },
			{ ItemID.Equipment,   	AddEquipment },
			{ ItemID.Coin,		  	AddItem },
			{ ItemID.PostCard1,      AddItem },
			{ ItemID.PostCard2,      AddItem },
			{ ItemID.PostCard3,      AddItem },
			{ ItemID.PostCard4,      AddItem },
			{ ItemID.PostCard5,      AddItem },
			{ ItemID.PostCard6,      AddItem },
			{ ItemID.PostCardSet1,   AddItem },
			{ ItemID.PostCardSet2,   AddItem }
			};
		func[ mShopItemBaseInfo.mItemID ]( gameObject );

		// 購入ログを送る
		CSVocadol fenvono = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
		CSCommunication communication = CSGameObject.mMainCameraGameObject.GetComponent<CSCommunication>();
		// The log fields are user ID, shop item ID, quantity, price and device ID, each followed
		// by "::".
		string param = CSBaseParam.mUserConfigInfo[ UserConfigType.USR_ID ] + "::" + mShopItemBaseInfo.mShopItemID + "::" + mShopItemBaseInfo.mPossessions + "::" + mShopItemBaseInfo.mPrice + "::" + SystemInfo.deviceUniqueIdentifier + "::";
		// Started as a coroutine on the main camera's CSVocadol component, so the purchase flow
		// goes on without waiting for the request.
		fenvono.StartCoroutine( communication.SavePurchasedLogRequest( @"http://billing.example/billing/purchase_log.php", param  ) );
		
		// ユーザーアイテム情報をセーブ
		new ItemUserInfo().SaveItemUserInfo( CSBaseParam.mItemUserInfo, "DataFile/User/ItemUserInfo_txt.bytes" );
		
		// When the flag is set it is cleared and the shop is not redrawn; otherwise the shop
		// screen is shown again. The message box closes in both cases.
		if ( CSShopScreen.mTransitionShopFlag )
		{
			CSShopScreen.mTransitionShopFlag = false;
		}
		else
		{
			( CSCommonScreen.mCommonScreenDic[ TransitionID.shop ] as CSShopScreen ).View( true );
		}
		CSMessageBox.mMessageBoxDic[ TransitionID.messageBox ].View( false );
	}
	void AddBed( GameObject gameObject )
	{
		int maxTavernSize =4;
		int nowTavernSize = int.Parse( CSBaseParam.mUserConfigInfo[ UserConfigType.USR_BED ]);
		// The work goes to the treatment screen only while the stored bed count is below 4.
		if( nowTavernSize < maxTavernSize){
			( CSCommonScreen.mCommonScreenDic[ TransitionID.treatment ] as CSTreatmentScreen ).CallbackMessageBox( gameObject );		
		}
		
	}
	void AddMember( GameObject gameObject )
	{
		// The limit checks the current number of units, not USR_UNIT_MAX; when it passes,
		// USR_UNIT_MAX grows by the purchased quantity (for example "20" plus 5 gives "25") and
		// the config is saved.
		int nowNumberOfMember = CSBaseParam.mUnitUserInfo.Count;
		int memberMax = 100;
		if( nowNumberOfMember < memberMax){
			CSBaseParam.mUserConfigInfo[ UserConfigType.USR_UNIT_MAX ] = ( mShopItemBaseInfo.mPossessions + int.Parse( CSBaseParam.mUserConfigInfo[ UserConfigType.USR_UNIT_MAX ] ) ).ToString();
			new UserConfigInfo().SaveUserConfigInfo( CSBaseParam.mUserConfigInfo, "DataFile/User/UserConfigInfo_txt.bytes" );
		}
	}
	void AddInvestigateTeam( GameObject gameObject )
	{
		int teamMax = 4 ; // 最大最大値を指定しないといけないので定数でとりあえず。
		// The limit of 4 is compared with the count before the quantity is added, and int.Parse
		// throws if the stored value is not a number.
		if( int.Parse( CSBaseParam.mUserConfigInfo[ UserConfigType.USR_TEAM1 ] ) < teamMax ){
			CSBaseParam.mUserConfigInfo[ UserConfigType.USR_TEAM1 ] = ( mShopItemBaseInfo.mPossessions + int.Parse( CSBaseParam.mUserConfigInfo[ UserConfigType.USR_TEAM1 ] ) ).ToString();
			new UserConfigInfo().SaveUserConfigInfo( CSBaseParam.mUserConfigInfo, "DataFile/User/UserConfigInfo_txt.bytes" );
			
			// Appends to mInvestigateTeamInfo one entry for each j from the list's previous count
			// minus one up to the new team count minus one, each numbered j + 1 with four zero
			// member slots.
			for ( int i = int.Parse(  CSBaseParam.mUserConfigInfo[ UserConfigType.USR_TEAM1 ] ), j = CSBaseParam.mInvestigateTeamInfo.Count - 1  ;j < i ; j++ )
			{
				CSBaseParam.mInvestigateTeamInfo.Add( new TeamInfo() );
				TeamInfo teamInfo = CSBaseParam.mInvestigateTeamInfo[ CSBaseParam.mInvestigateTeamInfo.Count - 1 ];
				teamInfo.mListID = j + 1;
				teamInfo.mSelectedFlag = false; //この値は適当
				teamInfo.mUUIDList = new List<int>();
				for( int k = 0 ; k < 4 ; k ++ ){
					teamInfo.mUUIDList.Add( 0 );
				}
			}
			// This runs before CallbackStore clears mTransitionShopFlag, so a purchase made while
			// the flag is set goes straight to the team build screen.
			if ( CSShopScreen.mTransitionShopFlag ){
				CSTransit.Transition( TransitionID.teamBuild );
			}
		}
	}
	void AddExpeditionTeam( GameObject gameObject )
	{
		int teamMax = 4 ; // 最大最大値を指定しないといけないので定数でとりあえず。
		// Same steps as AddInvestigateTeam, applied to USR_TEAM2 and mExpeditionTeamInfo.
		if( int.Parse( CSBaseParam.mUserConfigInfo[ UserConfigType.USR_TEAM2 ] ) < teamMax ){
			CSBaseParam.mUserConfigInfo[ UserConfigType.USR_TEAM2 ] = ( mShopItemBaseInfo.mPossessions + int.Parse( CSBaseParam.mUserConfigInfo[ UserConfigType.USR_TEAM2 ] ) ).ToString();
			new UserConfigInfo().SaveUserConfigInfo( CSBaseParam.mUserConfigInfo, "DataFile/User/UserConfigInfo_txt.bytes" );
			
			for ( int i = int.Parse(  CSBaseParam.mUserConfigInfo[ UserConfigType.USR_TEAM2 ] ), j = CSBaseParam.mExpeditionTeamInfo.Count - 1  ;j < i ; j++ )
			{
				CSBaseParam.mExpeditionTeamInfo.Add( new TeamInfo() );
				TeamInfo teamInfo = CSBaseParam.mExpeditionTeamInfo[ CSBaseParam.mExpeditionTeamInfo.Count - 1 ];
				teamInfo.mListID = j + 1;
				teamInfo.mSelectedFlag = false; //この値は適当
				teamInfo.mUUIDList = new List<int>();
				for( int k = 0 ; k < 4 ; k ++ ){
					teamInfo.mUUIDList.Add( 0 );
				}
			}
			if ( CSShopScreen.mTransitionShopFlag ){
				CSTransit.Transition( TransitionID.teamBuild );
			}
	
		}
	}
	
	void AddEquipment( GameObject gameObject )
	{
		int equipMax = 100 ;
		// Same check-then-add pattern, with a limit of 100 on USR_EQUIP_MAX.
		if( int.Parse( CSBaseParam.mUserConfigInfo[ UserConfigType.USR_EQUIP_MAX ] ) < equipMax ){
			CSBaseParam.mUserConfigInfo[ UserConfigType.USR_EQUIP_MAX ] = ( mShopItemBaseInfo.mPossessions + int.Parse( CSBaseParam.mUserConfigInfo[ UserConfigType.USR_EQUIP_MAX ] ) ).ToString();
			new UserConfigInfo().SaveUserConfigInfo( CSBaseParam.mUserConfigInfo, "DataFile/User/UserConfigInfo_txt.bytes" );
		}
	}
	
	void AddItem( GameObject gameObject )
	{
		ItemUserInfo itemUserInfo = new ItemUserInfo();
		// Adds the purchased quantity of this item ID to the player's item records, which
		// CallbackStore saves afterward.
		itemUserInfo.GetNewItem( CSBaseParam.mItemUserInfo, mShopItemBaseInfo.mItemID, mShopItemBaseInfo.mPossessions );
	}
	
	
	// 確認ボックスのキャンセル時の動き
	void CallbackMessageBoxCancel( GameObject gameObject )
	{
		// Only closes the box; mMessageBoxOKButtonTapFlag keeps the value TapAction gave it.
		CSMessageBox.mMessageBoxDic[ TransitionID.messageBox ].View( false );
	}
}
