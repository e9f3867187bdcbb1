/// <summary>
/// ^Cg
/// </summary>
public class CSTitleScreen : CSCommonScreen
{
	/// <summary>
	/// RXgN^
	/// </summary>
	public CSTitleScreen() : base( CSBaseParam.mGameObjectIDDic[TransitionID.title], "TitleScreen" )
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
		
		// Unlike most screens, the main header stays hidden here while the user and coins headers
		// and the left menu are shown.
		CSSystemMenu.mSystemMenuDic[SystemMenuID.mainHeader].View( false );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.userHeader].View( viewFlag );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.coinsHeader].View( viewFlag );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.leftMenu].View( viewFlag );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.subMenu].View( false );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.sort].View( false );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.areaTitle].View( false );
		// UpdateParameter currently does nothing here.
		this.UpdateParameter();
	}
	
	/// <summary>
	/// pX^[^X
	/// </summary>
	public void UpdateParameter()
	{
	}
}
