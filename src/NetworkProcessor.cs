/*
 * Wraps each server call in a coroutine that callers can yield on. Each method clears its own
 * result field, starts the WebAPI request with a callback that stores the reply in that field,
 * then yields one frame at a time until the field is non-null, after which the caller reads the
 * reply through the matching property. Most requests take the user ID and password from
 * App.Instance.PlayData.Info. The first component to wake registers itself as the shared Instance.
 * Each call kind owns one field, so two overlapping runs of the same coroutine write to the same
 * field, and the first reply ends both waits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;


/// <summary>
/// 通信プロセッサー
/// </summary>
public class NetworkProcessor : MonoBehaviour
{
	/// <summary>
	/// 自分WK
	/// </summary>
	static
	private NetworkProcessor        s_Instance = null;
	/// <summary>
	/// Stays null until some component's Awake runs, so callers that read Instance earlier get
	/// null.
	/// </summary>
	public static NetworkProcessor Instance{ get{ return s_Instance; } }



	/// <summary>
	/// Appバージョンゲットリザルト
	/// </summary>
	private WebAPI.ApiVersionResult m_AppVersionResult                 = null;
	
	/// <summary>
	/// ユーザーアクティブステータスゲットリザルト
	/// </summary>
	private WebAPI.ApiUserActiveStatusResult m_UserActiveStatusResult  = null;

	/// <summary>
	/// ユーザーレジストリザルト
	/// </summary>
	private WebAPI.ApiUserRegistResult m_UserRegistResult              = null;

	/// <summary>
	/// プレイデータ送信リザルト
	/// </summary>
	private WebAPI.ApiResult m_SendPlayDataResult                      = null;

	/// <summary>
	/// 支払いのリザルト
	/// </summary>
	private WebAPI.ApiBillingPaidResult m_PaidResult                   = null;

	/// <summary>
	/// キャンセルチェンジターミナルのリザルト
	/// </summary>
	private WebAPI.ApiResult m_CancelChangeTerminalResult              = null;

	/// <summary>
	/// コンプリートチェンジターミナルのリザルト
	/// </summary>
	private WebAPI.ApiResult m_CompleteChangeTerminalResult            = null;
	
	/// <summary>
    /// セーブプレイのリザルト
    /// </summary>
	private WebAPI.ApiPlaydataSaveResult m_SavePlayDataResult          = null;

	/// <summary>
	/// ロードプレイのリザルト
	/// </summary>
	private WebAPI.ApiPlaydataLoadResult m_LoadPlayDataResult          = null;

	/// <summary>
	/// _チェックプレゼントのリザルト
	/// </summary>
	private WebAPI.ApiCheckPresentResult m_CheckPresentResult          = null;



	/// <summary>
	/// Appバージョンリザルトのアクセサ
	/// </summary>
	public WebAPI.ApiVersionResult AppVersionResult{ get{ return m_AppVersionResult; } }
	
	/// <summary>
	/// ユーザーアクティブステータスリザルトのアクセサ
	/// </summary>
	public WebAPI.ApiUserActiveStatusResult UserActiveStatusResult{ get{ return m_UserActiveStatusResult; } }

	/// <summary>
	/// ユーザーレジストリザルトのアクセサ
	/// </summary>
	public WebAPI.ApiUserRegistResult UserRegistResult{ get{ return m_UserRegistResult; } }

	/// <summary>
	/// プレイデータ送信リザルトのアクセサ
	/// </summary>
	public WebAPI.ApiResult SendPlayDataResult{ get{ return m_SendPlayDataResult; } }

	/// <summary>
	/// 支払いのリザルトのアクセサ
	/// </summary>
	public WebAPI.ApiBillingPaidResult PaidResult{ get{ return m_PaidResult; } }

	/// <summary>
	/// キャンセルチェンジターミナルのリザルトのアクセサ
	/// </summary>
	public WebAPI.ApiResult CancelChangeTerminalResult{ get{ return m_CancelChangeTerminalResult; } }

	/// <summary>
	/// コンプリートチェンジターミナルのリザルトのアクセサ
	/// </summary>
	public WebAPI.ApiResult CompleteChangeTerminalResult{ get{ return m_CompleteChangeTerminalResult; } }

	/// <summary>
	/// セーブプレイのリザルトのアクセサ
	/// </summary>
	public WebAPI.ApiPlaydataSaveResult SavePlayDataResult{ get{ return m_SavePlayDataResult; } }

	/// <summary>
	/// ロードプレイのリザルトのアクセサ
	/// </summary>
	public WebAPI.ApiPlaydataLoadResult LoadPlayDataResult{ get{ return m_LoadPlayDataResult; } }

	/// <summary>
	/// _チェックプレゼントのリザルトのアクセサ
	/// </summary>
	public WebAPI.ApiCheckPresentResult CheckPresentResult{ get{ return m_CheckPresentResult; } }



	/// <summary>
	/// 起動時
	/// </summary>
	private void Awake()
	{
		// The first instance to wake wins, and later copies remove themselves so Instance keeps
		// pointing at one component.
		if(s_Instance == null)
		{
			s_Instance = this;
		}
		else
		{
			// Destroys only this component, not its GameObject, so other components on the
			// duplicate's object keep running.
			Object.Destroy( this );
		}
	}
	
	/// <summary>
	/// 破棄時
	/// </summary>
	private void OnDestroy()
	{
		// The identity check keeps a destroyed duplicate from clearing the reference held by the
		// live instance.
		if( s_Instance == this ) s_Instance = null;
	}



	/// <summary>
	/// AppのVersionを受け取る
	/// </summary>
	public IEnumerator GetAppVersionCoroutine()
	{
		// Clearing first is what makes the wait below meaningful: a result left over from an
		// earlier call would end the loop at once, and the caller would read stale data. Every
		// coroutine here follows the same pattern.
		m_AppVersionResult = null;

		WebAPI.GetVersion( ( result ) =>
		{
			m_AppVersionResult = result;
		} );

		// Resumes once per frame until the callback has stored a reply; the coroutine has no
		// timeout of its own.
		while( m_AppVersionResult == null )
		{
			yield return null;
		}
	}



	/// <summary>
	/// ユーザーを登録
	/// </summary>
	public IEnumerator RegistUserCoroutine()
	{
		m_UserRegistResult = null;

		WebAPI.RegistUser( ( result ) =>
		{
			m_UserRegistResult = result;
		} );

		while( m_UserRegistResult == null )
		{
			yield return null;
		}
	}

	/// <summary>
	/// ユーザーアクティブステータスを受け取る
	/// </summary>
	public IEnumerator GetUserStatusCoroutine()
	{
		m_UserActiveStatusResult = null;

		// Credentials are read from the current play data when the call starts, so App.Instance
		// and its PlayData must already be set up before this coroutine runs.
		WebAPI.GetUserActiveStatus( App.Instance.PlayData.Info.UserID, App.Instance.PlayData.Info.UserPW, ( result ) =>
		{
			m_UserActiveStatusResult = result;
		} );

		while( m_UserActiveStatusResult == null )
		{
			yield return null;
		}
	}



	/// <summary>
	/// プレイデータを送信
	/// </summary>
	public IEnumerator SendPlayDataCoroutine()
	{
		m_SendPlayDataResult = null;


		var playData   = App.Instance.PlayData;		// プレイデータをセットし、
		var param      = new WebAPI.ApiPlaydataUpdateParam();	// パラムをnewして、
		param.userID   = playData.Info.UserID;
		param.password = playData.Info.UserPW;

		// oldUserID が空なら"0"
		param.oldUserID = playData.Info.OldUserID;
		// A null value is treated the same as an empty one.
		if (string.IsNullOrEmpty (param.oldUserID))
			param.oldUserID = "0";


		param.nickName     = playData.Name;
		param.level        = playData.Lv;
		param.unitCount    = playData.Units.Length;
		param.weponCount   = playData.GetEquipCount();
		param.elementCount = 0;
		// Adds the counts of item IDs 111 through 116 (i runs from 0 to 5) into one total.
		for( int i = 0; i < 6; i++ )
		{
			param.elementCount += App.Instance.PlayData.GetItemCount((uint)(111+i));
		}
		param.gold              = App.Instance.PlayData.GetItemCount(101);
		param.currentStage      = playData.Info.LastPlayScenarioName;
		param.playTime          = (float)playData.Info.PlayTime;
		param.storyCount        = playData.Info.ScenarioPlayCount;
		param.searchCount       = playData.Info.SearchPlayCount;
		param.battleCount       = playData.Info.BattlePlayCount;
		// Each TenCount is weighted by 11 before being added to the single count. For example, 3
		// single draws and 2 TenCount runs give 3 + 2 * 11 = 25.
		param.normalGachaCount  = playData.Info.GachaN_Count + playData.Info.GachaN_TenCount * 11;
		param.rareGachaCount    = playData.Info.GachaR_Count + playData.Info.GachaR_TenCount * 11;
		param.eventGachaCount   = playData.Info.GachaE_Count + playData.Info.GachaE_TenCount * 11;
		param.unitPowerUpCount  = playData.Info.UnitPowerupCount;
		param.unitEvolutionCount= playData.Info.UnitEvolutionCount;
		param.weponCreationCount= playData.Info.EquipCreateCount;
		param.unitDestructCount = playData.Info.UnitRemoveCount;
		param.weponDestructCount= playData.Info.EquipRemoveCount;
		
		WebAPI.UpdatePlayData( param, ( result ) =>
		{
			m_SendPlayDataResult = result;
		} );

		while( m_SendPlayDataResult == null )
		{
			yield return null;
		}
	}



	/// <summary>
	/// ビリングの支払い
	/// </summary>
	public IEnumerator PaidCoroutine( int itemID, int itemCount, int cost, int coinCount )
	{
		m_PaidResult = null;
		
		var info = App.Instance.PlayData.Info;

		// Item, amount, cost and coin values pass through unchanged; the server's answer is
		// readable from PaidResult once the loop ends.
		WebAPI.Paid( info.UserID, info.UserPW, itemID, itemCount, cost, coinCount, ( result ) =>
		{
			m_PaidResult = result;
		} );

		while( m_PaidResult == null )
		{
			yield return null;
		}
	}



	/// <summary>
	/// ターミナル変更をキャンセル
	/// </summary>
	public IEnumerator CancelChangeTerminalCoroutine()
	{
		m_CancelChangeTerminalResult = null;

		var info = App.Instance.PlayData.Info;

		WebAPI.CancelChangeTerminal( info.UserID, info.UserPW, ( result ) =>
		{
			m_CancelChangeTerminalResult = result;
		} );

		while( m_CancelChangeTerminalResult == null )
		{
			yield return null;
		}
	}

	/// <summary>
	/// ターミナル変更を完了
	/// </summary>
	public IEnumerator CompleteChangeTerminalCoroutine( string uid, string pw )
	{
		m_CompleteChangeTerminalResult = null;

        // Unlike the other calls, the credentials come from the caller rather than the stored play
        // data, so values other than the local ID and password can be passed.
        WebAPI.CompleteChangeTerminal(uid, pw, (result) =>
        {
            m_CompleteChangeTerminalResult = result;
        });

		while( m_CompleteChangeTerminalResult == null )
		{
			yield return null;
		}
	}



	/// <summary>
	/// プレイデータを保存
	/// </summary>
	public IEnumerator SavePlayDataCoroutine( string dir, bool changeTerminalMode )
	{
		m_SavePlayDataResult = null;

		var info = App.Instance.PlayData.Info;

		// changeTerminalMode and dir are forwarded as given, and the stored user ID and password
		// identify the save.
		WebAPI.SavePlayData( info.UserID, info.UserPW, changeTerminalMode, dir, ( result ) =>
		{
			m_SavePlayDataResult = result;
		} );

		while( m_SavePlayDataResult == null )
		{
			yield return null;
		}
	}

	/// <summary>
	/// プレイデータを取得
	/// </summary>
	public IEnumerator LoadPlayDataCoroutine( string hash )
	{
		m_LoadPlayDataResult = null;

		var info = App.Instance.PlayData.Info;

		// This callback moves the downloaded files before publishing the reply, so a caller that
		// sees LoadPlayDataResult non-null already gets local paths.
		WebAPI.LoadPlayData( hash, false, ( result ) =>
		{
			try
			{
				string path = App.Instance.SAVEDATA_DIRECTORYNAME;

				// Each reported file is copied into the save-data directory under its bare file
				// name. For example, a reply path ending in x/data.bin becomes
				// SAVEDATA_DIRECTORYNAME + "/data.bin".
				for( int i = 0; i < result.files.Length; i ++ )
				{
					string filename = Path.GetFileName( result.files[ i ] );
					
					filename = path + "/" + filename;

					// Overwrite is true, so an existing file with the same name in the save
					// directory is replaced.
					File.Copy( result.files[ i ], filename, true );

					// Rewriting the entry makes later readers of the result open the copied file
					// rather than the downloaded one.
					result.files[ i ] = filename;
				}
			}
			catch
			{
				// Any exception, such as a null files array or an I/O error, turns the reply into
				// status 1. Files copied before the failure stay copied, and their entries keep
				// the new paths.
				result.status = 1;
			}
			

			// Stored outside the try block so the waiting loop ends even when copying failed.
			m_LoadPlayDataResult = result;
		} );

		while( m_LoadPlayDataResult == null )
		{
			yield return null;
		}
	}



	/// <summary>
	/// プレゼントをチェック
	/// </summary>
	public IEnumerator CheckPresentCoroutine( int[] gotPresents )
	{
		m_CheckPresentResult = null;
		
		var info = App.Instance.PlayData.Info;

		// gotPresents goes to the server unchanged along with the stored credentials.
		WebAPI.CheckPresent( info.UserID, info.UserPW, gotPresents, ( result ) =>
		{
			m_CheckPresentResult = result;
		} );

		while( m_CheckPresentResult == null )
		{
			yield return null;
		}
	}
}
