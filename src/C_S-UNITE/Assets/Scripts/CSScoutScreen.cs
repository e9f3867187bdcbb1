/// <summary>
/// XJEgVN
/// </summary>
public class CSScoutScreen : CSCommonScreen
{
	/// <summary>
	/// RXgN^
	/// </summary>
	public CSScoutScreen() : base( CSBaseParam.mGameObjectIDDic[TransitionID.scout], "ScoutScreen" )
	{
		// The hierarchy is built and every object enabled, then the screen itself is switched off
		// until View(true).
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
		// Hiding returns early and leaves the system menus as they are.
		if( viewFlag == false ){ return; }
		
		// The main, user and coins headers and the left menu are shown. The sub menu, sort bar and
		// area title are hidden.
		CSSystemMenu.mSystemMenuDic[SystemMenuID.mainHeader].View( true );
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
