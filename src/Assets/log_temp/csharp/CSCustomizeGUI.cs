/*
 * Draws editable text boxes with Unity's immediate-mode GUI over the customize screen, so the
 * player can rename themself and the four investigate teams. Start builds a green, centred,
 * height-scaled style. It also turns the customize screen's name objects into screen rectangles,
 * so that screen must already be registered in CSCommonScreen.mCommonScreenDic. OnGUI then edits
 * the strings in CSBaseParam.mUserConfigInfo in place and fires a mission event when any of them
 * changes.
 */
using UnityEngine;
using System.Collections.Generic;

//=========================================
// CSクラス(カスタマイズ)
//=========================================
public class CSCustomizeGUI : MonoBehaviour 
{
	//=========================================
	// 変数
	//=========================================
	Rect				   mTextAreaRect;
	GUIStyle			   mTextAreaStyle = new GUIStyle();
	GUIStyleState		   mTextAreaStyleState = new GUIStyleState();

	List<string>		   mInvestigateTeamNameList;
	List<string>		   mExpeditionTeamNameList;
	Rect				   mPlayerNameTextAreaRect;
	
	List<Rect>		   	   mInvestigateTeamNameTextAreaRectList  = new List<Rect>();
	List<Rect>		   	   mExpeditionTeamNameTextAreaRectList  = new List<Rect>();

	void Start()
	{
		// GUIのスタイルを作成
		mTextAreaStyleState.background = Resources.Load( "Texture/nullTexture" ) as Texture2D;
		// Pure green text drawn over the texture loaded from Resources; Resources.Load gives null
		// for a missing asset, and the as-cast gives null for an asset that is not a texture.
		mTextAreaStyleState.textColor = new Color ( 0, 1, 0 );
		mTextAreaStyle.alignment = TextAnchor.MiddleCenter;
		mTextAreaStyle.normal = mTextAreaStyleState;
		// Scales a 24-point font meant for a 768-pixel-high screen; the multiplication runs before
		// the integer division, so at 1080 pixels high 24 * 1080 / 768 = 33 (33.75 truncated).
		mTextAreaStyle.fontSize = 24 * Screen.height / 768;

		CSCustomizeScreen customizeScreen = ( CSCommonScreen.mCommonScreenDic[ TransitionID.customize ] as CSCustomizeScreen );
		// These rectangles are computed once, so they match the objects' positions and the screen
		// size only as they were when Start ran.
		mPlayerNameTextAreaRect = CSGameObject.WorldToScreenPointRect( customizeScreen.mGameObjectInfoDic[ UICustomize.ESettlementName ].mGameObject );
        // Index order 0 to 3 matches TEAM1_NAME1 to TEAM1_NAME4, because OnGUI reads this list by
        // fixed index.
        mInvestigateTeamNameTextAreaRectList = new List<Rect>()
			{
			CSGameObject.WorldToScreenPointRect( customizeScreen.mGameObjectInfoDic[ UICustomize.EInvestigateNavi1 ].mGameObject ),
			CSGameObject.WorldToScreenPointRect( customizeScreen.mGameObjectInfoDic[ UICustomize.EInvestigateNavi2 ].mGameObject ),
	 		CSGameObject.WorldToScreenPointRect( customizeScreen.mGameObjectInfoDic[ UICustomize.EInvestigateNavi3 ].mGameObject ),
			CSGameObject.WorldToScreenPointRect( customizeScreen.mGameObjectInfoDic[ UICustomize.EInvestigateNavi4 ].mGameObject )
			};
        mExpeditionTeamNameTextAreaRectList = new List<Rect>()
			{
			CSGameObject.WorldToScreenPointRect( customizeScreen.mGameObjectInfoDic[ UICustomize.EExpeditionNavi1 ].mGameObject ),
			CSGameObject.WorldToScreenPointRect( customizeScreen.mGameObjectInfoDic[ UICustomize.EExpeditionNavi2 ].mGameObject ),
	 		CSGameObject.WorldToScreenPointRect( customizeScreen.mGameObjectInfoDic[ UICustomize.EExpeditionNavi3 ].mGameObject ),
			CSGameObject.WorldToScreenPointRect( customizeScreen.mGameObjectInfoDic[ UICustomize.EExpeditionNavi4 ].mGameObject )
			};
		mInvestigateTeamNameList = new List<string>()
			{
			CSBaseParam.mUserConfigInfo[ UserConfigType.TEAM1_NAME1 ],
			CSBaseParam.mUserConfigInfo[ UserConfigType.TEAM1_NAME2 ],
			CSBaseParam.mUserConfigInfo[ UserConfigType.TEAM1_NAME3 ],
			CSBaseParam.mUserConfigInfo[ UserConfigType.TEAM1_NAME4 ]
			};
	}


	void Update()
	{
	}

	
	//=========================================
	// OnGUIの実装
	//=========================================
	void OnGUI()
	{
		// OnGUI can run several times a frame for layout and repaint events; each run compares a
		// before and after value, so only the run that applies the edit sees a change.
		string textWord;
		bool updateFlag = false;
		
		textWord = CSBaseParam.mUserConfigInfo[ UserConfigType.USR_NAME ];
		// The returned string is written straight back into the shared config, capped at 8
		// characters by GUI.TextArea's maxLength argument.
		CSBaseParam.mUserConfigInfo[ UserConfigType.USR_NAME ] = GUI.TextArea ( mPlayerNameTextAreaRect, CSBaseParam.mUserConfigInfo[ UserConfigType.USR_NAME ], 8, mTextAreaStyle );
		if ( CSBaseParam.mUserConfigInfo[ UserConfigType.USR_NAME ] != textWord )
		{
			updateFlag = true;
		}
		
		// The same capture, edit and compare steps repeat for each team name, reusing textWord for
		// the previous value.
		textWord = CSBaseParam.mUserConfigInfo[ UserConfigType.TEAM1_NAME1 ];
		CSBaseParam.mUserConfigInfo[ UserConfigType.TEAM1_NAME1 ] = GUI.TextArea ( mInvestigateTeamNameTextAreaRectList[ 0 ], CSBaseParam.mUserConfigInfo[ UserConfigType.TEAM1_NAME1 ], 8, mTextAreaStyle );
		if ( CSBaseParam.mUserConfigInfo[ UserConfigType.TEAM1_NAME1 ] != textWord )
		{
			updateFlag = true;
		}
		
		textWord = CSBaseParam.mUserConfigInfo[ UserConfigType.TEAM1_NAME2 ];
		CSBaseParam.mUserConfigInfo[ UserConfigType.TEAM1_NAME2 ] = GUI.TextArea ( mInvestigateTeamNameTextAreaRectList[ 1 ], CSBaseParam.mUserConfigInfo[ UserConfigType.TEAM1_NAME2 ], 8, mTextAreaStyle );
		if ( CSBaseParam.mUserConfigInfo[ UserConfigType.TEAM1_NAME2 ] != textWord )
		{
			updateFlag = true;
		}
		
		textWord = CSBaseParam.mUserConfigInfo[ UserConfigType.TEAM1_NAME3 ];
		CSBaseParam.mUserConfigInfo[ UserConfigType.TEAM1_NAME3 ] = GUI.TextArea ( mInvestigateTeamNameTextAreaRectList[ 2 ], CSBaseParam.mUserConfigInfo[ UserConfigType.TEAM1_NAME3 ], 8, mTextAreaStyle );
		if ( CSBaseParam.mUserConfigInfo[ UserConfigType.TEAM1_NAME3 ] != textWord )
		{
			updateFlag = true;
		}
		
		textWord = CSBaseParam.mUserConfigInfo[ UserConfigType.TEAM1_NAME4 ];
		CSBaseParam.mUserConfigInfo[ UserConfigType.TEAM1_NAME4 ] = GUI.TextArea ( mInvestigateTeamNameTextAreaRectList[ 3 ], CSBaseParam.mUserConfigInfo[ UserConfigType.TEAM1_NAME4 ], 8, mTextAreaStyle );
		if ( CSBaseParam.mUserConfigInfo[ UserConfigType.TEAM1_NAME4 ] != textWord )
		{
			updateFlag = true;
		}

		// 表示内容を更新するフラグがONになっていたら
		if ( updateFlag )
		{
            // Runs once per OnGUI call, however many of the five fields changed in it.
            MissionEvent.MissionEventAction00009();
        }
	}
}
