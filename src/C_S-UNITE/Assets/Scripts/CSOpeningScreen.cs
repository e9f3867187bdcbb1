/*
 * Builds the opening screen and starts play from its button, choosing among three paths based on
 * saved progress. A saved map position resumes the scenario part-way through. With no saved
 * position, a scenario flag of at least 1 sends the player to home. Otherwise a new game begins at
 * area 1011. The constructor binds the button and leaves the screen hidden, and View hides every
 * shared system menu. StartButtonTapAction writes the chosen area, chapter and spot into shared
 * static fields, loads that chapter's scenario and ADV atlas, switches to the ADV screen and then
 * fires its tap handler once.
 */
using UnityEngine;

/// <summary>
/// 夕阻hC[XNVCN
/// </summary>
public class CSOpeningScreen : CSCommonScreen
{
	/// <summary>
	/// RXgN^
	/// </summary>
	public CSOpeningScreen() : base( CSBaseParam.mGameObjectIDDic[TransitionID.opening], "OpeningScreen" )
	{
		// Binds StartButtonTapAction as the tap handler of object 800002.
		this.mGameObjectInfoDic[800002].mTapAction = this.StartButtonTapAction;
		
		// The hierarchy is built and every object is enabled first, then the screen itself is
		// switched off, so it stays hidden until View(true).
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
		// Hiding stops here, so the system menus are only changed when the screen is shown.
		if( viewFlag == false ){ return; }
		
		// No shared system menu appears over this screen.
		CSSystemMenu.mSystemMenuDic[SystemMenuID.mainHeader].View( false );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.userHeader].View( false );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.coinsHeader].View( false );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.leftMenu].View( false );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.subMenu].View( false );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.sort].View( false );
		CSSystemMenu.mSystemMenuDic[SystemMenuID.areaTitle].View( false );
		this.UpdateParameter();
	}
	
	/// <summary>
	/// pX^[^X
	/// </summary>
	public void UpdateParameter()
	{
		CSGameObject.SetActive( this.mGameObjectInfoDic[800003].mGameObject, false );
	}
	
	/// <summary>
	/// Jn{^^bvA NVbN((VXeǗpEXgpÉIuWFNgXgpꍇ͕KvȂ))
	/// </summary>
	/// <param name="gameObject">^bvGameObject</param>
	public void StartButtonTapAction( GameObject gameObject )
	{
		ScenarioFlagInfo scenarioFlagInfo = new ScenarioFlagInfo();
		// Reads the scenario flag stored under key "101:0". It only decides the path when no saved
		// position exists.
		int scenarioFlag =  scenarioFlagInfo.GetScenarioFlag( CSBaseParam.mScenarioFlagInfo, 101+":"+0 );
		
		// A CHAPTER_AREA_SPOT value of "0" means there is no saved position. Any other value is
		// read by fixed character positions.
		if( CSBaseParam.mUserConfigInfo[UserConfigType.CHAPTER_AREA_SPOT] != "0" )
		{
			// For "101100205forest", characters 0–3 give area 1011, characters 0–2 give chapter
			// 101, characters 4–6 give spot 2, characters 7–8 (read later) give break point 5, and
			// the rest from index 9, "forest", becomes the ADV background name. A value shorter
			// than nine characters makes Substring throw.
			CSBaseParam.mMapAreaID = int.Parse( CSBaseParam.mUserConfigInfo[UserConfigType.CHAPTER_AREA_SPOT].Substring(0,4) );
			CSMapChapter.mLastSelectedMapChapterID = int.Parse( CSBaseParam.mUserConfigInfo[UserConfigType.CHAPTER_AREA_SPOT].Substring(0,3) );
			CSBaseParam.mMapSpotID = int.Parse( CSBaseParam.mUserConfigInfo[UserConfigType.CHAPTER_AREA_SPOT].Substring(4,3) );
			( (CSADVScreen)CSCommonScreen.mCommonScreenDic[TransitionID.adv] ).mBackgroundImageName = CSBaseParam.mUserConfigInfo[UserConfigType.CHAPTER_AREA_SPOT].Substring(9, CSBaseParam.mUserConfigInfo[UserConfigType.CHAPTER_AREA_SPOT].Length-9 );
			CSInvestigateMapScreen.mEventCompleteFlag = true;
		}else if( scenarioFlag >= 1 )
		{
			// The flag is set but no position is saved, so the scenario is skipped, home is shown,
			// and nothing below runs.
			CSTransit.Transition( TransitionID.home );
			return;
		}else
		{
			// A new game starts in area 1011 of chapter 101, at the start spot that MapSpotInfo
			// gives for that area.
			CSBaseParam.mMapAreaID = 1011;
			CSMapChapter.mLastSelectedMapChapterID = 101;
			MapSpotInfo mapSpotInfo = new MapSpotInfo();
			CSBaseParam.mMapSpotID = mapSpotInfo.GetMapSpotStartPos( CSBaseParam.mMapSpotInfo, CSBaseParam.mMapAreaID );
			CSInvestigateMapScreen.mEventCompleteFlag = false;
		}

		ScenarioInfo scenarioInfo = new ScenarioInfo();
		// The scenario is looked up by area ID divided by 10, so area 1011 uses scenario 101.
		string scenario = scenarioInfo.GetScenarioInfo( CSBaseParam.mScenarioInfo, CSBaseParam.mMapAreaID/10 ).mScenario;
		CSBaseParam.mScenarioMessage = new CSMessage( scenario );

		// The chapter is padded to three digits, giving keys such as "adv101". A fresh texture
		// dictionary and atlas replace any earlier ones under that key before the atlas is built.
		string textureKey = "adv" + CSMapChapter.mLastSelectedMapChapterID.ToString( "d3" );
		CSBaseParam.mAdvTextureInfo[textureKey] = new System.Collections.Generic.Dictionary<string, TextureInfo>();
		CSBaseParam.mADVAtlasList[textureKey] = new CSAtlas();
		CSBaseParam.mADVAtlasList[textureKey].CreateAtlas( CSBaseParam.mAdvTextureInfo[textureKey], AtlasType.adv, CSMapChapter.mLastSelectedMapChapterID.ToString(), false );
		// The message index below is set after this transition and before ADVTapAction runs, so
		// that call sees the chosen index.
		CSTransit.Transition( TransitionID.adv );
		if( CSBaseParam.mUserConfigInfo[UserConfigType.CHAPTER_AREA_SPOT] != "0" )
		{
			// Characters 7–8 name a break point. If CSMessage.mBreakPointDic has no entry for it,
			// the message index keeps whatever value it already had.
			int breakPoint = int.Parse( CSBaseParam.mUserConfigInfo[UserConfigType.CHAPTER_AREA_SPOT].Substring(7,2) );
			if( CSMessage.mBreakPointDic.ContainsKey( breakPoint ) )
			{
				CSBaseParam.mScenarioMessage.mMessageIndex = CSMessage.mBreakPointDic[breakPoint];
			}
		}else
		{
			// A new game starts from the first message.
			CSBaseParam.mScenarioMessage.mMessageIndex = 0;
		}
		( (CSADVScreen)CSCommonScreen.mCommonScreenDic[TransitionID.adv] ).ADVTapAction( null );
		// After that tap, a resumed game whose break point is known also turns on six ADV objects
		// and sets balloon position 3.
		if( CSBaseParam.mUserConfigInfo[UserConfigType.CHAPTER_AREA_SPOT] != "0" )
		{
			int breakPoint = int.Parse( CSBaseParam.mUserConfigInfo[UserConfigType.CHAPTER_AREA_SPOT].Substring(7,2) );
			if( CSMessage.mBreakPointDic.ContainsKey( breakPoint ) )
			{
				CSADVScreen adv = ( (CSADVScreen)CSCommonScreen.mCommonScreenDic[TransitionID.adv] );
				CSGameObject.SetActive( adv.mGameObjectInfoDic[300003].mGameObject, true );
				CSGameObject.SetActive( adv.mGameObjectInfoDic[300011].mGameObject, true );
				CSGameObject.SetActive( adv.mGameObjectInfoDic[300012].mGameObject, true );
				CSGameObject.SetActive( adv.mGameObjectInfoDic[300013].mGameObject, true );
				CSGameObject.SetActive( adv.mGameObjectInfoDic[300014].mGameObject, true );
				CSGameObject.SetActive( adv.mGameObjectInfoDic[300015].mGameObject, true );
				adv.mBaloonPosition = 3;
			}
		}
	}
}
