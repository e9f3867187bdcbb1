/*
 * Builds scrollable list screens for a Unity scene, plus the scroll bar that can drive them. Each
 * list view creates a root object, an orthographic scroll camera and, for vertical lists, a second
 * fixed camera. Vertical lists move their fixed objects 100 units to the side, so one camera
 * scrolls the content while the other keeps the rest still. A flick on the list or on the bar
 * moves the scroll camera within clamped bounds, and the bar then resizes and moves its thumb to
 * match. A static dictionary holds the live lists; CreateScrollListDic rebuilds it on each
 * transition, keeping only the unit list screen and adding the lists that transition needs. The
 * bar is nested set, then container, then bar object, and flicks on it pass through BarFlickAction
 * to the list's VerticalScroll.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// リストビュークラス。
/// </summary>
public abstract class CSListView :  CSObject
{
	/// <summary>
	/// The constructor compares only the first element, so any ID list starting with 508001 gets
	/// the vertical setup; VerticalScrollInit also treats 508001 objects as the scrolling content.
	/// </summary>
	public static List< int > mVerticalScrollGameObjectIDList = new List<int> { 508001, 508002, 508003 };
	/// <summary>
	/// Its first element, 10402013, is the second value the constructor accepts for the vertical
	/// setup.
	/// </summary>
	public static List< int > mVerticalMapSpotListScrollGameObjectIDList = new List<int> { 10402013, 508001, 508002, 508003, 10013 };
    public static List< int > mNonScrollGameObjectIDList = new List<int> { -1 };

    /// <summary>
    /// Has no initializer, so it is null until assigned elsewhere; AllUnViewScrollList checks for
    /// that, but CreateScrollListDic indexes it directly and needs it assigned first.
    /// </summary>
    public static Dictionary<ListViewID, CSListView> mScrollListDic{get;set;}
    public static Dictionary<ListViewID, CSScrollBar> mScrollBarListDic { get; set; }





    /// <summary>
    /// Root of the whole list: cameras, content, fixed objects and the scroll bar are all parented
    /// under it, so destroying or deactivating it covers everything.
    /// </summary>
    public GameObjectInfo	mGameObjectInfo{get;set;}
    /// <summary>
    /// Stays null unless VerticalScrollInit or HorizontalScrollInit runs; the constructor only
    /// calls the vertical one, and only for the two accepted first IDs.
    /// </summary>
    public Camera		mFixingSubCamera{get;set;}
    /// <summary>
    /// The camera that actually moves; both scroll methods return at once while it is null.
    /// </summary>
    public Camera		mScrollCamera{get;set;}
    /// <summary>
    /// Multiplies the main camera's orthographic size for both sub cameras; set to 1, so they start
    /// at the same zoom as the main camera.
    /// </summary>
    public float		mSubCameraOrthographicRatio{get;set;}
    public float		mSubCameraDepth{get;set;}
    /// <summary>
    /// VerticalScroll clamps y to the range End.y to Start.y, so Start.y is the top and End.y must
    /// not exceed it.
    /// </summary>
    public Vector3		mSubCameraStartPosition{get;set;}
    /// <summary>
    /// HorizontalScroll clamps x from Start.x up to End.x, the reverse of the vertical order, so
    /// here End.x is the larger value.
    /// </summary>
    public Vector3		mSubCameraEndPosition{get;set;}
    /// <summary>
    /// Viewport rect shared by both sub cameras; (0, 0, 1, 1) covers the full screen.
    /// </summary>
    public Rect			mSubCameraRect{get;set;}
    /// <summary>
    /// May be null; every use in this class checks for that first.
    /// </summary>
    public CSScrollBar	mScrollBarObject { get; set; }





    /// <summary>
    /// コンストラクタ。
    /// </summary>
    /// <param name="position">Position.</param>
    /// <param name="scrollGameObjectIDList">Scroll game object identifiers.</param>
    /// <param name="subCameraDepth">Sub camera depth.</param>
    /// <param name="scrollBar">Scroll bar.</param>
    public CSListView( Vector3 position, List< int > scrollGameObjectIDList, string objectName, float subCameraDepth, CSScrollBar scrollBar ) : base( scrollGameObjectIDList )
    {
        // All setup happens here, after the base constructor has run with the same ID list, which
        // is why the objects in mGameObjectInfoList can be reparented.
        CSListViewTemp( position, scrollGameObjectIDList, objectName ,subCameraDepth, scrollBar );
    }





	/// <summary>
	/// AllUnViewScrollList calls this with false on each list whose root is active.
	/// </summary>
	public abstract void View( bool viewFlag );

	/// <summary>
	/// CSListView メソッド。
	/// </summary>
	/// <param name="position">Position.</param>
	/// <param name="scrollGameObjectIDList">Scroll game object identifiers.</param>
	/// <param name="subCameraDepth">Sub camera depth.</param>
	/// <param name="scrollBar">Scroll bar.</param>
	public void CSListViewTemp( Vector3 position, List< int > scrollGameObjectIDList, string objectName, float subCameraDepth, CSScrollBar scrollBar )
	{
        // The root has null actions, the "nullTexture" texture and the default parent size, and no
        // position offsets.
        mGameObjectInfo = new GameObjectInfo(
            GameObjectInfo.NullAction,
            GameObjectInfo.NullAction,
            GameObjectInfo.NullAction,
            GameObjectInfo.NullAction,
            "nullTexture", GT.general,
            0.0f, 0.0f, 0.0f,
           mDefaultParentSize.x,mDefaultParentSize.y,
            0.0f, 0.0f, 0.0f, 0.0f,
            0, 0, 0, 0, 0, string.Empty, string.Empty, string.Empty, string.Empty, null, TextAnchor.UpperLeft );
        // Forced to 0 so the root never matches a real ID such as 508001 in the ID checks.
        mGameObjectInfo.mGameObjectID = 0;
        List< GameObjectInfo > createInfoList = new List< GameObjectInfo >();
        createInfoList.Add( mGameObjectInfo );
        // The root only needs its visual object, so once it is created the response object is
        // destroyed and the reference cleared; later null checks then skip it.
        CSGameObject.InstantGameObjects( createInfoList );
        UnityEngine.Object.Destroy( mGameObjectInfo.mResponseGameObject );
        mGameObjectInfo.mResponseGameObject = null;

        UnityEngine.GameObject gameObject;
        mGameObjectInfo.mGameObject.name = objectName;
        // Assumes the base built at least one entry and that its response object exists, or these
        // assignments throw.
        mGameObjectInfoList[ 0 ].mGameObject.transform.parent = mGameObjectInfo.mGameObject.transform;
        mGameObjectInfoList[ 0 ].mResponseGameObject.transform.parent = mGameObjectInfo.mGameObject.transform;

		// Start and end are equal here, so the clamp pins the scroll camera at 0 on both axes
		// until a subclass widens the range.
		mSubCameraOrthographicRatio	= 1.0f;
		mSubCameraDepth		= subCameraDepth;
		mSubCameraStartPosition	= new Vector3( 0.0f, 0.0f, -10.0f );
		mSubCameraEndPosition	= new Vector3( 0.0f, 0.0f, -10.0f );
		mSubCameraRect		= new Rect( 0.0f, 0.0f, 1.0f, 1.0f );

        // Clearing depth only lets this camera draw over lower-depth cameras without wiping what
        // they drew.
        gameObject = new UnityEngine.GameObject();
        mScrollCamera = gameObject.AddComponent<Camera>();
        mScrollCamera.name = "mScrollCamera";
        mScrollCamera.GetComponent<Camera>().orthographic = true;
        mScrollCamera.GetComponent<Camera>().orthographicSize = Camera.main.orthographicSize * mSubCameraOrthographicRatio;
        mScrollCamera.depth = mSubCameraDepth;
        mScrollCamera.rect = mSubCameraRect;
        // Placed at z = -10, in front of content at z = 0; assigning the parent later keeps this
        // world position.
        mScrollCamera.transform.position = new Vector3( 0.0f, 0.0f, -10.0f );
        mScrollCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;


		mScrollBarObject = scrollBar;

        // Lists with any other first ID get no fixing camera, and their scroll bar is never wired
        // or moved.
        if ( scrollGameObjectIDList[ 0 ] == mVerticalScrollGameObjectIDList[ 0 ] || scrollGameObjectIDList[ 0 ] == mVerticalMapSpotListScrollGameObjectIDList[ 0 ] )
		{
			// Runs before the bar is attached, so the bar is not among the objects
			// VerticalScrollInit shifts by 100.
			VerticalScrollInit( position );

			if ( mScrollBarObject != null )
            {
                // The CSScrollBar's own top-level response object is dropped; flicks on the bar
                // arrive through the bar object's response object instead.
                UnityEngine.Object.Destroy( mScrollBarObject.mGameObjectInfoList[ 0 ].mResponseGameObject );
                mScrollBarObject.mGameObjectInfoList[ 0 ].mResponseGameObject = null;
                mScrollBarObject.mGameObjectInfoList[ 0 ].mGameObject.name = "ScrollBar";
                // BarFlickAction forwards to this delegate, so bar flicks scroll this list;
                // without it a flick on the bar would call a null delegate.
                mScrollBarObject.FlickAction = VerticalScroll;
                mScrollBarObject.mGameObjectInfoList[ 0 ].mGameObject.transform.parent = mGameObjectInfo.mGameObject.transform;
				// Shifted by -position like the 508001 content, so the bar lines up with the
				// content the scroll camera shows.
				mScrollBarObject.mGameObjectInfoList[ 0 ].mGameObject.transform.position -= position;
			}
		}

        // Parented last, once its position is set; Unity keeps the world position when the parent
        // changes.
        mScrollCamera.transform.parent = mGameObjectInfo.mGameObject.transform;
	}



	/// <summary>
	/// Changes only the root's own flag; children hide with it but keep their own flags.
	/// </summary>
	public void SetActive( bool viewFlag )
	{
        mGameObjectInfo.mGameObject.SetActive( viewFlag );
	}

	/// <summary>
	/// Also passes the root and flag to CSGameObject.SetActiveAll, so descendants are handled too,
	/// not just the root.
	/// </summary>
	public void SetActiveAll( bool viewFlag )
	{
        mGameObjectInfo.mGameObject.SetActive( viewFlag );
        CSGameObject.SetActiveAll( mGameObjectInfo.mGameObject, viewFlag );
	}

	/// <summary>
	/// The flicked object must carry a CSAbstractInterface; its mFlickDistance is read as a
	/// screen-space vector in pixels.
	/// </summary>
	public void VerticalScroll( GameObject gameObject )
	{
		if ( mScrollCamera == null )
		{
			return;
		}

		float adjustSign = 1.0f;

        // A flick on the bar's response object, the same object BarFlickAction is wired to, moves
        // the camera the opposite way from the same flick on the list.
        if ( mScrollBarObject != null && mScrollBarObject.mScrollBarSet.mScrollBarContainer[ 0 ].mScrollBarObject.mGameObjectInfoList[ 0 ].mResponseGameObject == gameObject )
        {
            adjustSign *= -1.0f;
        }

        Vector3 translatedVector = new Vector3( gameObject.GetComponent<CSAbstractInterface>().mFlickDistance.x, gameObject.GetComponent<CSAbstractInterface>().mFlickDistance.y * adjustSign, gameObject.GetComponent<CSAbstractInterface>().mFlickDistance.z );
		// Screen y 0 maps to world -orthographicSize when the main camera sits at y 0, so adding
		// the size turns pixels into a world distance. Example: size 5.4, 1080 px screen, 108 px
		// flick: -5.4 + 1.08 + 5.4 = 1.08.
		float moveDistance = ( Camera.main.ScreenToWorldPoint( translatedVector ).y + Camera.main.orthographicSize );
		// Only y changes. Continuing the example, from y 0 with Start.y 0 and End.y -21.6, a +1.08
		// move clamps back to 0, and a -1.08 move gives -1.08.
		mScrollCamera.transform.position = new Vector3( mScrollCamera.transform.position.x, Mathf.Clamp( mScrollCamera.transform.position.y + moveDistance, mSubCameraEndPosition.y, mSubCameraStartPosition.y ), mScrollCamera.transform.position.z );

		// Refreshed after every move so the thumb follows the camera.
		if ( mScrollBarObject != null )
		{
			mScrollBarObject.UpdateBar( this );
		}
	}

	/// <summary>
	/// Horizontal counterpart of VerticalScroll; the sign flip for the bar is applied to x.
	/// </summary>
	public void HorizontalScroll( GameObject gameObject )
	{
		if ( mScrollCamera == null )
		{
			return;
		}

		float adjustSign = 1.0f;

        if ( mScrollBarObject != null && mScrollBarObject.mScrollBarSet.mScrollBarContainer[ 0 ].mScrollBarObject.mGameObjectInfoList[ 0 ].mResponseGameObject == gameObject )
		{
			adjustSign *= -1.0f;
		}

		Vector3 translatedVector = new Vector3( gameObject.GetComponent<CSAbstractInterface>().mFlickDistance.x * adjustSign, gameObject.GetComponent<CSAbstractInterface>().mFlickDistance.y, gameObject.GetComponent<CSAbstractInterface>().mFlickDistance.z );
		// orthographicSize * Screen.width is a float before the division, so there is no integer
		// truncation. The sum is the half-width in world units. Example: size 5.4, 1920x1080, 192
		// px flick: -9.6 + 1.92 + 9.6 = 1.92.
		float moveDistance = ( Camera.main.ScreenToWorldPoint( translatedVector ).x + Camera.main.orthographicSize * Screen.width / Screen.height );
		// Only x changes, clamped from Start.x up to End.x.
		mScrollCamera.transform.position = new Vector3( Mathf.Clamp( mScrollCamera.transform.position.x + moveDistance, mSubCameraStartPosition.x, mSubCameraEndPosition.x ), mScrollCamera.transform.position.y, mScrollCamera.transform.position.z );

		if ( mScrollBarObject != null )
		{
			// UpdateScrollBarObject reads only y values, so a horizontal move changes the bar only
			// through the camera's current y.
			mScrollBarObject.UpdateBar( this );
		}
	}

	/// <summary>
	/// The fixing camera has depth +0.1, so it draws after and on top of the scroll camera. Neither
	/// camera sets a culling mask, so only the 100-unit offset keeps each camera's objects out of
	/// the other's view.
	/// </summary>
	private void VerticalScrollInit( Vector3 position )
	{
		Vector3 fixingObjectSpotTranslatedVector = new Vector3( 100.0f, 0.0f, 0.0f );
        UnityEngine.GameObject gameObject;

        gameObject = new UnityEngine.GameObject();
        mFixingSubCamera = gameObject.AddComponent<Camera>();
        mFixingSubCamera.name = "mFixingSubCameraObject";
        mFixingSubCamera.GetComponent<Camera>().orthographic = true;
        mFixingSubCamera.GetComponent<Camera>().orthographicSize = Camera.main.orthographicSize * mSubCameraOrthographicRatio;
        mFixingSubCamera.depth = mSubCameraDepth + 0.1f;
       mFixingSubCamera.rect = mSubCameraRect;
        mFixingSubCamera.transform.position = new Vector3( fixingObjectSpotTranslatedVector.x, fixingObjectSpotTranslatedVector.y, -10.0f );
        mFixingSubCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;

        foreach ( GameObjectInfo info in mGameObjectInfoList )
        {
            // 508001 objects are the scrolling content and shift by -position into the scroll
            // camera's area. All other objects shift +100 in x under the fixing camera, which
            // never moves, so they stay still.
            if ( info.mGameObjectID == 508001 )
			{
				info.mGameObject.transform.position -= position;

                if ( info.mResponseGameObject != null )
				{
					info.mResponseGameObject.transform.position -= position;
				}
            }
            else
			{
				info.mGameObject.transform.position = info.mGameObject.transform.position + fixingObjectSpotTranslatedVector;

                if ( info.mResponseGameObject != null )
				{
					info.mResponseGameObject.transform.position = info.mResponseGameObject.transform.position + fixingObjectSpotTranslatedVector;
				}
			}

            // Reparenting after the shifts keeps the new world positions and ties every object to
            // the root's lifetime and active state.
            info.mGameObject.transform.parent = mGameObjectInfo.mGameObject.transform;

            if( info.mResponseGameObject != null )
			{
				info.mResponseGameObject.transform.parent = mGameObjectInfo.mGameObject.transform;
			}
		}

        mFixingSubCamera.transform.parent = mGameObjectInfo.mGameObject.transform;
	}

	/// <summary>
	/// Same as VerticalScrollInit, but fixed objects move +100 in y instead of x, so the horizontal
	/// scroll along x keeps clear of them.
	/// </summary>
	private void HorizontalScrollInit( Vector3 position )
	{
        Vector3 fixingObjectSpotTranslatedVector = new Vector3( 0.0f, 100.0f, 0.0f );
        UnityEngine.GameObject gameObject;

        gameObject = new UnityEngine.GameObject();
        mFixingSubCamera = gameObject.AddComponent<Camera>();
        mFixingSubCamera.name = "mFixingSubCameraObject";
        mFixingSubCamera.GetComponent<Camera>().orthographic = true;
        mFixingSubCamera.GetComponent<Camera>().orthographicSize = Camera.main.orthographicSize * mSubCameraOrthographicRatio;
        mFixingSubCamera.depth = mSubCameraDepth + 0.1f;
        mFixingSubCamera.rect = mSubCameraRect;
        mFixingSubCamera.transform.position = new Vector3( fixingObjectSpotTranslatedVector.x, fixingObjectSpotTranslatedVector.y, -10.0f );
        mFixingSubCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;

        foreach ( GameObjectInfo info in mGameObjectInfoList )
        {
            if ( info.mGameObjectID == 508001 )
			{
				info.mGameObject.transform.position -= position;

                if ( info.mResponseGameObject != null )
				{
					info.mResponseGameObject.transform.position -= position;
				}
            }
            else
			{
				info.mGameObject.transform.position = info.mGameObject.transform.position + fixingObjectSpotTranslatedVector;

                if ( info.mResponseGameObject != null )
				{
					info.mResponseGameObject.transform.position = info.mResponseGameObject.transform.position + fixingObjectSpotTranslatedVector;
				}
			}

            info.mGameObject.transform.parent = mGameObjectInfo.mGameObject.transform;

            if( info.mResponseGameObject != null )
			{
				info.mResponseGameObject.transform.parent = mGameObjectInfo.mGameObject.transform;
			}
		}

        mFixingSubCamera.transform.parent = mGameObjectInfo.mGameObject.transform;
	}



    /// <summary>
    /// Yields nothing, so the whole body runs on the first MoveNext. The unit list screen is
    /// created first and always kept. Each other list's root is destroyed at once, with its
    /// cameras, content and bar, and its key is removed only after the loop, because removing
    /// during foreach would throw. The switch then adds the lists the current transition needs, and
    /// the ContainsKey checks stop an existing list from being built twice.
    /// </summary>
    public static IEnumerator CreateScrollListDic()
    {
        if ( !mScrollListDic.ContainsKey( ListViewID.verticalUnitListScreen ) )
        {
            mScrollListDic[ ListViewID.verticalUnitListScreen ] = new CSVerticalUnitListScreen( new Vector3( 50.0f, 0.0f, 0.0f ) );
        }

        Dictionary< ListViewID, bool > notDeleteList = new Dictionary< ListViewID, bool >()
        {
            { ListViewID.verticalUnitListScreen, true }
        };

        List< ListViewID > removeObjectList = new List< ListViewID >();
        foreach ( KeyValuePair< ListViewID, CSListView > pair in mScrollListDic )
        {
            ListViewID viewID = pair.Key;
            CSListView scrollObject = pair.Value;

            if ( !notDeleteList.ContainsKey( viewID ) )
            {
                removeObjectList.Add( viewID );
                // DestroyImmediate removes the hierarchy now instead of at frame end, so the new
                // lists below are never built next to the old ones.
                UnityEngine.Object.DestroyImmediate( scrollObject.mGameObjectInfo.mGameObject );
            }
        }

        foreach ( ListViewID id in removeObjectList )
        {
            mScrollListDic.Remove( id );
        }

        switch ( CSTransit.mTransitionID )
        {
            case TransitionID.title:
                break;

            case TransitionID.opening:
                break;

            case TransitionID.characterSelect:
                break;

            case TransitionID.home:
                break;

            case TransitionID.unitList:

                // Always present at this point because of the first block, so this check never
                // creates anything.
                if ( !mScrollListDic.ContainsKey( ListViewID.verticalUnitListScreen ) )
                {
                    mScrollListDic[ ListViewID.verticalUnitListScreen ] = new CSVerticalUnitListScreen( new Vector3( 50.0f, 0.0f, 0.0f ) );
                }


                break;

            case TransitionID.equipmentList:

                if ( !mScrollListDic.ContainsKey( ListViewID.verticalEquipmentListScreen ) )
                {
                    mScrollListDic[ ListViewID.verticalEquipmentListScreen ] = new CSVerticalEquipmentListScreen( new Vector3( 50.0f, 0.0f, 0.0f ) );
                }

                break;

            case TransitionID.chapterList:

                if ( !mScrollListDic.ContainsKey( ListViewID.verticalMapChapterListScreen ) )
                {
                    mScrollListDic[ ListViewID.verticalMapChapterListScreen ] = new CSVerticalMapChapterListScreen( new Vector3( 0.0f, 0.0f, 0.0f ) );
                }

                break;

            case TransitionID.expedition:

                if ( !mScrollListDic.ContainsKey( ListViewID.verticalExpeditionListScreen ) )
                {
                    mScrollListDic[ ListViewID.verticalExpeditionListScreen ] = new CSVerticalExpeditionListScreen( new Vector3( 50.0f, 0.0f, 0.0f ) );
                }

                break;

            case TransitionID.missionList:

                if ( !mScrollListDic.ContainsKey( ListViewID.verticalMissionListScreen ) )
                {
                    mScrollListDic[ ListViewID.verticalMissionListScreen ] = new CSVerticalMissionListScreen( new Vector3( 50.0f, 0.0f, 0.0f ) );
                }

                break;

            case TransitionID.teamBuild:

                if ( !mScrollListDic.ContainsKey( ListViewID.verticalTeamBuildListScreen ) )
                {
                    mScrollListDic[ ListViewID.verticalTeamBuildListScreen ] = new CSVerticalTeamBuildListScreen( new Vector3( 50.0f, 0.0f, 0.0f ) );
                }

                break;

            // Two lists are built here; each constructor creates its own cameras, so both exist at
            // once.
            case TransitionID.treatment:

                if ( !mScrollListDic.ContainsKey( ListViewID.horizontalTreatmentUnitListScreen ) )
                {
                    mScrollListDic[ ListViewID.horizontalTreatmentUnitListScreen ] = new CSHorizontalTreatmentUnitListScreen( new Vector3( 0.0f, 0.0f, 0.0f ) );
                }

                if ( !mScrollListDic.ContainsKey( ListViewID.treatmentListScreen ) )
                {
                    mScrollListDic[ ListViewID.treatmentListScreen ] = new CSTreatmentListScreen( new Vector3( 0.0f, 0.0f, 0.0f ) );
                }

                break;

            case TransitionID.shop:

                if ( !mScrollListDic.ContainsKey( ListViewID.verticalShopListScreen ) )
                {
                    mScrollListDic[ ListViewID.verticalShopListScreen ] = new CSVerticalShopListScreen( new Vector3( 50.0f, 0.0f, 0.0f ) );
                }

                break;

            case TransitionID.scout:
                break;

            case TransitionID.composeEquipment:
                break;

            case TransitionID.setting:
                break;

            case TransitionID.playerStatus:

                if ( !mScrollListDic.ContainsKey( ListViewID.verticalPlayerStatusListScreen ) )
                {
                    mScrollListDic[ ListViewID.verticalPlayerStatusListScreen ] = new CSVerticalPlayerStatusListScreen( new Vector3( 50.0f, 0.0f, 0.0f ) );
                }

                break;

            case TransitionID.customize:

                if ( !mScrollListDic.ContainsKey( ListViewID.verticalCustomizeListScreen ) )
                {
                    mScrollListDic[ ListViewID.verticalCustomizeListScreen ] = new CSVerticalCustomizeListScreen( new Vector3( 50.0f, 0.0f, 0.0f ) );
                }

                break;

            case TransitionID.album:
                break;

            case TransitionID.help:
                break;

            case TransitionID.areaList:

                if ( !mScrollListDic.ContainsKey( ListViewID.verticalMapSpotListScreen ) )
                {
                    mScrollListDic[ ListViewID.verticalMapSpotListScreen ] = new CSVerticalMapSpotListScreen( new Vector3( 50.0f, 0.0f, 0.0f ) );
                }

                if ( !mScrollListDic.ContainsKey( ListViewID.verticalMapAreaListScreen ) )
                {
                    mScrollListDic[ ListViewID.verticalMapAreaListScreen ] = new CSVerticalMapAreaListScreen( new Vector3( 0.0f, 0.0f, 0.0f ) );
                }

                break;

            case TransitionID.investigateMap:

                if ( !mScrollListDic.ContainsKey( ListViewID.rectangleUnitListScreen ) )
                {
                    mScrollListDic[ ListViewID.rectangleUnitListScreen ] = new CSRectangleUnitListScreen( new Vector3( 0.0f, 0.0f, 0.0f ) );
                }

                if ( !mScrollListDic.ContainsKey( ListViewID.verticalMapSpotListScreen ) )
                {
                    mScrollListDic[ ListViewID.verticalMapSpotListScreen ] = new CSVerticalMapSpotListScreen( new Vector3( 50.0f, 0.0f, 0.0f ) );
                }

                break;

            // verticalTeamBuildListScreen is also built for the teamBuild transition and, like all
            // but the unit list, is destroyed and rebuilt on each call.
            case TransitionID.teamUnitBuild:

                if ( !mScrollListDic.ContainsKey( ListViewID.teamUnitBuildListScreen ) )
                {
                    mScrollListDic[ ListViewID.teamUnitBuildListScreen ] = new CSTeamUnitBuildListScreen( new Vector3( 0.0f, 0.0f, 0.0f ) );
                }

                if ( !mScrollListDic.ContainsKey( ListViewID.horizontalTeamUnitBuildListScreen ) )
                {
                    mScrollListDic[ ListViewID.horizontalTeamUnitBuildListScreen ] = new CSHorizontalTeamUnitBuildListScreen( new Vector3( 0.0f, 0.0f, 0.0f ) );
                }

                if ( !mScrollListDic.ContainsKey( ListViewID.verticalTeamBuildListScreen ) )
                {
                    mScrollListDic[ ListViewID.verticalTeamBuildListScreen ] = new CSVerticalTeamBuildListScreen( new Vector3( 50.0f, 0.0f, 0.0f ) );
                }

                break;

            case TransitionID.battle:

                if ( !mScrollListDic.ContainsKey( ListViewID.battleUnitListScreen ) )
                {
                    mScrollListDic[ ListViewID.battleUnitListScreen ] = new CSBattleUnitListScreen( new Vector3( 0.0f, 0.0f, 0.0f ) );
                }

                if ( !mScrollListDic.ContainsKey( ListViewID.battleEnemyListScreen ) )
                {
                    mScrollListDic[ ListViewID.battleEnemyListScreen ] = new CSBattleEnemyListScreen( new Vector3( 0.0f, 0.0f, 0.0f ) );
                }

                break;

            case TransitionID.battleResult:
                break;
            case TransitionID.adv:
                if ( !mScrollListDic.ContainsKey( ListViewID.verticalMapSpotListScreen ) )
                {
                    mScrollListDic[ ListViewID.verticalMapSpotListScreen ] = new CSVerticalMapSpotListScreen( new Vector3( 50.0f, 0.0f, 0.0f ) );
                }

                break;
        }

        // Runs after the destroys, so assets used only by removed lists can be unloaded, and
        // GC.Collect then collects the released managed objects.
        Resources.UnloadUnusedAssets();

        GC.Collect();

        yield break;
    }
	/// <summary>
	/// default for the dictionary type is null, so this returns when the dictionary was never
	/// assigned.
	/// </summary>
	public static void AllUnViewScrollList()
	{
		//未生成
		if ( default( Dictionary< ListViewID, CSListView > ) == mScrollListDic )
		{
			return;
		}

		foreach ( CSListView list in mScrollListDic.Values )
		{
			// Only lists whose root is active are told to hide, so View(false) is not called again
			// on hidden lists.
			if ( CSGameObject.ActiveSelf( list.mGameObjectInfo.mGameObject ) )
			{
				list.View( false );
			}
		}
	}

}

/// <summary>
/// スクロールバー。
/// </summary>
public class CSScrollBar : CSObject
{
	/// <summary>
	/// Only the first container, and its bar object, is used by UpdateBar, by the list's sign check
	/// and by the flick wiring.
	/// </summary>
	public CSScrollBarSet mScrollBarSet;



    /// <summary>
    /// Must be set before a flick on the bar, because BarFlickAction calls it without a null check;
    /// CSListView sets it to VerticalScroll for vertical lists.
    /// </summary>
    public Action< GameObject > FlickAction;



    /// <summary>
    /// CSScrollBar コンストラクタ。
    /// </summary>
    /// <param name="scrollBarSetGameObjectIDList">Scroll bar set game object identifier list.</param>
    /// <param name="scrollBarContainerGameObjectIDList">Scroll bar container game object identifier list.</param>
    /// <param name="scrollBarObjectGameObjectIDList">Scroll bar object game object identifier list.</param>
	public CSScrollBar( List< int > scrollBarSetGameObjectIDList, List< int > scrollBarContainerGameObjectIDList, List< int > scrollBarObjectGameObjectIDList ) : base( null )
	{
		// Builds the nested set, then containers, then bar objects; the ID lists must match those
		// classes' expected first IDs, 108018, 508006 and 508005, or their lookups fail.
		mScrollBarSet = new CSScrollBarSet( scrollBarSetGameObjectIDList, scrollBarContainerGameObjectIDList, scrollBarObjectGameObjectIDList );


		// Wires the method rather than the delegate's current value, so FlickAction can still be
		// assigned or replaced after this constructor.
		mScrollBarSet.mScrollBarContainer[ 0 ].mScrollBarObject.mGameObjectInfoList[ 0 ].mFlickAction = BarFlickAction;

        // Parents the set under this object's first object, so moving or destroying it carries the
        // whole bar.
        mScrollBarSet.mGameObjectInfoList[ 0 ].mGameObject.transform.parent = mGameObjectInfoList[ 0 ].mGameObject.transform;
        if( mScrollBarSet.mGameObjectInfoList[ 0 ].mResponseGameObject != null )
        {
            mScrollBarSet.mGameObjectInfoList[ 0 ].mResponseGameObject.transform.parent = mGameObjectInfoList[ 0 ].mGameObject.transform;
        }
	}

	/// <summary>
	/// Updates the parameter.
	/// </summary>
	public void UpdateParameter(){}



	/// <summary>
	/// Updates the bar.
	/// </summary>
	/// <param name="listView">List view.</param>
	public void UpdateBar( CSListView listView )
	{
		CSScrollBarObject barObject = mScrollBarSet.mScrollBarContainer[ 0 ].mScrollBarObject;
		barObject.UpdateScrollBarObject( listView );
	}

    /// <summary>
    /// バーフリック時に呼ばれるメソッド。
    /// </summary>
    /// <param name="gameObejct">Game obejct.</param>
    private void BarFlickAction( GameObject gameObejct )
	{
		FlickAction( gameObejct );
	}
}



/// <summary>
/// スクロールバー物体。
/// </summary>
public class CSScrollBarObject : CSObject
{
	/// <summary>
	/// UpdateScrollBarObject acts only when the first ID is 508005; it scales and moves 508005 and
	/// uses 508004's scale as the reference.
	/// </summary>
	public static List< int > mScrollBarObject01GameObjectIDList = new List< int >()
		{
			508005,
			508004,
			508007,
			508008
		};

    /// <summary>
    /// Holds the last scale given to 508005: x and z of 1, y of 508004's local y scale times the
    /// visible fraction.
    /// </summary>
    private Vector3 mBarSizeRate;



	/// <summary>
	/// CSScrollBarObject コンストラクタ。
	/// </summary>
	/// <param name="gameObjectIDList">Game object identifier list.</param>
	public CSScrollBarObject( List< int > gameObjectIDList ) : base( gameObjectIDList ){}



	/// <summary>
	/// Example: Start.y 0, End.y -21.6: listRange = |-21.6 - 0 - 10.8| = 32.4, visible fraction
	/// 10.8 / 32.4 = 0.333. The zero guard avoids dividing by zero, and the clamp keeps the
	/// fraction between 0.0001 and 1.
	/// </summary>
	public void UpdateScrollBarObject( CSListView listView )
	{
        Vector3 scale = new Vector3( 0.0f, 1.0f, 1.0f );
        float listRange;
        float listPosition;
        GameObjectInfo barInfo = null;
        GameObjectInfo containerInfo = null;

        if ( mGameObjectInfoList[ 0 ].mGameObjectID == mScrollBarObject01GameObjectIDList[ 0 ] )
        {
            listRange = Math.Abs( listView.mSubCameraEndPosition.y - listView.mSubCameraStartPosition.y - 10.8f );
            if ( listRange == 0.0f ) listRange = 0.0001f;
            scale = new Vector3( 1.0f, Mathf.Clamp( 10.8f / listRange, 0.0001f, 1.0f ), 1.0f );

            containerInfo = mGameObjectInfoDic[ 508005 ];
            barInfo = mGameObjectInfoDic[ 508004 ];
            // Zero at the top, and negative below it, since the camera's y is clamped at or under
            // Start.y.
            listPosition = listView.mScrollCamera.transform.position.y - listView.mSubCameraStartPosition.y;

            mBarSizeRate = new Vector3( scale.x, barInfo.mGameObject.transform.localScale.y * scale.y, scale.z );
            UpdateLocalScale( containerInfo, mBarSizeRate );

            // Offsets the thumb by half its size relative to 508004 in world scale. If that ratio
            // is 0.333, center = 0.5 - 0.1667 = 0.333.
            float center = ( 0.5f - containerInfo.mGameObject.transform.lossyScale.y / barInfo.mGameObject.transform.lossyScale.y / 2.0f );
            // Continuing: with the camera at -10.8, the local y becomes 0.333 + (-10.8 / 32.4) =
            // 0, so the thumb moves down as the list scrolls down.
            UpdateLocalPosition( containerInfo, new Vector3( containerInfo.mGameObject.transform.localPosition.x, center + listPosition / listRange, containerInfo.mGameObject.transform.localPosition.z ) );
        }
    }
}

/// <summary>
/// スクロールバー入れ物。
/// </summary>
public class CSScrollBarContainer : CSObject
{
	public static List< int > mScrollBar01ContainerGameObjectIDList = new List< int >()
		{
			508006
		};

    public CSScrollBarObject mScrollBarObject{get;set;}
    /// <summary>
    /// Keyed by the container's first ID; only 508006 is present, so any other first ID throws
    /// KeyNotFoundException in this constructor.
    /// </summary>
    private Dictionary< int, List< int > > mScrollBarContainerGameObjectPosList;

    /// <summary>
    /// CSScrollBarContainer コンストラクタ。
    /// </summary>
    /// <param name="scrollBarContainerGameObjectIDList">Scroll bar container game object identifier list.</param>
    /// <param name="scrollBarGameObjectIDList">Scroll bar game object identifier list.</param>
    public CSScrollBarContainer( List< int > scrollBarContainerGameObjectIDList, List< int > scrollBarGameObjectIDList ) : base( scrollBarContainerGameObjectIDList )
    {
        mScrollBarContainerGameObjectPosList = new Dictionary< int, List< int > >(){{ 508006, new List< int >() }};

		// The bar object is built and parented under the container's first object before it is
		// positioned.
		mScrollBarObject = new CSScrollBarObject( scrollBarGameObjectIDList );
        mScrollBarObject.CreateParentChildRelationship( mGameObjectInfoList[ 0 ] );

        Vector3 translatedVector;

        // The list for 508006 is empty, so this constructor always takes the zero offset.
        if ( mScrollBarContainerGameObjectPosList[ scrollBarContainerGameObjectIDList[ 0 ] ].Count > 0 )
        {
            GameObjectInfo dicInfo = GameObjectInfo.GetGameObjectInfo( mScrollBarContainerGameObjectPosList[ scrollBarContainerGameObjectIDList[ 0 ] ][ 0 ] );
            translatedVector = new Vector3( dicInfo.mPosX, dicInfo.mPosY, dicInfo.mPosZ );
        }
        else
        {
            translatedVector = new Vector3( 0.0f, 0.0f, 0.0f );
        }

        // Each bar object entry goes to TranslatePosition with the container's world position plus
        // the offset, placing the bar relative to its container.
        foreach( KeyValuePair< int, GameObjectInfo > pair in mScrollBarObject.mGameObjectInfoDic )
		{
			TranslatePosition( pair.Value, new Vector3( translatedVector.x + mGameObjectInfoList[ 0 ].mGameObject.transform.position.x, translatedVector.y + mGameObjectInfoList[ 0 ].mGameObject.transform.position.y, translatedVector.z + mGameObjectInfoList[ 0 ].mGameObject.transform.position.z ) );
		}
    }
}

/// <summary>
/// スクロールバーセット。
/// </summary>
public class CSScrollBarSet : CSObject
{
    public static List< int > mScrollBarSet01GameObjectIDList = new List< int >()
		{
			108018
		};

    public List<CSScrollBarContainer> mScrollBarContainer{get;set;}
    private Dictionary< int, List< int > > mScrollBarSetGameObjectPosList;


	/// <summary>
	/// CSScrollBarSet コンストラクタ。
	/// </summary>
	/// <param name="scrollBarSetGameObjectIDList">Scroll bar set game object identifier list.</param>
	/// <param name="scrollBarContainerGameObjectIDList">Scroll bar container game object identifier list.</param>
	/// <param name="scrollBarObjectGameObjectIDList">Scroll bar object game object identifier list.</param>
    public CSScrollBarSet( List< int > scrollBarSetGameObjectIDList, List< int > scrollBarContainerGameObjectIDList, List< int > scrollBarObjectGameObjectIDList ) : base( scrollBarSetGameObjectIDList )
    {
        // Maps 108018 to the single container ID 508006, whose stored mPosX, mPosY and mPosZ
        // become the offset for container 0.
        mScrollBarSetGameObjectPosList = new Dictionary< int, List< int > >(){{ 108018, new List< int >(){ 508006 } }};

		// Indexes the position list by i, so raising this above that list's count would index out
		// of range.
		int containerCount = 1;
		mScrollBarContainer = new List<CSScrollBarContainer>( containerCount );

        for ( int i = 0 ; i < containerCount ; i ++ )
		{
            // Every container is built from the same ID lists and parented under the set's first
            // object.
            mScrollBarContainer.Add( new CSScrollBarContainer( scrollBarContainerGameObjectIDList, scrollBarObjectGameObjectIDList ) );
			mScrollBarContainer[ i ].CreateParentChildRelationship( mGameObjectInfoList[ 0 ] );

            Vector3 translatedVector;
            if ( mScrollBarSetGameObjectPosList[ scrollBarSetGameObjectIDList[ 0 ] ].Count > 0 )
            {
                GameObjectInfo dicInfo = GameObjectInfo.GetGameObjectInfo( mScrollBarSetGameObjectPosList[ scrollBarSetGameObjectIDList[ 0 ] ][ i ] );
                translatedVector = new Vector3( dicInfo.mPosX, dicInfo.mPosY, dicInfo.mPosZ );
            }
            else
            {
                translatedVector = new Vector3( 0.0f, 0.0f, 0.0f );
            }

            // Moves each container entry to the set's world position plus that container's stored
            // offset.
            foreach( KeyValuePair< int, GameObjectInfo > pair in mScrollBarContainer[ i ].mGameObjectInfoDic )
			{
				TranslatePosition( pair.Value, new Vector3( translatedVector.x + mGameObjectInfoList[ 0 ].mGameObject.transform.position.x, translatedVector.y + mGameObjectInfoList[ 0 ].mGameObject.transform.position.y, translatedVector.z + mGameObjectInfoList[ 0 ].mGameObject.transform.position.z ) );
			}
		}
    }
}
