/*
 * Interprets one line of a scenario script held in a CSMessage: the constructor matches the line's
 * "#name(" prefix against a table of static handlers and runs the matching one. Each handler reads
 * its arguments with GetParam, which returns every parenthesised group on the line. Branching
 * commands move the read position by rewriting csMessage.mMessageIndex, mostly through
 * SetMessageIndex, which searches for "#label(" lines. Other handlers write shared static state in
 * CSBaseParam or the ADV and battle screens, often followed by a save to a user data file. Setting
 * mMessageIndex to mMessageIndexCount is the end-of-script marker used by the scenario, exit, home
 * and battle commands.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// シナリオコマンドクラス
/// </summary>
public class ScenarioCommand
{
	/// <summary>
	/// 「シナリオコマンド」辞書
	/// </summary>
	public Dictionary< string, Action<CSMessage> > CommandDictionary;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	public ScenarioCommand(CSMessage csMessage)
	{
		// 「シナリオコマンド」辞書 登録
		CommandDictionary = new Dictionary< string, Action<CSMessage> >() {
			// シナリオ
			{ "scenario"   , ScenarioAction    },
			// 終了
			{ "exit"       , ExitAction        },
			// 条件分岐
			{ "if"          , IfAction            },
			// ラベル
			{ "label"   , LabelAction        },
			// 指定ラベルへ移動
			{ "goto"     , GotoAction          },
			// マップ移動
			{ "movemap"  , MoveMapAction       },
			// ホーム移動
			{ "movehome" , MoveHomeAction      },
			// バトル
			{ "battle"      , BattleAction       },
			// 戦闘結果分岐
			{ "lastbattle", LastBattleResult   },
			// ランダム分岐
			{ "rand"       , RandAction        },
			// 変数設定
			{ "setparam",    SetParamAction    },
			// 変数取得
			{ "getparam",    GetParamAction    },
			// メッセージウィンドウ
			{ "meswindow",   MessageWindowAction },
			// 名前
			{ "name",        NameAction },
			// キャラクター
			{ "chara",       CharaAction },
			// 背景
			{ "bkimage",     BackgroundImage },
			// 詳細画像
			{ "img",         ADVDetail },
			// 方向状態
			{ "direction",   UpdateDirectState },
			// スポット状態
			{ "spot",        UpdateSpotState },
			// BGM再生
			{ "bgm",         PlayBGM },
			// SE再生
			{ "se",          PlaySE },
			// チャプター
			{ "chapter",     Chapter },
			// チャプター開放
			{ "complete",    ChapterComplete },
			// エリア
			{ "area",        Area },
			// アイテム
			{ "item",        Item },
			// ブレークポイント(バトル再開地点)
			{ "bp",          BreakPoint },
			// コメント
			{ string.Empty , CommentAction     },
		};

		// Each table key k is tested as the prefix "#k(" on the current line. Because every prefix
		// ends with "(", no two entries can match the same line, so the order in which the
		// dictionary is walked does not change the result. The empty key gives "#(", which routes
		// such lines to CommentAction, and "#label(" lines reach the empty LabelAction because
		// labels are only searched for by SetMessageIndex. The match here is case-sensitive.
		string tmpMessage = string.Empty;

		// メッセージ インデックス位置のメッセージ解析
		foreach(KeyValuePair< string, Action<CSMessage> > keyValue in CommandDictionary)
		{
			// Spaces and carriage returns are stripped before comparing, so "# goto ( L1 )"
			// matches the "goto" entry the same way as "#goto(L1)".
			tmpMessage
			= csMessage.mMessage[csMessage.mMessageIndex]
				.Replace(" ", string.Empty)
				.Replace("\r", string.Empty);
			
			// The line must be strictly longer than the prefix, so a bare "#exit(" with nothing
			// after it matches no entry and falls through to the error report, while "#exit()"
			// matches.
			if(tmpMessage.Length > ("#" + keyValue.Key + "(").Length
			   && "#" + keyValue.Key + "(" == tmpMessage.Substring(0, ("#" + keyValue.Key + "(").Length))
			{
				// 「コマンド」アクション
				keyValue.Value(csMessage);
				// Returning here skips the "no command" error below, which is reached only when no
				// entry matched.
				return;
			}
		}

		// 「コマンド」アクション
		CSBaseParam.mCSError.ErrorMessage("コマンドが無かった.");
	}

	/// <summary>
	/// 「シナリオ」アクション
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	public static void ScenarioAction(CSMessage csMessage)
	{
		// Scans the whole script for a "#scenario(...)" block whose first group equals the current
		// area and spot, and starts reading there; if none matches, the script ends.
		List<string> patameterList = new List<string>( 1 );

		// 検索する「次のスポット ：ID」文字列がシナリオの最後まで走査
		for(int i = 0, max = csMessage.mMessageIndexCount; i < max; i++)
		{
			// Lines are normalised the same way as in the constructor so that spacing in the
			// script does not affect the search.
			string tmpMessage
			= csMessage.mMessage[i]
				.Replace(" ", string.Empty)
					.Replace("\r", string.Empty);
			
			// Only the first ten characters, the length of "#scenario(", are kept and lowercased,
			// so "#Scenario(" also matches; shorter lines are compared unchanged and cannot match.
			if(tmpMessage.Length > "#scenario(".Length)
			{
				tmpMessage = tmpMessage.Substring(0, "#scenario(".Length).ToLowerInvariant();
			}
			
			if(tmpMessage == "#scenario(")
			{
				// The list is reused across lines, so it is cleared before each parse to keep
				// groups from an earlier line out of index 0.
				patameterList.Clear();
				//「パラメーター」取得処理
				GetParam(csMessage.mMessage[i], patameterList);
				// 「シナリオコマンド」の「パラメーター」と「MapアセットID / 次のスポットID」が一致を確認
				if(patameterList[0] ==
					(CSBaseParam.mMapAreaID + ":" + CSBaseParam.mMapSpotID.ToString("D3")))
				{
					// 「メッセージ」 切り取り
					csMessage.mMessageIndex = i;
					// mMessageIndex is left on the "#scenario(" line itself. The expected key is
					// area ID, colon, then the spot ID padded to three digits; for area 12 and
					// spot 5 that is "12:005", so a script must write "#scenario(12:005)".
					return;
				}
			}// if
		}// for
		//「メッセージ」 切り取り
		csMessage.mMessageIndex = csMessage.mMessageIndexCount;
	} // func ScenarioAction

	/// <summary>
	/// 「終了」アクション
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	public static void ExitAction(CSMessage csMessage)
	{
		// mMessageIndexCount is the end-of-script marker, so this stops the scenario at once.
		csMessage.mMessageIndex = csMessage.mMessageIndexCount;
	}

	/// <summary>
	/// 「分岐」(条件分岐)
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	public static void IfAction(CSMessage csMessage)
	{
		// Reads the current line again because the constructor passes only the CSMessage, not the
		// matched text.
		string parameter = csMessage.mMessage[csMessage.mMessageIndex];
		// Expected form is "#if(condition)(trueLabel)" or "#if(condition)(trueLabel)(falseLabel)".
		// The condition is evaluated by Node.Parse and Node.Calculate, whose string result must be
		// accepted by Boolean.Parse, such as "True" or "False". With only two groups and a false
		// result, mMessageIndex is left unchanged.
		List<string> patameterList = new List<string>( 3 );

		//「パラメーター」取得処理
		GetParam( parameter, patameterList );

		// 「パラメーターリスト」
		if( patameterList.Count == 0 )																// 特に「パラメーターリスト」要素が無い.
		{
			// Only the empty-list case is reported; a true condition also needs group 1 to exist.
			CSBaseParam.mCSError.ErrorMessage("引数が取得できなかった.");
		}

		// 条件分岐計算
		Node calc = new Node(patameterList[0]
		                     .Replace(" ", string.Empty)
		                     .Replace("\r", string.Empty));
		// 解析
		calc.Parse();
		// 計算
		if(Boolean.Parse(calc.Calculate()))
		{
			// 指定ラベルへ移動
			SetMessageIndex(csMessage, patameterList[1]);
		}
		else if(patameterList.Count == 3)
		{
			// 指定ラベルへ移動
			SetMessageIndex(csMessage, patameterList[2]);
		}
	}

	/// <summary>
	/// 「ラベル」
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	public static void LabelAction(CSMessage csMessage)
	{

	}

	/// <summary>
	/// 「進め」(指定ラベルへ移動)
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	public static void GotoAction(CSMessage csMessage)
	{
		// "#goto(L1)" jumps to the first "#label(L1)" line in the script, searching from its top
		// through SetMessageIndex.
		string parameter = csMessage.mMessage[csMessage.mMessageIndex];
		// Only the first group is used; any extra groups are ignored.
		List<string> patameterList = new List<string>( 1 );
		
		//「パラメーター」取得処理
		GetParam( parameter, patameterList );
		
		// 「パラメーターリスト」
		if( patameterList.Count == 0 )																// 特に「パラメーターリスト」要素が無い.
		{
			// Reported when the line has no complete parenthesised group, for example "#goto("
			// with no closing bracket.
			CSBaseParam.mCSError.ErrorMessage("ラベル名が取得できなかった.");
		}

		// 指定ラベルへ移動
		SetMessageIndex(csMessage, patameterList[0]);
	}

	/// <summary>
	/// 「マップ移動」
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	public static void MoveMapAction(CSMessage csMessage)
	{
		// Sets the current area, and optionally the spot, from "area:spot". These are the values
		// ScenarioAction and BreakPoint later read.
		string parameter = csMessage.mMessage[csMessage.mMessageIndex];
		// For "#movemap(12:5)", mMapAreaID becomes 12 and mMapSpotID becomes 5.
		List<string> patameterList = new List<string>( 1 );
		
		//「パラメーター」取得処理
		GetParam( parameter, patameterList );
		
		// 「パラメーターリスト」
		if( patameterList.Count == 0 )																// 特に「パラメーターリスト」要素が無い.
		{
			// Both parts are parsed with int.Parse, so each must be a plain integer.
			CSBaseParam.mCSError.ErrorMessage("IDが取得できなかった.");
		}
		
		// エリア、スポットID変数に反映
		string[] param = patameterList[0].Replace(" ", string.Empty).Replace("\r", string.Empty).Split(':');
		// Splitting on ':' always yields at least one element, so the area ID is always parsed.
		CSBaseParam.mMapAreaID = int.Parse(param[0]);	
		// With no colon, as in "#movemap(12)", only the area changes and the current spot ID is
		// kept.
		if(param.Length >= 2)
		{
			// Any parts after the second are ignored.
			CSBaseParam.mMapSpotID = int.Parse(param[1]);	
		}
	}

	/// <summary>
	/// 「ホーム移動」
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	public static void MoveHomeAction(CSMessage csMessage)
	{
		//------------------------------
		//  ホーム移動
		//------------------------------
		for (int i = 0, max = CSBaseParam.mTeamUserUUID.Count; i < max; i++) 
		{
			// Takes no arguments. For each team member UUID, looks up the unit and lowers mEnergy
			// by 2, clamped to the range -200 to 0. For example, 0 becomes -2, -10 becomes -12,
			// and -199 becomes -200.
			UnitUserInfo _unitUserInfo = new UnitUserInfo().GetUnitInfo( CSBaseParam.mUnitUserInfo, CSBaseParam.mTeamUserUUID[i]);
			
			// スタミナ削除
			_unitUserInfo.mEnergy = Mathf.Clamp(_unitUserInfo.mEnergy + -2, -200, 0);
			
		}
		(new UnitUserInfo()).SaveUnitUserInfo(CSBaseParam.mUnitUserInfo, "DataFile/User/UnitUserInfo_txt.bytes");
		
		// The unit data is saved before the mission events and the screen change run.
		MissionEvent.MissionEventAction00001(); // ログイン関連のミッション
		// Both mission handlers are called with no arguments, one after the other.
		MissionEvent.MissionEventAction00003(); // ログイン関連のミッション

		// The screen transition is requested before mMessageIndex is moved to the end, which then
		// stops any further lines of this scenario.
		CSTransit.Transition(TransitionID.home);
		//「メッセージ」 切り取り
		csMessage.mMessageIndex = csMessage.mMessageIndexCount;
	} // func MoveHomeAction

	/// <summary>
	/// 「戦闘」
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	public static void BattleAction(CSMessage csMessage)
	{
		// Expected form is "#battle(mapID)(enemyTeamID)(third)". All three groups are read,
		// because each one is copied into the battle screen's parameter list below.
		ScenarioFlagInfo tmpScenarioFlagInfo = new ScenarioFlagInfo();
		
		// インデックス位置の行数取得
		string parameter = csMessage.mMessage[csMessage.mMessageIndex];
		// 「パラメーター」取得
		List<string> patameterList = new List<string>( 1 );
		//「パラメーター」取得処理
		GetParam( parameter, patameterList );
		// 「パラメーターリスト」
		if( patameterList.Count == 0 )																// 特に「パラメーターリスト」要素が無い.
		{
			// Reported when the line has no complete group; index 1 is also read right after this
			// check.
			CSBaseParam.mCSError.ErrorMessage("IDが取得できなかった.");
		}

		// 「エネミーチームID」取得
		if(patameterList[1] == string.Empty)
		{
			// An empty second group, as in "#battle(3)()(x)", means no enemy team and is stored as
			// -1.
			CSBaseParam.mEnemyTeamID = -1;
		}
		else
		{
			// Otherwise the enemy team ID must be an integer.
			CSBaseParam.mEnemyTeamID = int.Parse(patameterList[1]);
		}

		// バトルを終了したシナリオ位置情報保存
		CSMessage.mBattleExitIndex = csMessage.mMessageIndex;
		
		//「メッセージ」 切り取り
		csMessage.mMessageIndex = csMessage.mMessageIndexCount;
		// The current line index is saved in the static CSMessage.mBattleExitIndex before
		// mMessageIndex is overwritten, so the position of the "#battle" line is kept after this
		// scenario stops.
		CSInvestigateMapScreen.mEventCompleteFlag = false;

		// 「戦闘」アクションパラメーター変更
		((CSBattleScreen)CSCommonScreen.mCommonScreenDic[TransitionID.battle]).mBattleActionParam
		=	new List<string>(){ patameterList[0],	// マップID
							    patameterList[1],	// 出現敵ID
							    patameterList[2]};	// あくる日
		
		// 「真ん中下」 エリア「戦闘」 遷移
		CSTransit.Transition(TransitionID.battle);
	}

	/// <summary>
	/// 「戦闘結果分岐」
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	public static void LastBattleResult(CSMessage csMessage)
	{
		// インデックス位置の行数取得
		string parameter = csMessage.mMessage[csMessage.mMessageIndex];
		
		// 「パラメーター」取得
		List<string> patameterList = new List<string>( 1 );
		
		//「パラメーター」取得処理
		GetParam( parameter, patameterList );
		
		// 「パラメーターリスト」
		if( patameterList.Count == 0 )																// 特に「パラメーターリスト」要素が無い.
		{
			CSBaseParam.mCSError.ErrorMessage("IDが取得できなかった.");
		}
		
		// Expected form is "#lastbattle(winLabel)(lostLabel)(drawLabel)". All three groups must
		// exist because each is read while building the map. For example, a draw result with
		// "(W)(L)(D)" jumps to "#label(D)".
		Dictionary<LastBattleResultType, string> tmpLastBattleResult = new Dictionary<LastBattleResultType, string>()
		{
			// 勝利したとき
			{ LastBattleResultType.win,       patameterList[0] },
			// 敗北したとき
			{ LastBattleResultType.lost,      patameterList[1] },
			// 引き分けたとき
			{ LastBattleResultType.draw,      patameterList[2] },
		};
		
		// Selects the label using the result of the last battle stored in
		// CSBaseParam.mLastBattleResult.
		SetMessageIndex(csMessage, tmpLastBattleResult[CSBaseParam.mLastBattleResult]);
	}

	/// <summary>
	/// 「ランダム分岐」
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	public static void RandAction(CSMessage csMessage)
	{
		// Expected form is "#rand(A:B:C)", a colon-separated list of labels in the first group,
		// one of which is chosen at random.
		string parameter = csMessage.mMessage[csMessage.mMessageIndex];
		// Only the first group is used.
		List<string> patameterList = new List<string>( 1 );
		
		//「パラメーター」取得処理
		GetParam( parameter, patameterList );
		
		// 「パラメーターリスト」
		if( patameterList.Count == 0 )																// 特に「パラメーターリスト」要素が無い.
		{
			// Reported when no complete group was found.
			CSBaseParam.mCSError.ErrorMessage("IDが取得できなかった.");
		}
		
		// 分岐するラベルを探す
		string[] patameterListChild
		= patameterList[0]
			.Replace(" ", string.Empty)
			.Replace("\r", string.Empty).Split(':');

		// The integer overload of UnityEngine.Random.Range excludes the upper bound, so with three
		// labels randNum is 0, 1 or 2, each equally likely.
		int randNum = UnityEngine.Random.Range(0, patameterListChild.Length);

		// A label listed twice is picked twice as often.
		SetMessageIndex(csMessage, patameterListChild[randNum]);
	}
	
	/// <summary>
	/// 「変数設定」
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	public static void SetParamAction(CSMessage csMessage)
	{
		// Sets a scenario flag from the first group and saves all flags to the user flag file.
		ScenarioFlagInfo tmpScenarioFlagInfo = new ScenarioFlagInfo();
		
		// インデックス位置の行数取得
		string parameter = csMessage.mMessage[csMessage.mMessageIndex];
		// 「パラメーター」取得
		List<string> patameterList = new List<string>( 1 );
		//「パラメーター」取得処理
		GetParam( parameter, patameterList );
		// 「パラメーターリスト」
		if( patameterList.Count == 0 )																// 特に「パラメーターリスト」要素が無い.
		{
			// Reported when the line has no complete group.
			CSBaseParam.mCSError.ErrorMessage("ラベル名が取得できなかった.");															 
		}
		
		// パラメーター[0]のイコールをコロンに変換。
		patameterList[0] = patameterList[0].Replace("=",":");

		// シナリオフラグ変更
		tmpScenarioFlagInfo.SetScenarioFlag(CSBaseParam.mScenarioFlagInfo, patameterList[0]);

		(new ScenarioFlagInfo()).SaveScenarioFlagInfo(CSBaseParam.mScenarioFlagInfo, "DataFile/User/ScenarioFlagInfo_txt.bytes");
	} // func SetParamAction

	/// <summary>
	/// 「変数取得」
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	public static void GetParamAction(CSMessage csMessage)
	{
		// Looks up the scenario flag named by the first group through GetScenarioFlag.
		ScenarioFlagInfo tmpScenarioFlagInfo = new ScenarioFlagInfo();
		
		// インデックス位置の行数取得
		string parameter = csMessage.mMessage[csMessage.mMessageIndex];
		// 「パラメーター」取得
		List<string> patameterList = new List<string>( 1 );
		//「パラメーター」取得処理
		GetParam( parameter, patameterList );
		// 「パラメーターリスト」
		if( patameterList.Count == 0 )																// 特に「パラメーターリスト」要素が無い.
		{
			// Reported when the line has no complete group.
			CSBaseParam.mCSError.ErrorMessage("ラベル名が取得できなかった.");															 
		}
		
		//------------------------------
		// シナリオフラグ取得
		//------------------------------
		int i = tmpScenarioFlagInfo.GetScenarioFlag(CSBaseParam.mScenarioFlagInfo, patameterList[0]);
	} // func GetParamAction

	/// <summary>
	/// 「メッセージウィンドウ」
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	public static void MessageWindowAction(CSMessage csMessage)
	{
		// インデックス位置の行数取得
		string parameter = csMessage.mMessage[csMessage.mMessageIndex];
		
		// 「パラメーター」取得
		List<string> patameterList = new List<string>( 1 );
		
		//「パラメーター」取得処理
		GetParam( parameter, patameterList );
		
		// 「パラメーターリスト」
		if( patameterList.Count == 0 )																// 特に「パラメーターリスト」要素が無い.
		{
			// The first group must be an integer, such as "#meswindow(1)".
			CSBaseParam.mCSError.ErrorMessage("「メッセージウィンドウ」の設定パラメータが取得できなかった.");
		}
		
		// 表示位置
		CSADVScreen adv = (CSADVScreen)CSCommonScreen.mCommonScreenDic[TransitionID.adv];
		// The value is written directly to the ADV screen's balloon position with no range check.
		adv.mBaloonPosition = int.Parse(patameterList[0]);
	}
	
	/// <summary>
	/// 「名前」
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	public static void NameAction(CSMessage csMessage)
	{
		// インデックス位置の行数取得
		string parameter = csMessage.mMessage[csMessage.mMessageIndex];
		
		// 「パラメーター」取得
		List<string> patameterList = new List<string>( 1 );
		
		//「パラメーター」取得処理
		GetParam( parameter, patameterList );
		
		// 「パラメーターリスト」
		if( patameterList.Count == 0 )																// 特に「パラメーターリスト」要素が無い.
		{
			// Sets the speaker name shown in the message balloon, then sets the balloon position
			// to 3.
			CSBaseParam.mCSError.ErrorMessage("「ふきだしの名前」の設定パラメータが取得できなかった.");
		}
		
		// The argument is either a team slot number or a literal name.
		int id;
		// A non-numeric group such as "#name(Guide)" is used as the speaker text directly.
		if (Int32.TryParse(patameterList[0],out id))
		{
			// Slot 0 clears the speaker.
			if (id == 0)
			{
				//主人公マーク存在しません
				CSBaseParam.mScenarioMessage.mSpeaker = string.Empty;
			}
			else if(id > 0 && CSBaseParam.mTeamUserUUID.Count >= id)
			{
				// Slots run from 1 to the team size and are 1-based: with three members,
				// "#name(2)" reads mTeamUserUUID[1]. Negative or larger numbers fall into the
				// empty else branch and leave the speaker unchanged.
				UnitUserInfo unit = new UnitUserInfo();
				unit = unit.GetUnitInfo( CSBaseParam.mUnitUserInfo, CSBaseParam.mTeamUserUUID[id - 1]);
				CSBaseParam.mScenarioMessage.mSpeaker = unit.mCharName;
			}
			else
			{
				// 不正なデータが入力された
			}
		}
		else
		{
			// This is reached only when TryParse fails, so a numeric string is never used as a
			// literal name.
			CSBaseParam.mScenarioMessage.mSpeaker = patameterList[0];
		}
		
		// 表示位置
		CSADVScreen adv = (CSADVScreen)CSCommonScreen.mCommonScreenDic[TransitionID.adv];
		// Every #name command sets the balloon position to 3, overriding any earlier "#meswindow"
		// value.
		adv.mBaloonPosition = 3;
	}

	/// <summary>
	/// 「キャラクター」
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	public static void CharaAction(CSMessage csMessage)
	{
		// インデックス位置の行数取得
		string parameter = csMessage.mMessage[csMessage.mMessageIndex];
		
		// 「パラメーター」取得
		List<string> patameterList = new List<string>( 2 );
		
		//「パラメーター」取得処理
		GetParam( parameter, patameterList );
		
		// 「パラメーターリスト」
		if( patameterList.Count == 0 )																// 特に「パラメーターリスト」要素が無い.
		{
			// Expected first group is "who:place:expression", where place is a slot number that
			// the nearby script comment gives as 1 to 6, and expression is an integer image
			// number.
			CSBaseParam.mCSError.ErrorMessage("キャラ名が取得できなかった.");														 
		}
		
		// I：（名前）
		//  0：ディレクトリ
		//  1：設定する場所（1～6）
		//  2：設定画像
		string[] imageName = patameterList[0].Replace(" ", string.Empty).Replace("\r", string.Empty).Split(':');
		// 設定する場所
		int setPlace = int.Parse(imageName[1]);
		
		// 表示位置
		CSADVScreen adv = (CSADVScreen)CSCommonScreen.mCommonScreenDic[TransitionID.adv];
		// The place is appended to mCharacterPosition on every call, so the same place can be
		// added more than once.
		adv.mCharacterPosition.Add(setPlace);
		
		// キャラUID
		int id;
		// who works like NameAction. 0 stores -1, 1 up to the team size stores that member's mUID,
		// and any other integer is stored as a UID directly. For example, "#chara(2:1:3)" with two
		// team members puts member 2's UID in slot 1 with expression 3.
		if (Int32.TryParse(imageName[0], out id))
		{
			// A non-numeric who leaves the slot's UID unchanged, but the expression is still set
			// below.
			if (id == 0)
			{
				//主人公マーク存在しません
				((CSADVScreen)CSCommonScreen.mCommonScreenDic[TransitionID.adv]).mCharacterUID[setPlace] = -1;
			}
			else if(id > 0 && CSBaseParam.mTeamUserUUID.Count >= id)
			{
				UnitUserInfo unit = new UnitUserInfo();
				unit = unit.GetUnitInfo( CSBaseParam.mUnitUserInfo, CSBaseParam.mTeamUserUUID[id - 1]);
				((CSADVScreen)CSCommonScreen.mCommonScreenDic[TransitionID.adv]).mCharacterUID[setPlace] = unit.mUID;
			}
			else
			{
				((CSADVScreen)CSCommonScreen.mCommonScreenDic[TransitionID.adv]).mCharacterUID[setPlace] = id;
			}
		}
		else	// int.parse失敗 ( 不正なデータが入力された )
		{
		}
		
		// キャラクター設定画像
		((CSADVScreen)CSCommonScreen.mCommonScreenDic[TransitionID.adv]).mCharacterExpression[setPlace] = int.Parse(imageName[2]);
	} // func CharaAction

	/// <summary>
	/// 「背景」
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	public static void BackgroundImage(CSMessage csMessage)
	{
		// インデックス位置の行数取得
		string parameter = csMessage.mMessage[csMessage.mMessageIndex];
		
		// 「パラメーター」取得
		List<string> patameterList = new List<string>( 1 );
		
		//「パラメーター」取得処理
		GetParam( parameter, patameterList );
		
		// 「パラメーターリスト」
		if( patameterList.Count == 0 )																// 特に「パラメーターリスト」要素が無い.
		{
			// The group is prefixed with "background/", so "#bkimage(room)" stores
			// "background/room". BreakPoint later copies this stored name.
			CSBaseParam.mCSError.ErrorMessage("画像名が取得できなかった.");
		}
		
		((CSADVScreen)CSCommonScreen.mCommonScreenDic[TransitionID.adv]).mBackgroundImageName = "background/" + patameterList[0];
	}
	
	/// <summary>
	/// 「詳細画像」
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	public static void ADVDetail(CSMessage csMessage)
	{
		// インデックス位置の行数取得
		string parameter = csMessage.mMessage[csMessage.mMessageIndex];
		
		// 「パラメーター」取得
		List<string> patameterList = new List<string>( 1 );
		
		//「パラメーター」取得処理
		GetParam( parameter, patameterList );
		
		// 「パラメーターリスト」
		if( patameterList.Count == 0 )																// 特に「パラメーターリスト」要素が無い.
		{
			// Shows or hides the detail-image modal under the "ADVDetail" effect object.
			CSBaseParam.mCSError.ErrorMessage("画像名が取得できなかった.");
		}
		
		// Unlike most handlers, this one splits on commas: "#img(7,320,240)" gives ID 7, width 320
		// and height 240.
		string[] param = patameterList[0].Replace(" ", string.Empty).Replace("\r", string.Empty).Split(',');
		// Because splitting an empty string yields one empty element, "#img()" fails the TryParse
		// check and takes the hide branch.
		int id = 0;
		if(param.Length > 0 && Int32.TryParse(param[0], out id))
		{
			// Width and height are parsed only when the first part is numeric, and both must be
			// present in that case.
			ADVDetailInfo advDetailInfo = new ADVDetailInfo();
			advDetailInfo.mADVDetailID = Int32.Parse(param[0]);
			advDetailInfo.mWidth       = Int32.Parse(param[1]);
			advDetailInfo.mHeight      = Int32.Parse(param[2]);
			
			// The modal component is expected on the first child of the registered "ADVDetail"
			// object.
			CSADVDetailModalScreen modal = CSGeneralEffects.mGeneralEffectGameObjectList["ADVDetail"].transform.GetChild(0).GetComponent<CSADVDetailModalScreen>();
			// The modal is initialised before its object is activated.
			modal.OnInit(advDetailInfo);
			
			// Activating the parent makes the modal visible.
			CSGeneralEffects.mGeneralEffectGameObjectList["ADVDetail"].SetActive(true);
		}
		else
		{
			// Any non-numeric first part closes the modal: mTurnDownFlag is cleared, then the
			// zoom-out animation starts.
			CSADVDetailModalScreen modal = CSGeneralEffects.mGeneralEffectGameObjectList["ADVDetail"].transform.GetChild(0).GetComponent<CSADVDetailModalScreen>();
			modal.mTurnDownFlag = false;
			modal.OnStartZoomOutAnimation();
		}
	} // end ADVDetail
	
	/// <summary>
	/// 「方向状態」
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	public static void UpdateDirectState(CSMessage csMessage)
	{
		// インデックス位置の行数取得
		string parameter = csMessage.mMessage[csMessage.mMessageIndex];
		
		// 「パラメーター」取得
		List<string> patameterList = new List<string>( 1 );
		
		//「パラメーター」取得処理
		GetParam( parameter, patameterList );
		
		// 「パラメーターリスト」
		if( patameterList.Count == 0 )																// 特に「パラメーターリスト」要素が無い.
		{
			// Expected first group is "area:spot:direction"; "area:spot=direction" also works
			// because '=' is turned into ':' first.
			CSBaseParam.mCSError.ErrorMessage("IDが取得できなかった.");
		}
		
		// パラメーター[0]のイコールをコロンに変換。
		patameterList[0] = patameterList[0].Replace("=",":");
		//マップアセットID
		//スポットID
		//方向指定
		string[] no = patameterList[0].Replace(" ", string.Empty).Replace("\r", string.Empty).Split(':');

		//------------------------------
		// スポットの方向情報更新
		//------------------------------
		MapSpotUserInfo mapSpotUserinfo = new MapSpotUserInfo();
		// Area and spot must be integers; they select the entry in CSBaseParam.mMapSpotUserInfo.
		mapSpotUserinfo = mapSpotUserinfo.GetMapSpotUserInfo(CSBaseParam.mMapSpotUserInfo, Int32.Parse(no[0]), Int32.Parse(no[1]));
		// 指定の方向がまだ含まれていないとき
		if(mapSpotUserinfo.mDirectState.IndexOf(no[2]) < 0)
		{
			// The direction is appended only if mDirectState does not already contain it as a
			// substring. For example, with state "NE", adding "E" does nothing and nothing is
			// saved.
			mapSpotUserinfo.mDirectState += no[2];
			(new MapSpotUserInfo()).SaveMapSpotUserInfo(CSBaseParam.mMapSpotUserInfo,  "DataFile/User/MapSpotUserInfo_txt.bytes");
		}
	} // func UpdateDirectState
	
	/// <summary>
	/// 「スポット状態」
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	public static void UpdateSpotState(CSMessage csMessage)
	{
		// インデックス位置の行数取得
		string parameter = csMessage.mMessage[csMessage.mMessageIndex];
		
		// 「パラメーター」取得
		List<string> patameterList = new List<string>( 1 );
		
		//「パラメーター」取得処理
		GetParam( parameter, patameterList );
		
		// 「パラメーターリスト」
		if( patameterList.Count == 0 )																// 特に「パラメーターリスト」要素が無い.
		{
			// Expected first group is "area:spot:state" or "area:spot=state", where state is an
			// EventType member name.
			CSBaseParam.mCSError.ErrorMessage("IDが取得できなかった.");
		}
		
		// パラメーター[0]のイコールをコロンに変換。
		patameterList[0] = patameterList[0].Replace("=",":");

		//マップアセットID
		//スポットID
		//スポット状態
		string[] no = patameterList[0].Replace(" ", string.Empty).Replace("\r", string.Empty).Split(':');
		
		//------------------------------
		// スポットのステート保存
		//------------------------------
		MapSpotUserInfo mapSpotUserinfo = new MapSpotUserInfo();
		// Area and spot are parsed as integers to find the map spot entry.
		mapSpotUserinfo = mapSpotUserinfo.GetMapSpotUserInfo(CSBaseParam.mMapSpotUserInfo, Int32.Parse(no[0]), Int32.Parse(no[1]));
		// Enum.IsDefined with a string checks member names exactly, so a number or a name in
		// different letter case is rejected and nothing is saved.
		if(Enum.IsDefined(typeof(EventType), no[2]))
		{
			// The parse and the save happen only after the name has been confirmed.
			mapSpotUserinfo.mSpotState = (EventType)Enum.Parse(typeof(EventType),no[2]);
			(new MapSpotUserInfo()).SaveMapSpotUserInfo(CSBaseParam.mMapSpotUserInfo,  "DataFile/User/MapSpotUserInfo_txt.bytes");
		}
		else
		{
			// 不正なデータが入力された
		}
	} // func UpdateSpotState

	/// <summary>
	/// 「BGM再生」
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	public static void PlayBGM(CSMessage csMessage)
	{
		// インデックス位置の行数取得
		string parameter = csMessage.mMessage[csMessage.mMessageIndex];
		
		// 「パラメーター」取得
		List<string> patameterList = new List<string>( 1 );
		
		//「パラメーター」取得処理
		GetParam( parameter, patameterList );
		
		// 「パラメーターリスト」
		if( patameterList.Count == 0 )																// 特に「パラメーターリスト」要素が無い.
		{
			// Reported when the line has no complete group.
			CSBaseParam.mCSError.ErrorMessage("IDが取得できなかった.");
		}
		
		// "#bgm()" yields an empty group, which stops the BGM.
		if(patameterList[0] == null || patameterList[0] == string.Empty)
		{
			CSSound.BGMStop();
		}
		else
		{
			// Any other text is passed to CSSound.BGMPlay as the track name.
			CSSound.BGMPlay(patameterList[0]);
		}
	}
	
	/// <summary>
	/// 「SE再生」
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	public static void PlaySE(CSMessage csMessage)
	{
		// インデックス位置の行数取得
		string parameter = csMessage.mMessage[csMessage.mMessageIndex];
		
		// 「パラメーター」取得
		List<string> patameterList = new List<string>( 1 );
		
		//「パラメーター」取得処理
		GetParam( parameter, patameterList );
		
		// 「パラメーターリスト」
		if( patameterList.Count == 0 )																// 特に「パラメーターリスト」要素が無い.
		{
			// Reported when the line has no complete group.
			CSBaseParam.mCSError.ErrorMessage("IDが取得できなかった.");															 
		}
		
		// GetParam adds only substrings, so the first group is never null here.
		if(patameterList[0] == null)
		{
		}
		else
		{
			// The first group is passed to CSSound.SEPlay as the sound name.
			CSSound.SEPlay(patameterList[0]);
		}
	} // func PlaySE
	
	/// <summary>
	/// 「チャプター」
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	public static void Chapter(CSMessage csMessage)
	{
		// インデックス位置の行数取得
		string parameter = csMessage.mMessage[csMessage.mMessageIndex];
		
		// 「パラメーター」取得
		List<string> patameterList = new List<string>( 1 );
		
		//「パラメーター」取得処理
		GetParam( parameter, patameterList );
		
		// 「パラメーターリスト」
		if( patameterList.Count == 0 )																// 特に「パラメーターリスト」要素が無い.
		{
			// The first group must be an integer chapter ID.
			CSBaseParam.mCSError.ErrorMessage("IDが取得できなかった.");
		}
		
		// マップチャプターID
		int id = int.Parse(patameterList[0]);
		
		//------------------------------
		//  マップチャプター情報　マップアセットID(1：チャプター1、2：チャプター2......)存在確認
		//------------------------------
		MapChapterUserInfo mapChapterInfo = new MapChapterUserInfo();
		// Marks the chapter as being played (state 1) and saves all chapter data. ChapterComplete
		// writes state 2 to the same field.
		mapChapterInfo = mapChapterInfo.GetMapChapterUserInfo(CSBaseParam.mMapChapterUserInfo, id);
		
		// 開始できる状態
		mapChapterInfo.mChapterState = 1;														// 「チャプター状態」 遊び中
		
		(new MapChapterUserInfo()).SaveMapChapterUserInfo(CSBaseParam.mMapChapterUserInfo, "DataFile/User/MapChapterUserInfo_txt.bytes");
	}
	
	/// <summary>
	/// 「チャプター開放」
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	public static void ChapterComplete(CSMessage csMessage)
	{
		// インデックス位置の行数取得
		string parameter = csMessage.mMessage[csMessage.mMessageIndex];
		
		// 「パラメーター」取得
		List<string> patameterList = new List<string>( 1 );
		
		//「パラメーター」取得処理
		GetParam( parameter, patameterList );
		
		// 「パラメーターリスト」
		if( patameterList.Count == 0 )																// 特に「パラメーターリスト」要素が無い.
		{
			CSBaseParam.mCSError.ErrorMessage("IDが取得できなかった.");															 
		}
		
		// マップチャプターID
		int id = int.Parse(patameterList[0]);
		
		//------------------------------
		//  マップチャプター情報　マップアセットID(1：チャプター1、2：チャプター2......)存在確認
		//------------------------------
		MapChapterUserInfo mapChapterInfo = new MapChapterUserInfo();
		// Same lookup and save as Chapter, but with state 2, which the inline comment names as
		// unlocked.
		mapChapterInfo = mapChapterInfo.GetMapChapterUserInfo(CSBaseParam.mMapChapterUserInfo, id);
		
		// 開始できる状態
		mapChapterInfo.mChapterState = 2;				// 「チャプター状態」 開放
		
		(new MapChapterUserInfo()).SaveMapChapterUserInfo(CSBaseParam.mMapChapterUserInfo, "DataFile/User/MapChapterUserInfo_txt.bytes");
	} // func ChapterComplete
	
	/// <summary>
	/// 「エリア」
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	public static void Area(CSMessage csMessage)
	{
		// インデックス位置の行数取得
		string parameter = csMessage.mMessage[csMessage.mMessageIndex];
		
		// 「パラメーター」取得
		List<string> patameterList = new List<string>( 1 );
		
		//「パラメーター」取得処理
		GetParam( parameter, patameterList );
		
		// 「パラメーターリスト」
		if( patameterList.Count == 0 )																// 特に「パラメーターリスト」要素が無い.
		{
			// The first group must be an integer area ID.
			CSBaseParam.mCSError.ErrorMessage("IDが取得できなかった.");															 
		}
		
		// マップアセットID
		int id = int.Parse(patameterList[0]);
		
		//------------------------------
		// マップアセットスポットユーザ情報　マップアセットID(1：チャプター1、2：チャプター2......)存在確認
		//------------------------------
		MapAreaUserInfo mapAreaInfo = new MapAreaUserInfo();
		// Sets mAreaState to true for the area and saves all area data.
		mapAreaInfo = mapAreaInfo.GetMapAreaUserInfo(CSBaseParam.mMapAreaUserInfo, id);
		
		// 開始できる状態
		mapAreaInfo.mAreaState = true;
		
		(new MapAreaUserInfo()).SaveMapAreaUserInfo(CSBaseParam.mMapAreaUserInfo, "DataFile/User/MapAreaUserInfo_txt.bytes");
	} // func Area

	/// <summary>
	/// 「アイテム」
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	public static void Item(CSMessage csMessage)
	{
		// インデックス位置の行数取得
		string parameter = csMessage.mMessage[csMessage.mMessageIndex];
		
		// 「パラメーター」取得
		List<string> patameterList = new List<string>( 1 );
		
		//「パラメーター」取得処理
		GetParam( parameter, patameterList );
		
		// 「パラメーターリスト」
		if( patameterList.Count == 0 )																// 特に「パラメーターリスト」要素が無い.
		{
			// Expected first group is "itemID:count::itemID:count...". For example, "101:2::205:1"
			// adds item 101 twice and item 205 once.
			CSBaseParam.mCSError.ErrorMessage("IDが取得できなかった.");
		}
		
		// 次に取る予定のドロップアイテムを探す
		// パラメーター
		// アイテムID:個数 :: アイテムID: 個数 :: ...
		string[] patameterListChild = patameterList[0]
			.Replace(" ", string.Empty).Replace("\r", string.Empty).Split(new string[]{"::"}, StringSplitOptions.RemoveEmptyEntries);
		// ドロップアイテムを全て削除する
		DropItemInfo.DropItemInfoDic.Clear();
		// シナリオで指定されているドロップアイテムを追加する
		foreach(string task in patameterListChild)
		{
			// Empty entries from doubled or trailing "::" were already dropped by
			// RemoveEmptyEntries, but each remaining entry must contain both an ID and a count.
			string[] param = task.Replace(" ", string.Empty).Replace("\r", string.Empty).Split(':');
			// The existing drop list is cleared before this loop, so each #item command replaces
			// the list rather than adding to it.
			int itemID = int.Parse(param[0]);
			// Both numbers go through int.Parse, so each must be a plain integer.
			int addNum = int.Parse(param[1]);
			// Items are added in the order they appear in the script.
			DropItemInfo.AddItem(itemID, addNum);
		}
		// Called once, after all items have been added.
		DropItemInfo.ViewNextGetItem(null);
	}// func Item

	/// <summary>
	/// 「ブレークポイント設定」
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	public static void BreakPoint(CSMessage csMessage)
	{
		// インデックス位置の行数取得
		string parameter = csMessage.mMessage[csMessage.mMessageIndex];
		
		// 「パラメーター」取得
		List<string> patameterList = new List<string>( 1 );
		
		//「パラメーター」取得処理
		GetParam( parameter, patameterList );
		
		// 「パラメーターリスト」
		if( patameterList.Count == 0 )																// 特に「パラメーターリスト」要素が無い.
		{
			// Reported when the line has no complete group.
			CSBaseParam.mCSError.ErrorMessage("IDが取得できなかった.");
		}

		// パラメーターの指定点
		int id = Int32.Parse(patameterList[0]);
		// The current area is padded to 4 digits, the spot to 3 and the argument to 2, then the
		// current ADV background name is appended. For area 12, spot 5, "#bp(3)" and background
		// "background/room", the result is "001200503background/room".
		string mapAreaStr = CSBaseParam.mMapAreaID.ToString("D4");
		// The digits have a fixed width only while each value fits in its padding; larger values
		// produce a longer string.
		string mapSpotStr = CSBaseParam.mMapSpotID.ToString("D3");
		// The argument must be an integer.
		string mapChapterStr = id.ToString("D2");
		// This reads the background name that the most recent "#bkimage" command stored on the ADV
		// screen.
		string mapBackGround = ((CSADVScreen)CSCommonScreen.mCommonScreenDic[TransitionID.adv]).mBackgroundImageName;
		// Overwrites the single CHAPTER_AREA_SPOT entry, so only the latest breakpoint is kept;
		// the whole config is then saved.
		CSBaseParam.mUserConfigInfo[UserConfigType.CHAPTER_AREA_SPOT] = mapAreaStr + mapSpotStr + mapChapterStr + mapBackGround;
		
		(new UserConfigInfo()).SaveUserConfigInfo(CSBaseParam.mUserConfigInfo, "DataFile/User/UserConfigInfo_txt.bytes");
	}// func BreakPoint

	/// <summary>
	/// 「コメント」アクション
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	public static void CommentAction(CSMessage csMessage)
	{

	}

	/// <summary>
	/// 指定ラベルへ移動
	/// </summary>
	/// <param name='csMessage'>
	/// 「シナリオメッセージ」クラス
	/// </param>
	/// <param name='labelName'>
	/// ラベル名
	/// </param>
	static bool SetMessageIndex(CSMessage csMessage, string labelName)
	{
		// 分岐するラベルを探す
		List<string> patameterList = new List<string>( 1 );

		// 検索する「命令」文字列がシナリオの最後まで走査
		for(int i = 0, max = csMessage.mMessageIndexCount; i < max; i++)
		{
			// Searches from the top of the script, so when several labels share a name the first
			// one wins, wherever the current line is.
			string tmpMessage
				= csMessage.mMessage[i]
					.Replace(" ", string.Empty)
					.Replace("\r", string.Empty);

			// Only the first seven characters are kept and lowercased, so "#LABEL(" is found too.
			// The label name itself is compared exactly.
			if(tmpMessage.Length > "#label(".Length)
			{
				// Lines shorter than the prefix keep their text and cannot match.
				tmpMessage = tmpMessage.Substring(0, "#label(".Length).ToLowerInvariant();
			}
			
			// Only lines that start with "#label(" are considered.
			if(tmpMessage == "#label(")
			{
				// The list is cleared before each parse so that only this line's groups are
				// compared.
				patameterList.Clear();
				//「パラメーター」取得処理
				GetParam(csMessage.mMessage[i], patameterList);
				// 「ラベル」の「パラメーター」と「ラベル名」が一致を確認
				if(patameterList[0] == labelName)
				{
					// 「メッセージ」 切り取り
					csMessage.mMessageIndex = i;
					// mMessageIndex points at the label line itself. None of the callers in this
					// class use the returned value.
					return true;
				}
			}// if
		}// for
		// If no label matches, mMessageIndex is left unchanged.
		CSBaseParam.mCSError.ErrorMessage("指定のラベルが無かった.");
		// False is returned only after the whole script has been scanned.
		return false;
	}
	
	/// <summary>
	/// 「パラメーター」取得処理チェック
	/// </summary>
	/// <param name='param'>
	/// 「パラメーター」文字列(1行分)
	/// </param>
	/// <param name='paramList'>
	/// 取得した「パラメーター」リスト
	/// </param>
	static void  GetParam( string param, List<string> paramList )
	{
		// Spaces and carriage returns are removed first, so groups never contain them: "#bgm( a b
		// )" gives "ab".
		param = param.Replace(" ", string.Empty).Replace("\r", string.Empty);	// 半角スペース、改行コード削除

		// 「(」文字取得
		int repStartIndex = -1;
		// cntBrace tracks nesting depth. A group is taken when a ')' brings the depth back to
		// zero, starting just after the most recent '('. So "#battle(1)()(2)" yields "1", "" and
		// "2", while "#if((a)b)" yields "a)b".
		int cntBrace = 0;

		// 「パラメーター」1行分 走査開始
		for(int i = 0, max = param.Length; i < max; i++)
		{
			// パラメーター「(」取得
			if(param[i] == '(')
			{
				// Each '(' moves the group start, even one nested inside another group.
				repStartIndex = i + 1;
				// Depth rises with each '(' so that the matching ')' can be recognised.
				cntBrace += 1;
			}
			
			// パラメーター「)」取得
			if(param[i] == ')')
			{
				// Depth is lowered before the checks below.
				cntBrace -= 1;
				// 「(」無しで「)」
				if(repStartIndex < 0)
				{
					// A ')' before any '(' stops the parse; groups already added stay in the list.
					CSBaseParam.mCSError.ErrorMessage("\"(\"が無い.");
					return;
				}
				// "("が足りない " xx(xxx) x)()x）"
				if(cntBrace < 0)
				{
					// An extra ')' after a closed group, as in "(a))", also stops the parse;
					// groups added before it are kept.
					CSBaseParam.mCSError.ErrorMessage("\"(\"が足りない.");
					return;
				}
				// ")"が過剰ではない " xx(xxx) x()"
				if(cntBrace == 0)
				{
					// Text between groups and any unclosed trailing '(' are ignored, so "#goto(L1"
					// yields no groups.
					paramList.Add( param.Substring( repStartIndex, (i - repStartIndex) ) );
				}
			}// パラメーター「)」取得
		}// for
	}
}// end class public
