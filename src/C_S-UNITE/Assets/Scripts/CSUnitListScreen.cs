/// <summary>
/// jbgXg
/// </summary>
public class CSUnitListScreen : CSCommonScreen
{
	/// <summary>
	/// RXgN^
	/// </summary>
	public CSUnitListScreen() : base( CSBaseParam.mGameObjectIDDic[TransitionID.unitList], "UnitListScreen" )
	{
		// The screen is built fully enabled and then switched off until View(true).
		this.CreateParentChildRelationship( this.mGameObjectInfo );
		this.SetActiveAll( true );
		this.SetActive( false );
	}
	
	/// <summary>
	/// `æ
	/// </summary>
	public override void View( bool viewFlag )
	{
		this.SetActive( viewFlag );
		// Hiding returns early and leaves the system menus untouched.
		if( viewFlag == false ){ return; }
		
		// The vertical unit list is drawn before the menus. The sort bar is shown and the coins
		// header hidden, unlike the shop and treatment screens.
		CSListView.mScrollListDic[ListViewID.verticalUnitListScreen].View( viewFlag );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.mainHeader].View( true );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.userHeader].View( viewFlag );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.coinsHeader].View( false );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.leftMenu].View( viewFlag );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.subMenu].View( false );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.sort].View( viewFlag );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.areaTitle].View( false );
		this.UpdateParameter();
	}
	
	/// <summary>
	/// pX^[^X
	/// </summary>
	public void UpdateParameter()
	{
		// Shows units owned against the USR_UNIT_MAX setting. With 12 units and a limit of "50",
		// object 101014 reads "12/50".
		CSTextGameObject.UpdateText( this.mGameObjectInfoDic[101014], CSBaseParam.mUnitUserInfo.Count + "/" + CSBaseParam.mUserConfigInfo[UserConfigType.USR_UNIT_MAX] );
	}
}
