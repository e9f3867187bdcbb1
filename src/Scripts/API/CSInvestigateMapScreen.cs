/*
 * Runs the exploration map. The position is CSBaseParam.mMapSpotID: its hundreds part is the
 * column (0–6) and the remainder is the row (0–19), and the spot's container sits at column +
 * row*7. A tap either runs the current spot's event handler or, once that event is done, calls
 * EventAfterAction to find open neighbours. With one route it moves at once; with several it sets
 * mSatelliteSelectSpotState, and the next tap on an arrowed spot moves there. Static NextSpot is a
 * throttled auto-advance; handlers spend energy, and each accepted tap saves the position and spot
 * states.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CSInvestigateMapScreen : CSCommonScreen
{
	private const int BASE_WINDOW_ID = 10013;
	private const int FORWARD_BUTTON_ID = 10402013;
	private const int SELECT_ARROW_ID = 10402014;
	private const int CURRENT_ARROW_ID = 10402024;
	
	private const int RETURN_HOME_MESSAGE_ID = 23;
	private const int DONT_MOVE_MESSAGE_ID = 27;
	
	/// <summary>
	/// Energy stays at or below 0: costs are negative, and Mathf.Clamp keeps the value in -200..0.
	/// </summary>
	private const int RETURN_ENERGY = -10;
	private const int TAP_ENERGY = -2;
	private const int MIN_ENERGY = -200;
	
	/// <summary>
	/// 衛星イベント選択進行状態
	/// </summary>
	public static Dictionary<int,EventType> mSatelliteSelectSpotState
	{
		// Non-null while several routes are shown; keys are the direction digits 8, 6, 2 and 4,
		// and values are each neighbour's spot state when the routes were built.
		get;set;
	}
	
	/// <summary>
	/// Image path per event type, built from the enum name, for example "map/spot_battle".
	/// </summary>
	public Dictionary<EventType,string> mEeventDictionary;
	
	/// <summary>
	/// Set once a spot's event has run; the next TapAction then computes routes instead of running
	/// the event again.
	/// </summary>
	public static bool mEventCompleteFlag{ get; set; }
		
	/// <summary>
	/// Time of the last move or auto-tap; NextSpot waits more than 0.5 seconds after it.
	/// </summary>
	private static float lastTime = Time.timeSinceLevelLoad;
	
	public CSInvestigateMapScreen() : base(CSBaseParam.mGameObjectIDDic[TransitionID.investigateMap], "InvestigateMapScreen")
	{
		// スポット状態ごとの画像名
		mEeventDictionary = new Dictionary<EventType,string>();
		foreach(EventType eventType in Enum.GetValues(typeof(EventType)))
		{
			mEeventDictionary[eventType] = "map/spot_" + eventType;
		}
		CreateParentChildRelationship(mGameObjectInfo);
		SetActiveAll(true);
		SetActive(false);
	}
	
	public override void View(bool viewFlag)
	{
        SetActive(viewFlag);
		
		if(viewFlag == false)
		{
			return;
		}
		
		CSListView.mScrollListDic[ListViewID.rectangleUnitListScreen].View(viewFlag);
		CSListView.mScrollListDic[ListViewID.verticalMapSpotListScreen].View(viewFlag);
		
		// 帰還ボタン
		((CSVerticalMapSpotListScreen)CSListView.mScrollListDic[ListViewID.verticalMapSpotListScreen])
			.mGameObjectInfoDic[BASE_WINDOW_ID].mTapAction = ReturnTapActiton;

		// 先へ進むボタン
		((CSVerticalMapSpotListScreen)CSListView.mScrollListDic[ListViewID.verticalMapSpotListScreen])
			.mGameObjectInfoDic[FORWARD_BUTTON_ID].mTapAction = ForwardTapAction;

		// 非表示にして置く
		CSGameObject.SetActive (((CSVerticalMapSpotListScreen)CSListView.mScrollListDic[ListViewID.verticalMapSpotListScreen])
			.mGameObjectInfoDic [FORWARD_BUTTON_ID].mGameObject, false);
		
		// NextSpot returns early while this flag is false, so setting it here allows auto-advance
		// right after opening.
		CSVerticalMapSpotListScreen.mNextSpotFlag = true;
		
		// ヘッダーの表示/非表示
		CSSystemMenu.mSystemMenuDic[SystemMenuID.mainHeader].View(true);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.userHeader].View(false);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.coinsHeader].View(false);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.leftMenu].View(false);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.subMenu].View(false);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.sort].View(false);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.areaTitle].View(true);
		
        UpdateParameter();
    }
	
	/// <summary>
	/// パラメーターを更新する。
	/// </summary>
	public void UpdateParameter()
	{
		CSMapSpot startMapSpot = null;
		
		// 最終位置に常時矢印表示
		List<CSMapSpotContainer> mapSpotConteinList = ((CSVerticalMapSpotListScreen)CSListView.mScrollListDic
			[ListViewID.verticalMapSpotListScreen]).mMapSpotSet.mMapSpotContainer;
		
		// Only the spot matching the saved position shows the current arrow, and every route arrow
		// is hidden.
		foreach(CSMapSpotContainer mapSpotContain in mapSpotConteinList)
		{
			bool visibleArrowFlag = false;
			if(mapSpotContain.mMapSpotObject.mMapSpotUserInfo.mMapSpotID == CSBaseParam.mMapSpotID)
			{
				visibleArrowFlag = true;
			}
			CSGameObject.SetActive(mapSpotContain.mMapSpotObject.mGameObjectInfoDic[CURRENT_ARROW_ID].mGameObject, visibleArrowFlag);
			// 選択矢印状態:非表示
			CSGameObject.SetActive(mapSpotContain.mMapSpotObject.mGameObjectInfoDic[SELECT_ARROW_ID].mGameObject, false);
			
			// イベントを未実施の場合
			if(mEventCompleteFlag == false && mapSpotContain.mMapSpotObject.mMapSpotUserInfo.mEventType == EventType.start)
			{
				// If several spots have type start, the last one in list order is kept.
				startMapSpot = mapSpotContain.mMapSpotObject;
			}
		}
		
		// 探索選出前情報の表示/非表示
		CSGameObject.SetActive(((CSVerticalMapSpotListScreen)CSListView.mScrollListDic[ListViewID.verticalMapSpotListScreen])
			.mGameObjectInfoDic [BASE_WINDOW_ID].mGameObject, false);
		
		// イベント未クリアで初期位置の場合、マップIDにかかわらず、初期位置をタッチする
		if(mEventCompleteFlag == false && startMapSpot != null)
		{
			startMapSpot.TapAction(null);
		}
		
		// バトル用パラメーターの初期化
		CSBattleScreen battleScreen = (CSBattleScreen)CSCommonScreen.mCommonScreenDic[TransitionID.battle];
		// Three empty entries reset the battle parameters.
		battleScreen.mBattleActionParam = new List<string> { string.Empty, string.Empty, string.Empty };
	}
	
	/// <summary>
	/// This only shows the confirmation box; the energy charge and the move home are in
	/// ReturnTapActitonCallback.
	/// </summary>
	private void ReturnTapActiton(GameObject gameObject)
	{
		((CSGeneralMessageBox)CSMessageBox.mMessageBoxDic[TransitionID.messageBox])
			.View(CSBaseParam.mMessageBoxInfo, RETURN_HOME_MESSAGE_ID);
    }
	
	public void ReturnTapActitonCallback(GameObject gameObject)
	{
		// Each team UUID pays 10 energy, so -195 gives -205, which clamps to -200. The screen then
		// goes home.
		foreach(int uuid in CSBaseParam.mTeamUserUUID )
		{
			// エネルギーの減算
			UnitUserInfo tmpUnitUserInfo = new UnitUserInfo ();
			UnitUserInfo tmpUserUnitInfo = tmpUnitUserInfo.GetUnitInfo(CSBaseParam.mUnitUserInfo, uuid);
			tmpUserUnitInfo.mEnergy = Mathf.Clamp(tmpUserUnitInfo.mEnergy+RETURN_ENERGY, MIN_ENERGY, 0);
		}
		CSTransit.Transition(TransitionID.home);
	}
	
	private void ForwardTapAction(GameObject gameObject)
	{
		// Re-enables NextSpot, which returns early while this flag is false.
		CSVerticalMapSpotListScreen.mNextSpotFlag = true;
	}
	
	/// <summary>
	/// 先へボタンが押されたとき
	/// </summary>
	public static void NextSpot()
	{
		// Each guard returns early: when the spot list or message box is not registered, the
		// message box is open, the forward flag is off, or a transition animation is running. When
		// a dictionary is null, its checks are skipped.
		if(CSListView.mScrollListDic != null && CSListView.mScrollListDic.ContainsKey(ListViewID.verticalMapSpotListScreen) == false)
		{
			return;
		}
		
		if(CSMessageBox.mMessageBoxDic != null && CSMessageBox.mMessageBoxDic.ContainsKey(TransitionID.messageBox) == false)
		{
			return;
		}
		
		if(CSMessageBox.mMessageBoxDic != null && CSMessageBox.mMessageBoxDic.ContainsKey(TransitionID.messageBox) == true
			&& CSGameObject.ActiveSelf(((CSGeneralMessageBox)CSMessageBox.mMessageBoxDic[TransitionID.messageBox]).mGameObjectInfo.mGameObject) == true)
		{
			return;
		}
		
		if(CSListView.mScrollListDic != null && CSListView.mScrollListDic.ContainsKey(ListViewID.verticalMapSpotListScreen) == true
			&& CSVerticalMapSpotListScreen.mNextSpotFlag == false)
		{
			return;
		}
		
		// The transition component is read from the second child of the "Transit" effect object.
		CSTransitAnimation transitionAnim = CSGeneralEffects.mGeneralEffectGameObjectList["Transit"].transform.GetChild(1)
			.GetComponent<CSTransitAnimation>();
		
		if(transitionAnim.mTransitFlag == true)
		{
			return;
		}
		
		// Auto-advance runs only while this screen is active, no route choice is pending, and more
		// than 0.5 s have passed since lastTime.
		if(CSCommonScreen.mCommonScreenDic != null && CSGameObject.ActiveSelf(CSCommonScreen.mCommonScreenDic[TransitionID.investigateMap].mGameObjectInfo.mGameObject) == true 
			&& mSatelliteSelectSpotState == null && (Time.timeSinceLevelLoad - lastTime)>0.5f)
		{
			// マップ上のスポット操作
			int cellDigit = CSBaseParam.mMapSpotID;
			// For example, 312 gives column 3 and row 12, so the container is 3 + 12*7 = 87.
			int colmunDigit = cellDigit / 100;
			int rowDigit = cellDigit % 100;
			
			((CSVerticalMapSpotListScreen)CSListView.mScrollListDic[ListViewID.verticalMapSpotListScreen])
				.mMapSpotSet.mMapSpotContainer[colmunDigit+(rowDigit*7)].mMapSpotObject.AutoTapAction(null);
			
			lastTime = Time.timeSinceLevelLoad;
		}
    }
	
	/// <summary>
	/// マップ上のスポットがタップされたとき(タッチされたとき)
	/// </summary>
	/// <param name="mapSpot"></param>
	public void TapAction(CSMapSpot mapSpot)
	{
		if(mapSpot.mMapSpotUserInfo.mMapSpotID<0)
		{
			// IDが-1の場合はスルー
			return;
		}
		
		// スポット管理
		List<CSMapSpotContainer> mapSpotConteinList = ((CSVerticalMapSpotListScreen)CSListView.mScrollListDic
			[ListViewID.verticalMapSpotListScreen]).mMapSpotSet.mMapSpotContainer;
		
		// 選択イベント進行矢印の遷移
		Dictionary<EventType,Action<CSMapSpot>> spotActionList = new Dictionary<EventType,Action<CSMapSpot>>()
		{
			{EventType.unmovable,UnmovableAction},
			{EventType.unknown,UnknownAction},
			{EventType.start,StartAction},
			{EventType.normal,NormalAction},
			{EventType.battle,BattleAction},
			{EventType.talk,TalkAction},
			{EventType.other,OtherAction}
		};
		
		
		// The cell comes from the saved position, not the tapped spot. Handlers are chosen by this
		// cell's spot state, and the tapped spot is passed to them.
		int cellDigit = CSBaseParam.mMapSpotID;
		int colmunDigit = cellDigit / 100;
		int rowDigit = cellDigit % 100;
		
		// 衛星イベント探索選出中か
		if(mSatelliteSelectSpotState != null)
		{
			// 選択肢を選択しているかどうか
			if(CSGameObject.ActiveSelf(mapSpot.mGameObjectInfoDic[SELECT_ARROW_ID].mGameObject)==false)
			{
				// In selection mode only spots showing a route arrow accept the tap; others return
				// before anything is saved.
				return;
			}
			
			// 探索背景表示/非表示
			CSGameObject.SetActive(((CSVerticalMapSpotListScreen)CSListView.mScrollListDic
				[ListViewID.verticalMapSpotListScreen]).mGameObjectInfoDic[BASE_WINDOW_ID].mGameObject, false);
			
			// 現在の天体の進行矢印を非表示
			CSGameObject.SetActive(mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject.mGameObjectInfoDic[CURRENT_ARROW_ID]
				.mGameObject, false);
			
			// 四方向の位置を算出
			int[] aroundMapSpot = new int[4]
			{
				(rowDigit == 0 ? -1 : cellDigit-1),
				(colmunDigit == 6 ? -1 : cellDigit+100), 
				(rowDigit == 19 ? -1 : cellDigit+1), 
				(colmunDigit == 0 ? -1 : cellDigit-100) 
			};
			
			// IDとの変換テーブル
			Dictionary<int,int> directIDTable = new Dictionary<int, int>
			{
				{8,aroundMapSpot[0]}, {6,aroundMapSpot[1]}, {2,aroundMapSpot[2]}, {4,aroundMapSpot[3]}
			};
	
			// 外部イベントの削除
			String satelliteDigit = mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject.mMapSpotUserInfo.mDirectState.ToString();
			// Neighbours by digit are 8 = ID-1 (previous row), 6 = ID+100 (next column), 2 = ID+1
			// (next row) and 4 = ID-100 (previous column), with -1 at a grid edge. The decimal
			// digits of mDirectState list the open directions, so 86 means 8 and 6; digits with no
			// entry are ignored.
			int directLength = satelliteDigit.Length;
			List<int> digitInt = new List<int>(directLength);
			for(int i=0; i<directLength; i++)
			{
				digitInt.Add(int.Parse(satelliteDigit.Substring(i,1)));
			}
			
			// The route arrows of every listed neighbour are hidden, including the tapped one.
			foreach(int key in digitInt)
			{
				if(directIDTable.ContainsKey(key))
				{
					colmunDigit = directIDTable[key] / 100;
					rowDigit = directIDTable[key] % 100;
					
					CSGameObject.SetActive(mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject.mGameObjectInfoDic[SELECT_ARROW_ID]
						.mGameObject, false);
				}
			}

			// This leaves selection mode before moving; NextSpot stays blocked while the field is
			// set.
			mSatelliteSelectSpotState = null;
			
			// 宇宙空間ポジション移動
			CSBaseParam.mMapSpotID = mapSpot.mMapSpotUserInfo.mMapSpotID;
			colmunDigit = CSBaseParam.mMapSpotID / 100;
			rowDigit = CSBaseParam.mMapSpotID % 100;
			
			((CSVerticalMapSpotListScreen)CSListView.mScrollListDic[ListViewID.verticalMapSpotListScreen])
				.UpdateCameraPosition(mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject.mGameObjectInfoList[0].mGameObject.transform.position.y);
			
			// 現在の天体の進行矢印を表示
			CSGameObject.SetActive(mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject.mGameObjectInfoDic[CURRENT_ARROW_ID]
				.mGameObject, true);
			
			// Restarts the NextSpot throttle.
			lastTime = Time.timeSinceLevelLoad;
		}
		else
		{
			// If the event is done, routes are computed and the flag is cleared afterwards.
			// Otherwise a visited cell replays the handler for its mSpotState, and an unvisited
			// (nonSelect) cell goes to UnknownAction. mSpotState must be one of the seven table
			// keys.
			if(mEventCompleteFlag == true)
			{
				EventAfterAction();

				mEventCompleteFlag = false;
			}
			else if(mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject.mMapSpotUserInfo.mSpotState != EventType.nonSelect)
			{
				// クリアし終わった場所にはすでに状態が入っている
				spotActionList[mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject.mMapSpotUserInfo.mSpotState](mapSpot);
			}
			else
			{
				// 何も状態が発生していない
				spotActionList[EventType.unknown](mapSpot);
			}
			
			if(mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject .mGameObjectInfoList[0].mGameObject != null)
			{
				((CSVerticalMapSpotListScreen)
					CSListView.mScrollListDic[ListViewID.verticalMapSpotListScreen])
					.UpdateCameraPosition(mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject.mGameObjectInfoList[0].mGameObject.transform.position.y);
			}
			
			// After a lost battle the saved position becomes "0". Otherwise area (4 digits), spot
			// (3 digits), "-1" and the area background are joined, so area 12, spot 305 gives
			// "0012305-1" followed by the background name.
			if(CSBaseParam.mLastBattleResult == LastBattleResultType.lost)
			{
				CSBaseParam.mUserConfigInfo[UserConfigType.CHAPTER_AREA_SPOT] = "0";
			}
			else
			{
				// 現在位置の保存
				string mapAreaID = CSBaseParam.mMapAreaID.ToString("D4");
				string mapSpotID = CSBaseParam.mMapSpotID.ToString("D3");
				string mapSpotMaxID = "-1";
				string picUserAreaId = CSBaseParam.mMapAreaInfo[CSBaseParam.mMapAreaID].mMapAreaBackground;
				
				CSBaseParam.mUserConfigInfo[UserConfigType.CHAPTER_AREA_SPOT] = mapAreaID+mapSpotID+mapSpotMaxID+picUserAreaId;			
			}
			
			new UserConfigInfo().SaveUserConfigInfo(CSBaseParam.mUserConfigInfo
				,"DataFile/User/UserConfigInfo_txt.bytes");
			
		}
		
		// Spot states are saved on every tap that passes the early returns, in both modes.
		new MapSpotUserInfo ().SaveMapSpotUserInfo (CSBaseParam.mMapSpotUserInfo
			,"DataFile/User/MapSpotUserInfo_txt.bytes");
	}
	
	public int EventAfterAction()
	{
		// 先へ処理
		
		// スポット管理
		int cellDigit = CSBaseParam.mMapSpotID;
		
		// A negative position is logged and the method returns -1 with no state changed.
		if(cellDigit<0)
		{
			CSBaseParam.mCSError.ErrorMessage("スポットIDが不正:" + cellDigit);
			return -1;
		}
		
		int colmunDigit = cellDigit / 100;
		int rowDigit = cellDigit % 100;
		// 次の行き先を割り出す
		// 現在移動可能なスポットの状態を保存する
		
		List<CSMapSpotContainer> mapSpotConteinList = ((CSVerticalMapSpotListScreen)CSListView.mScrollListDic
			[ListViewID.verticalMapSpotListScreen]).mMapSpotSet.mMapSpotContainer;
		
		// The first completion copies the event type into mSpotState, so a later tap on this cell
		// replays that handler.
		if(mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject.mMapSpotUserInfo.mSpotState == EventType.nonSelect)
		{
			// 未登録ならば、任務、イベント状態を入れる。
			mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject.mMapSpotUserInfo.mSpotState = 
				mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject.mMapSpotUserInfo.mEventType;
		}
		
		// 進める可能な天体候補をスポット状態に入れる
		int[] roundMapSpot = new int[4]
		{
			(rowDigit == 0 ? -1 : cellDigit-1), 
			(colmunDigit == 6 ? -1 : cellDigit+100), 
			(rowDigit == 19 ? -1 : cellDigit+1), 
			(colmunDigit == 0 ? -1 : cellDigit-100) 
		};
				
		// 選択肢インデックと進める（次の）候補IDの取得
		Dictionary<int,int> sateliteEventCandidacy = new Dictionary<int, int>
		{
			{8,roundMapSpot[0]}, {6,roundMapSpot[1]}, {2,roundMapSpot[2]}, {4,roundMapSpot[3]}
		};
		
		// Z rotation of the route arrow for each direction: 8 is 90°, 6 is 0°, 2 is -90° and 4 is
		// 180°.
		Dictionary<int,float> satelliteAngle = new Dictionary<int, float>
		{
			{8,90f}, {6,0f}, {2,-90f}, {4,180f},
		};
		
		// 今回の候補地選択状態中の操作準備
		mSatelliteSelectSpotState = new Dictionary<int,EventType>();
		// Stores the spot state of each in-grid neighbour and leaves out edges (-1). Being
		// non-null from here on marks selection mode.
		foreach(KeyValuePair<int,int> mapEvent in sateliteEventCandidacy)
		{
			if(mapEvent.Value != -1)
			{
				colmunDigit = mapEvent.Value / 100;
				rowDigit = mapEvent.Value % 100;
				
				// 一時退避
				mSatelliteSelectSpotState[mapEvent.Key] = mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject.mMapSpotUserInfo.mSpotState;
			}
		}
			
		// 外部イベントの削除
		colmunDigit = (cellDigit / 100);
		rowDigit = cellDigit % 100;
		
		String satelliteDigit = mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject.mMapSpotUserInfo.mDirectState.ToString();
		int directLength = satelliteDigit.Length;
		List<int> digitInt = new List<int>(directLength);
		for(int i=0; i<directLength; i++)
		{
			digitInt.Add(int.Parse(satelliteDigit.Substring(i,1)));
		}
		
		// 通行可能な数を調べる
		List<int> traversableSize = new List<int>(4);
		// A listed direction counts as a route only if that neighbour's event type is not
		// nonSelect. For example, at 305 with mDirectState 862 the candidates are 304, 405 and
		// 306; if 304 is nonSelect, two routes remain.
		foreach(int key in digitInt)
		{
			if(sateliteEventCandidacy.ContainsKey(key))
			{
				colmunDigit = sateliteEventCandidacy[key] / 100;
				rowDigit = sateliteEventCandidacy[key] % 100;
				
				if(mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject.mMapSpotUserInfo.mEventType != EventType.nonSelect)
				{
					mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject.mGameObjectInfoDic[SELECT_ARROW_ID]
						.mGameObject.transform.rotation = Quaternion.Euler(new Vector3 (0f, 0f, satelliteAngle[key]));
					mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject.mGameObjectInfoDic[SELECT_ARROW_ID]
						.mResponseGameObject.transform.rotation = Quaternion.Euler(new Vector3 (0f, 0f, satelliteAngle[key]));
					// The response object takes 1.2 times the arrow's x and y scale and keeps its
					// own z.
					mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject.mGameObjectInfoDic[SELECT_ARROW_ID]
						.mResponseGameObject.transform.localScale = new Vector3(
							mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject.mGameObjectInfoDic[SELECT_ARROW_ID].mGameObject.transform.localScale.x*1.2f,
							mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject.mGameObjectInfoDic[SELECT_ARROW_ID].mGameObject.transform.localScale.y*1.2f,
							mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject.mGameObjectInfoDic[SELECT_ARROW_ID].mResponseGameObject.transform.localScale.z);
					
					CSGameObject.SetActive(mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject.mGameObjectInfoDic[SELECT_ARROW_ID]
						.mGameObject, true);
					traversableSize.Add(mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject.mMapSpotUserInfo.mMapSpotID);
				}
			}
		}
		
		// 衛星状態
		if(traversableSize.Count==1)
		{
			// 現在の位置
			colmunDigit = (cellDigit / 100);
			rowDigit = cellDigit % 100;
			// With one route the player moves without choosing: the old arrow is hidden, the
			// position is set, selection mode ends, and the current arrow shows at the new cell.
			CSGameObject.SetActive(mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject.mGameObjectInfoDic[CURRENT_ARROW_ID]
							.mGameObject, false);
			// 新しい位置
			CSBaseParam.mMapSpotID = traversableSize[0];
			// 衛星の操作状態を削除
			mSatelliteSelectSpotState = null;
			colmunDigit = CSBaseParam.mMapSpotID / 100;
			rowDigit = CSBaseParam.mMapSpotID % 100;
			((CSVerticalMapSpotListScreen)CSListView.mScrollListDic[ListViewID.verticalMapSpotListScreen])
				.UpdateCameraPosition(mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject.mGameObjectInfoList[0].mGameObject.transform.position.y);
			
			CSGameObject.SetActive(mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject.mGameObjectInfoDic[SELECT_ARROW_ID]
							.mGameObject, false);
			CSGameObject.SetActive(mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject.mGameObjectInfoDic[CURRENT_ARROW_ID]
							.mGameObject, true);
		} 
		else if(traversableSize.Count==0)		// マップ案内モード終了
		{
			((CSGeneralMessageBox)CSMessageBox.mMessageBoxDic[TransitionID.messageBox])
				.View(CSBaseParam.mMessageBoxInfo, DONT_MOVE_MESSAGE_ID);
		}
		else if(traversableSize.Count>1)		// 進める可能なスポットが複数
		{
			// With several routes the base window is shown and mSatelliteSelectSpotState stays
			// set, so a tap on an arrowed spot takes TapAction's selection branch. With no routes
			// only the message is shown, and the state also stays set.
			CSGameObject.SetActive(((CSVerticalMapSpotListScreen)CSListView.mScrollListDic
				[ListViewID.verticalMapSpotListScreen]).mGameObjectInfoDic[BASE_WINDOW_ID].mGameObject, true);
		}
		
		CSListView.mScrollListDic[ListViewID.verticalMapSpotListScreen].View(true);
		
		// Returns the route count; the only other return value is -1, for a negative position.
		return traversableSize.Count;
	}
	
	/// <summary>
	/// Unmovable spots do nothing and spend no energy.
	/// </summary>
	private void UnmovableAction(CSMapSpot mapSpot)
	{
	}
	
	private void UnknownAction(CSMapSpot mapSpot)
	{
		// Works on the saved position, not on the argument.
		int cellDigit = CSBaseParam.mMapSpotID;
		int colmunDigit = cellDigit / 100;
		int rowDigit = cellDigit % 100;
		
		List<CSMapSpotContainer> mapSpotConteinList = ((CSVerticalMapSpotListScreen)CSListView.mScrollListDic
			[ListViewID.verticalMapSpotListScreen]).mMapSpotSet.mMapSpotContainer;
		
		// Marks the cell with its own event type, so the next tap dispatches to that type's
		// handler.
		mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject.mMapSpotUserInfo.mSpotState = 
			mapSpotConteinList[colmunDigit+(rowDigit*7)].mMapSpotObject.mMapSpotUserInfo.mEventType;
		
		CSListView.mScrollListDic[ListViewID.verticalMapSpotListScreen].View(true);
	}
	
	private void StartAction(CSMapSpot mapSpot)
	{
        // Switches to the adv screen and calls its tap action; no energy is spent.
        CSTransit.Transition(TransitionID.adv);
        ((CSADVScreen)CSCommonScreen.mCommonScreenDic[TransitionID.adv]).ADVTapAction(null);
	}
	
	private void NormalAction(CSMapSpot mapSpot)
	{
		// Spends energy, marks the event done, then re-enters TapAction, which now takes the
		// EventAfterAction branch. That branch clears the flag, which ends the recursion.
		ConsumeEnergy(mapSpot);
		
		mEventCompleteFlag = true;

		TapAction(mapSpot);
	}
	
	public void BattleAction(CSMapSpot mapSpot)
	{
		// The event is marked done before the battle, so the next TapAction computes routes
		// instead of starting the battle again.
		ConsumeEnergy(mapSpot);
		
        mEventCompleteFlag = true;
		
        CSTransit.Transition(TransitionID.battle);
    }
	
	private void TalkAction(CSMapSpot mapSpot)
	{
		ConsumeEnergy(mapSpot);
		
		CSTransit.Transition(TransitionID.adv);
        ((CSADVScreen)CSCommonScreen.mCommonScreenDic[TransitionID.adv]).ADVTapAction(null);
		
		// Routes are computed here only if the flag is already true; this method never sets it.
		if(mEventCompleteFlag == true)
		{
			TapAction(mapSpot);
		}
	}
	
	private void OtherAction(CSMapSpot mapSpot)
	{
		// Only energy is spent; the spot state and position are unchanged.
		ConsumeEnergy(mapSpot);
	}
	
	/// <summary>
	/// エネルギーを消費する
	/// </summary>
	/// <param name="mapSpot"></param>
	private void ConsumeEnergy(CSMapSpot mapSpot)
    {
		// Team slots are read in order, and the loop stops at the first UUID of 0 or less, so
		// later slots are not charged.
		for(int i=0; i<CSBaseParam.mTeamUserUUID.Count; i++)
		{
			if(CSBaseParam.mTeamUserUUID[i] <= 0)
			{
				break;
			}
			
			// エネルギーの減算
			UnitUserInfo tmpUnitUserInfo = new UnitUserInfo ();
			UnitUserInfo tmpUserUnitInfo = tmpUnitUserInfo.GetUnitInfo(CSBaseParam.mUnitUserInfo, CSBaseParam.mTeamUserUUID[i]);
			
			// 各種配列をクラスとして受け取る。
			UnitUserInfo mergeUnitUserInfo = new UnitUserInfo ();
			EquipBaseInfo equipBaseInfo    = new EquipBaseInfo();
			
			// ユニットユーザー情報とユニットベース情報をレベルアップ前に統合する
			equipBaseInfo.GetEquipInfo(CSBaseParam.mEquipBaseInfo, tmpUserUnitInfo, mergeUnitUserInfo);
			
			// A unit is charged only when mHp + mHpBase + mMHp + the equipment's mMHp is above 0;
			// energy -1 becomes -3, and -199 becomes -200 after the clamp. The gauge at slot i of
			// the first team set is then redrawn.
			if(tmpUserUnitInfo.mHp+(tmpUserUnitInfo.mHpBase
				+tmpUserUnitInfo.mMHp+(mergeUnitUserInfo.mMHp)) > 0)
			{
				tmpUserUnitInfo.mEnergy = Mathf.Clamp(tmpUserUnitInfo.mEnergy+TAP_ENERGY, MIN_ENERGY, 0);
				
				// エネルギーゲージを更新
				((CSRectangleUnitListScreen)CSListView.mScrollListDic
					[ListViewID.rectangleUnitListScreen]).mTeamContainerSetUnitList
						.mTeamSetList[0].mUnitContainerList[i].mUnitObject.UpdateUnitUserInfo(tmpUserUnitInfo);
   		     
			}
			
		}
    }
}
