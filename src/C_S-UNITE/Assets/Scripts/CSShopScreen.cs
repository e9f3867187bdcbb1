/// <summary>
/// ViTCƁASWFNgǏ
/// </summary>
public class CSShopScreen : CSCommonScreen
{
	/// <summary>
	/// ViʑJXCb`
	/// </summary>
	public static bool mTransitionShopFlag;
	
	/// <summary>
	/// RXgN^
	/// </summary>
	public CSShopScreen() : base( CSBaseParam.mGameObjectIDDic[TransitionID.shop], "ShopScreen" )
	{
		// Object 110003 selects list page 0 and object 110005 selects page 1.
		this.mGameObjectInfoDic[110003].mTapAction = this.ShopItemCoinTapAction;
		this.mGameObjectInfoDic[110005].mTapAction = this.ShopItemTapAction;
		
		// The screen is built fully enabled and then switched off until View(true).
		this.CreateParentChildRelationship( this.mGameObjectInfo );
		this.SetActiveAll( true );
		this.SetActive( false );
	}
	
	/// <summary>
	/// ViʂW
	/// </summary>
	public static void TransitionShop( UnityEngine.GameObject gameObject )
	{
		// The flag is set only after Transition returns. View clears it, so it stays true until
		// the next View(true) on this screen. CSTreatmentScreen.CallbackMessageBox reads it.
		CSTransit.Transition( TransitionID.shop );
		mTransitionShopFlag = true;
		// Coming from the treatment or team-build screen, the shop opens on page 1 instead of the
		// remembered page.
		if( CSTransit.mLastTransitionID == TransitionID.treatment || CSTransit.mLastTransitionID == TransitionID.teamBuild )
		{
			( (CSShopScreen)CSCommonScreen.mCommonScreenDic[TransitionID.shop] ).ShopItemTapAction( gameObject );
		}
	}

	
	/// <summary>
	/// `æ
	/// </summary>
	public override void View( bool viewFlag )
	{
		this.SetActive( viewFlag );
		if( viewFlag == false ){ return; }
		
		CSSystemMenu.mSystemMenuDic[SystemMenuID.mainHeader].View( true );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.userHeader].View( viewFlag );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.coinsHeader].View( viewFlag );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.leftMenu].View( viewFlag );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.subMenu].View( false );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.sort].View( false );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.areaTitle].View( false );
		// Clears the flag that TransitionShop sets.
		mTransitionShopFlag = false;
		CSVerticalShopListScreen scrollList = (CSVerticalShopListScreen)CSListView.mScrollListDic[ListViewID.verticalShopListScreen];
		// Redrawing reuses the list's current page, so the selected tab survives returning to the
		// shop. This call also copies that page into mLastPageIndex.
		this.UpdateParameter( scrollList.mPageIndex );
		CSListView.mScrollListDic[ListViewID.verticalShopListScreen].View(true);
	}
	
	/// <summary>
	/// pX^[^X
	/// </summary>
	public void UpdateParameter( int pageIndex )
	{
		// Button i stands for page i, so this list's order must match the page numbers used by the
		// two tap actions.
		System.Collections.Generic.List<int> buttonGameObjectID = new System.Collections.Generic.List<int>{110003,110005};
		
		CSVerticalShopListScreen scrollList = (CSVerticalShopListScreen)CSListView.mScrollListDic[ListViewID.verticalShopListScreen];
		// The previous page is kept in mLastPageIndex before the new one is stored.
		scrollList.mLastPageIndex = scrollList.mPageIndex;
		scrollList.mPageIndex = pageIndex;
		
		int bottonCount = buttonGameObjectID.Count;
		for( int i=0; i<bottonCount; i++ )
		{
			// The selected button gets its texture name with "_b" turned into "_a", and the other
			// button gets "_a" turned into "_b". For pageIndex 1, 110005 shows its "_a" image and
			// 110003 shows its "_b" image. A pageIndex outside 0–1 leaves both buttons on "_b".
			if( i == pageIndex )
			{
				CSAtlas.UpdateTexture( this.mGameObjectInfoDic[buttonGameObjectID[i]], this.mGameObjectInfoDic[buttonGameObjectID[i]].mFileName.Replace( "_b" , "_a" ) );
			}else
			{
				CSAtlas.UpdateTexture( this.mGameObjectInfoDic[buttonGameObjectID[i]], this.mGameObjectInfoDic[buttonGameObjectID[i]].mFileName.Replace( "_a" , "_b" ) );
			}
		}
	}
	
	/// <summary>
	/// VbvAR{^^bvA NVbN
	/// </summary>
	/// <param name="gameObject">^bvGameObject</param>
	public void ShopItemCoinTapAction( UnityEngine.GameObject gameObject )
	{
		// Selects page 0 and redraws the list for it.
		this.UpdateParameter( 0 );
		CSListView.mScrollListDic[ListViewID.verticalShopListScreen].View(true);
	}
	
	/// <summary>
	/// VbvA{^^bvA NVbN
	/// </summary>
	/// <param name="gameObject">^bvGameObject</param>
	public void ShopItemTapAction( UnityEngine.GameObject gameObject )
	{
		// Selects page 1 and redraws the list for it.
		this.UpdateParameter( 1 );
		CSListView.mScrollListDic[ListViewID.verticalShopListScreen].View(true);
	}
}
