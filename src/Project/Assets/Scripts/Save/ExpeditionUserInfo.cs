/*
 * Tracks the player's progress on each expedition, keyed by expedition ID. To the master fields it
 * adds a state from ExpeditionStateType, a completion time, a team ID and a completion count.
 * CreateExpeditionUserInfo reads tab-separated rows and merges each one with its master record
 * from the base dictionary; it seeds a single expedition-1 entry when the file is empty.
 * SaveExpeditionUserInfo writes the same five columns back in a form the loader parses again. The
 * lookup helpers differ on a miss: GetExpeditionUserInfo returns null, while the index lookup and
 * GetNewExpeditionUserInfo create and register a fresh entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

///-----------------------------
///遠征状況
public enum ExpeditionStateType : int
{
	///不明
	unknown		=	0,
	///遠征可能
	able		=	1,
	///遠征不可能
	unable		=	2,
	///遠征完了
	complete	=	3,
	///遠征中
	progress	=	4,
	///遠征中（時間経過はチェックしない）
	progress2	=	5,
	///遠征中
	expediting	=	6,
	///遠征失敗
	miss		=	7,
	///解放済み(遠征可能待ち)
	ableStandby	=	8,
	///空
	empty		=	9,
}

/// <summary>
/// Each instance merges one master expedition with the player's state for it.
/// </summary>
public class ExpeditionUserInfo :
	ExpeditionBaseInfo
{

	///-----------------------------
	//遠征の状態
	public	ExpeditionStateType		mExpeditionState	{get;set;}
	//遠征の動作完了時刻
	public	DateTime			mCompleteDateTime	{get;set;}
	//遠征の部隊ＩＤ
	public	int					mTeamID				{get;set;}
	//遠征の完了回数
	public	int					mCompleteCount		{get;set;}

	///-----------------------------
	///  遠征ユーザーデータの読み込み処理を行う.
	///
	///  @param expeditionUserInfo 遠征情報が代入される変数.
	///  @param expeditionBaseInfo 遠征のベース情報.
	///  @param filename 遠征情報が格納されているファイルの場所をフルパスで入力する.
	///  @return 読み込んだ件数.
	///-----------------------------
	public int CreateExpeditionUserInfo(
		Dictionary<int, ExpeditionUserInfo> expeditionUserInfo,
		Dictionary<int, ExpeditionBaseInfo> expeditionBaseInfo,
		string filename )
	{
		//=============================
		///データの読込。
		var	expeditionUserInfoText	= new List<string>();
		// The rows are parsed from the list this call fills; an empty list triggers the default
		// entry below.
		CSFile.TextLoadRequest(expeditionUserInfoText, filename);
		//=============================
		//-----------------------------
		///データの検査。
		if( expeditionUserInfoText.Count <= 0)
		{
			///-----------------------------
			///雛形を読みこんどく。

			//遠征
			var	expeditionUser			= new ExpeditionUserInfo();
			// With no saved rows, expedition 1 is seeded as able, with team 0, a DateTime.MinValue
			// completion time and a completion count left at 0, and 1 is returned as the count.
			var	expeditionBase			= new ExpeditionBaseInfo();
			//遠征ＩＤ
			expeditionUser.mExpeditionID		= 1;
			// The master record is looked up and copied in, so the base dictionary must be loaded
			// before this method runs.
			expeditionBase.CopyExpeditionBaseInfo(expeditionUser, 
				expeditionBase.GetExpeditionBaseInfo(expeditionBaseInfo, expeditionUser.mExpeditionID)
			);
			//完了時刻
			expeditionUser.mCompleteDateTime	= new DateTime();
			//部隊ＩＤ
			expeditionUser.mTeamID				= 0;
			//状態
			expeditionUser.mExpeditionState		= ExpeditionStateType.able;
			expeditionUserInfo[expeditionUser.mExpeditionID]	= expeditionUser;
			//-----------------------------
			return 1;
		}
		//-----------------------------
		//遠征データを所得
		for( int i = 0, limit = expeditionUserInfoText.Count; i < limit; i++)
		{	var	stArrayData	= expeditionUserInfoText[i].Split('\t');
			//-----------------------------
			//遠征データ
			var	expeditionUser			= new ExpeditionUserInfo();
			// Each row holds the expedition ID, state, completion time, team ID and completion
			// count, in that order. The state goes through Enum.Parse, which accepts the member
			// names the save writes, such as progress, as well as numeric text. The count returned
			// is the number of rows, so repeated IDs collapse into one entry.
			var	expeditionBase			= new ExpeditionBaseInfo();
			//遠征ＩＤ
			expeditionUser.mExpeditionID		= int.Parse( stArrayData[0]);
			expeditionBase.CopyExpeditionBaseInfo(expeditionUser, 
				expeditionBase.GetExpeditionBaseInfo(expeditionBaseInfo, expeditionUser.mExpeditionID)
			);
			//状態
			expeditionUser.mExpeditionState		= (ExpeditionStateType)Enum.Parse( typeof(ExpeditionStateType), stArrayData[1]);
			//完了時刻
			expeditionUser.mCompleteDateTime	= DateTime.Parse( stArrayData[2] );
			//部隊ＩＤ
			expeditionUser.mTeamID				= int.Parse( stArrayData[3]);
			//遠征の完了回数
			expeditionUser.mCompleteCount		= int.Parse( stArrayData[4]);
			//-----------------------------
			///管理用辞書へ追加
			expeditionUserInfo[expeditionUser.mExpeditionID]	= expeditionUser;
		}
		//-----------------------------
		return expeditionUserInfoText.Count;
	}
	
	///-----------------------------
	///  遠征ユーザーデータの書き込み処理を行う.
	///
	///  @param expeditionUserInfo 書き込む遠征情報.
	///  @param filename 遠征情報を格納するファイルの場所をフルパスで入力する.
	///  @return なし.
	///-----------------------------
	public void SaveExpeditionUserInfo( Dictionary<int, ExpeditionUserInfo>	expeditionUserInfo, string filename )
	{
		//-----------------------------
		string	buffer	= string.Empty;
		///-----------------------------
		///書き込みデータ生成。
		foreach( var data in	expeditionUserInfo.Values)
		{
			//遠征ＩＤ
			buffer	+=	data.mExpeditionID		+	"\t";
			//状態
			buffer	+=	data.mExpeditionState	+	"\t";
			//完了時刻
			buffer	+=	data.mCompleteDateTime.ToString("s")	+	"\t";
			//部隊ＩＤ
			buffer	+=	data.mTeamID			+	"\t";
			//遠征の完了回数
			buffer	+=	data.mCompleteCount		+	"\n";
		}
		//-----------------------------
		CSFile.FileWrite(
			System.Text.Encoding.UTF8.GetBytes(buffer),
			filename
		);
	}
	
	///-----------------------------
	///  遠征ユーザー構造体のコピー処理を行う.
	///  @param destination コピー先.
	///  @param sourse コピー元.
	///  @return なし.
	///-----------------------------
	public void
	CopyExpeditionUserInfo( ExpeditionUserInfo destination, ExpeditionUserInfo source )
	{
		//-----------------------------
		///詳細エラー処理
		//関数の入口チェック
		if( destination == null || source == null )
		{
			// A null argument is reported and nothing is copied.
			CSBaseParam.mCSError.ErrorMessage("argument is null.");
			return;
		}
		//-----------------------------
		destination.CopyExpeditionBaseInfo(destination, source);
		// Master fields are copied first, then the four progress fields.
		destination.mExpeditionState		    = source.mExpeditionState;
		destination.mCompleteDateTime	    = source.mCompleteDateTime;
		destination.mTeamID				        = source.mTeamID;
		destination.mCompleteCount			    = source.mCompleteCount;
	}
	///-----------------------------
	///  expeditionUserInfoから遠征情報のインデックスを取得する。
	///
	///  @param expeditionID 取得するＩＤ値。
	///  @return インデックス。見つからなければ新規作成した情報のインデックス。
	///-----------------------------
	public int
	GetExpeditionUserInfoIndex( List<ExpeditionUserInfo>	expeditionUserInfo, int expeditionID )
	{
		///-----------------------------
		///リストからデータを検索。
		for( int i = 0, limit = expeditionUserInfo.Count; i < limit; i++)
		{
			// Linear scan by expedition ID; unlike the other index lookups, a miss does not return
			// -1.
			if( expeditionUserInfo[i].mExpeditionID == expeditionID)
			{
				///-----------------------------
				///  データを発見したら、処理を抜ける。
				return i;
			}
		}
		//-----------------------------
		//詳細エラー処理
		CSBaseParam.mCSError.ErrorMessage(
			"expeditionUserIDに対するexpeditionUserInfoが見つからなかった.");
		//新規作成でごまかしておく
		//遠征
		var	expeditionUser			= new ExpeditionUserInfo();
		// On a miss an error is still reported. A new entry is then built in the unknown state,
		// with team 0 and count 0, taking its master data from the global
		// CSBaseParam.mExpeditionBaseInfo.
		var	expeditionBase			= new ExpeditionBaseInfo();
		//遠征ＩＤ
		expeditionUser.mExpeditionID		= expeditionID;
		expeditionBase.CopyExpeditionBaseInfo(expeditionUser, 
			expeditionBase.GetExpeditionBaseInfo(CSBaseParam.mExpeditionBaseInfo, expeditionUser.mExpeditionID)
		);
		//遠征の状態
		expeditionUser.mExpeditionState		= ExpeditionStateType.unknown;
		//完了時刻
		expeditionUser.mCompleteDateTime	= new DateTime();
		//部隊ＩＤ
		expeditionUser.mTeamID				= 0;
		//遠征の完了回数
		expeditionUser.mCompleteCount		= 0;
		// The new entry is appended, so the returned index is the last one: a list of 5 after the
		// add gives 4.
		expeditionUserInfo.Add(expeditionUser);
		return expeditionUserInfo.Count-1;
	}
	///-----------------------------
	///  expeditionUserInfoから遠征情報を取得する。
	///
	///  @param expeditionID 取得するＩＤ値。
	///  @return 遠征情報。見つからなければnull。
	///-----------------------------
	public ExpeditionUserInfo
	GetExpeditionUserInfo( Dictionary<int, ExpeditionUserInfo> expeditionUserInfo, int	expeditionID )
	{
		//-----------------------------
		///辞書情報を返す。
		if( expeditionUserInfo.ContainsKey(expeditionID) == true)
		{
			return	expeditionUserInfo[expeditionID];
		}
		//-----------------------------
		//詳細エラー処理
		CSBaseParam.mCSError.ErrorMessage(
			"expeditionIDに対するexpeditionUserInfoが見つからなかった.");
		// A miss reports an error and returns null without creating anything.
		return null;
	}
	///-----------------------------
	///  新しい遠征ユーザー情報を取得する。
	///
	///  @param expeditionID 取得するＩＤ値。
	///  @return 遠征ユーザー情報。
	///-----------------------------
	public ExpeditionUserInfo
	GetNewExpeditionUserInfo(Dictionary<int, ExpeditionUserInfo> expeditionUserInfo, int	expeditionID )
	{
		//-----------------------------
		///既に存在すれば辞書情報を返す。
		if( expeditionUserInfo.ContainsKey(expeditionID) == true)
		{
			// An existing entry is returned as is, so repeated calls never reset its state.
			return	expeditionUserInfo[expeditionID];
		}
		//-----------------------------
		///新規作成
		var	tmpEU			= new ExpeditionUserInfo();
		//遠征のＩＤ
		tmpEU.mExpeditionID		= expeditionID;
		//遠征の状態
		tmpEU.mExpeditionState		= ExpeditionStateType.unknown;
		//完了時刻
		tmpEU.mCompleteDateTime	    = new DateTime();
		//部隊ＩＤ
		tmpEU.mTeamID				= 0;
		//遠征の完了回数
		tmpEU.mCompleteCount		= 0;
		//-----------------------------
		//遠征ユーザー情報を登録
		expeditionUserInfo[tmpEU.mExpeditionID]		= tmpEU;
		//-----------------------------
		//遠征のベース情報を取得
		var tmpEB = new ExpeditionBaseInfo();
		// The entry is stored before its master fields are filled. When the ID has no master
		// record, the lookup reports an error and the entry keeps only its ID and default values.
		tmpEB = tmpEB.GetExpeditionBaseInfo(CSBaseParam.mExpeditionBaseInfo, expeditionID);
		if(tmpEB != null)
		{
			tmpEB.CopyExpeditionBaseInfo(tmpEU, tmpEB);
		}
		// Returns the same object that was stored, now carrying the master fields when they
		// existed.
		return expeditionUserInfo[tmpEU.mExpeditionID];
	}
}
