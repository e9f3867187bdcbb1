/*
 * Drives the UI of one mission entry from a MissionUserInfo record: its title, reward note,
 * completion percentage and which of three state masks is visible. UpdateMissionUserInfo is the
 * entry point. A mission ID above zero refreshes every element, while zero or less turns the entry
 * into an empty frame. Taps on the three masks all go to TapAction, which opens an order
 * confirmation for an orderable mission or collects rewards for a complete one. The static
 * mLastSelectedMissionID carries the chosen mission from TapAction to TapActionCallback and is
 * shared by every instance.
 */
using UnityEngine;
using System.Collections.Generic;

//=========================================
// CSクラス(CSMissionモジュール)
//=========================================
[System.Serializable]
public class CSMission : CSObject
{
	//========================================
	// 変数
	//========================================
	public static List<int> mMissionGameObjectIDList = new List<int>()
		{
		512010,
		UIMission.ETitle,
		UIMission.EReword,
		UIMission.EGuage,
		512016,
		512017,
		512018,
		512019,
		512020,
		UIMission.ESelect,
		UIMission.ERequesting,
		UIMission.EReceipt
		};
	

	
	//=======================================
	// プロパティ
	//=======================================
	public MissionUserInfo mMissionUserInfo { get; set; }						// 現在のセット情報ミッション番号
	/// <summary>
	/// Static, so a tap on any mission instance overwrites the value stored by any other.
	/// </summary>
	public static int mLastSelectedMissionID { get; set; }						// 押されたミッションID
	
	
	//=========================================
	// コンストラクタ:
	//=========================================
	public CSMission( List<int> gameObjectIDList )
		:  base( gameObjectIDList )
	{
		// ここで、全てのCSMissionモジュールのゲームオブジェクトにアクションを差しこむ
		mGameObjectInfoDic[ UIMission.ESelect ].mTapAction = TapAction;
		// All three masks share one handler; TapAction branches on the mission state, not on which
		// mask was tapped.
		mGameObjectInfoDic[ UIMission.ERequesting ].mTapAction= TapAction;
		mGameObjectInfoDic[ UIMission.EReceipt ].mTapAction = TapAction;
	}
	
	
	//========================================
	// ミッション情報更新
	//========================================
	public void UpdateMissionUserInfo()
	{
		MissionUserInfo missionUserInfo = new MissionUserInfo();
		// Re-reads the record for the current mission ID from CSBaseParam.mMissionUserInfo, so
		// mMissionUserInfo must already have been set by the other overload.
		UpdateMissionUserInfo( missionUserInfo.GetMissionUserInfo( CSBaseParam.mMissionUserInfo, mMissionUserInfo.mMissionID ) );
	}
	public void UpdateMissionUserInfo( MissionUserInfo MissionUserInfo )
	{
		mMissionUserInfo = MissionUserInfo;
		
		// IDs of zero or less, such as the -1 placeholders created by CSMissionSet, mean the slot
		// holds no mission.
		if ( mMissionUserInfo.mMissionID > 0 )
		{
			// QuestSetの最初のオブジェクトが見えていないかもしれないのでオブジェクトを見えるようにする
			if ( mGameObjectInfoList[ 0 ].mGameObject.transform.parent != null )
			{
				// SetEmptyFrame hides this tree, so a slot that was empty earlier is shown again
				// before its elements are refreshed.
				CSGameObject.SetActiveAll( mGameObjectInfoList[ 0 ].mGameObject.transform.parent.gameObject, true );
			}

			UpdateTitle();
			UpDateRewardComment();
			UpDatePercentComplete();
			UpdateMissionSelect();
			UpdateRequesting();
			UpdateCompleteReceipt();
			DeleteAllEmptyFrame();
		}
		else
		{
			SetEmptyFrame();
		}
	}
	
	//========================================
	// ジャンル
	//========================================
	// ミッションのタイトル更新
	public void UpdateTitle()
	{
		string title = CSTextGameObject.ReplaceBreakCode( mMissionUserInfo.mTitle, true, 24 );
		CSTextGameObject.UpdateText( mGameObjectInfoDic[ UIMission.ETitle ], title );
	}
	// ミッション報酬備考
	public void UpDateRewardComment()
	{
		CSTextGameObject.UpdateText( mGameObjectInfoDic[ UIMission.EReword ], mMissionUserInfo.mRewardComment );
	}
	// ミッション達成状況
	public void UpDatePercentComplete()
	{
		int percentComplete;
		// A required count of zero shows 0% instead of dividing by zero.
		if ( mMissionUserInfo.mRequired == 0 )
		{
			percentComplete = 0;
		}
		else
		{
			// For example, 3 done of 4 required gives 3 * 100 / 4 = 75, shown as "75％"; 5 of 4
			// gives 125, which is clamped to 100 below. The cast truncates, so 2 of 3 gives 66.
			percentComplete = (int)((float)mMissionUserInfo.mRequiredCount * 100 / mMissionUserInfo.mRequired);
			if ( percentComplete > 100 )
			{
				percentComplete = 100;
			}
		}
		CSTextGameObject.UpdateText( mGameObjectInfoDic[ UIMission.EGuage ], percentComplete.ToString() + "％" );
	}
	// 受注可能のマスクを表示
	public void UpdateMissionSelect()
	{
		bool active = false;
		// Across these three methods exactly one mask shows, for the able, requesting or complete
		// state; any other state, such as unknown, hides all three.
		if ( mMissionUserInfo.mMissionState == MissionStateType.able )		{ active = true; }
		
		CSGameObject.SetActive( mGameObjectInfoDic[ UIMission.ESelect ].mGameObject, active );
	}
	// 受注中のマスクを表示
	public void UpdateRequesting()
	{
		bool active = false;
		if ( mMissionUserInfo.mMissionState == MissionStateType.requesting )	{ active = true; }
		
		CSGameObject.SetActive( mGameObjectInfoDic[ UIMission.ERequesting ].mGameObject, active );
	}
	// 完了受領のマスクを表示
	public void UpdateCompleteReceipt()
	{
		bool active = false;
		if ( mMissionUserInfo.mMissionState == MissionStateType.complete )	{ active = true; }
		
		CSGameObject.SetActive( mGameObjectInfoDic[ UIMission.EReceipt ].mGameObject, active );
	}
		
		
	//========================================
	// 空のミッション
	//========================================
	// 空のミッション画像を表示
	public void SetEmptyFrame()
	{
		// QuestSetの最初のオブジェクトの親が見えていないかもしれないので親を見えるようにする
		if ( mGameObjectInfoList[ 0 ].mGameObject.transform.parent == null )
		{
			// Without a parent there is nothing to hide, so the entry is left as it is.
			return;
		}

		// 全てのオブジェクトを非表示にし、最初のオブジェクトの親だけ見えるようにする
		CSGameObject.SetActiveAll( mGameObjectInfoList[ 0 ].mGameObject.transform.parent.gameObject, false );

		// Only the parent is reactivated after the whole tree was hidden, so it shows as the empty
		// frame while its children stay as SetActiveAll left them.
		CSGameObject.SetActive( mGameObjectInfoList[ 0 ].mGameObject.transform.parent.gameObject, true );
	}


	// 空のミッション画像を削除
	public void DeleteAllEmptyFrame()
	{
	}

	
	//========================================
	// タップ時の動き
	//========================================
	// ミッション受注画面表示
	public void TapAction( GameObject gameObject )
	{
		// Taps on empty entries are ignored.
		if ( mMissionUserInfo.mMissionID <= 0 )
		{
			return;
		}

		if ( mMissionUserInfo.mMissionState == MissionStateType.able )
		{
			CSSound.MissionStartSEPlay();
			
			// Stored before the confirmation box opens, so TapActionCallback can find this mission
			// once the player confirms.
			mLastSelectedMissionID = mMissionUserInfo.mMissionID;

			( CSMessageBox.mMessageBoxDic[ TransitionID.messageBox ] as CSGeneralMessageBox ).View( CSBaseParam.mMessageBoxInfo, 29 );
		}
		else if ( mMissionUserInfo.mMissionState == MissionStateType.complete )
		{
			// Rewards are collected through the mission list screen, the obtained item is shown
			// from the tapped object, then the list screen is reloaded. A requesting mission
			// matches neither branch, so tapping it does nothing.
			CSSound.GreatSuccessSEPlay();
			( CSCommonScreen.mCommonScreenDic[ TransitionID.missionList ] as CSMissionListScreen ).GetCompleteItem( mMissionUserInfo.mMissionID );
			DropItemInfo.ViewNextGetItem( gameObject );

			// 完了受領時はとりあえずミッション一覧に遷移して終わりにしておく
			CSTransit.Transition( TransitionID.missionList );
		}
	}
	// 受理確認ボックスのOK時の動き
	public void TapActionCallback( GameObject gameObject )
	{
		MissionUserInfo missionUserInfo = new MissionUserInfo();
		// Depends on mLastSelectedMissionID, which holds whichever mission TapAction handled last
		// on any instance.
		missionUserInfo = missionUserInfo.GetNewMissionUserInfo( CSBaseParam.mMissionUserInfo, mLastSelectedMissionID );
		
		// ミッションのトランザクション状態を受注中にする
		missionUserInfo.mMissionState = MissionStateType.requesting;
		
		CSTransit.Transition( TransitionID.missionList );
	}
}
