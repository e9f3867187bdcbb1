/*
 * Parses a scenario script into message pages and steps through them. The parsing constructor
 * splits the text into lines: lines starting with '#' become entries of their own and are run
 * through the command table, whose handlers pull bracketed parameters out with GetParam and record
 * background image paths and break points in static collections. Other lines get name placeholders
 * filled in and are appended to the current page until one ends in '@'. ViewNextMessage and
 * ViewPrevMessage move mMessageIndex past command entries, and ViewMessage copies the current page
 * into mViewMessage.
 */
using System;

using System.Collections.Generic;

public class CSMessage {

    public static int mBattleExitIndex = -1;

    public string[] mMessage;
    public string mViewMessage;

    public int mMessageIndex;
    public int mMessageIndexCount;

    public string mSpeaker;

    public int mLastMessageIndex;
    public int mLastSpeakerIndex;

    public static List<int> mCharacterUID = new List<int>(30);
    public static List<string> mBackgroundImageName = new List<string>(30);

    /// <summary>
    /// For bp the key and value are the command's first two bracket groups; for battle the key is
    /// the third group and the value is the entry index of the command line. A repeated key
    /// overwrites the earlier value.
    /// </summary>
    public static Dictionary<int, int> mBreakPointDic = new Dictionary<int, int>();

    /// <summary>
    /// A key matches a command line whose text, with spaces and carriage returns removed, starts
    /// with '#key('.
    /// </summary>
    public Dictionary<string, Action<string>> mCommandDictionary;

    /// <summary>
    /// Only builds the command table; mMessage stays null, so ViewMessage does nothing.
    /// </summary>
    public CSMessage()
    {
        mCommandDictionary = new Dictionary<string, Action<string>>()
        {
            { "bkimage", BackgroundImage },
            { "bp", BreakPoint },
            { "battle", BattleAction }
        };
    }

    public CSMessage(string message)
    {
        mCommandDictionary = new Dictionary<string, Action<string>>()
        {
            { "bkimage", BackgroundImage },
            { "bp", BreakPoint },
            { "battle", BattleAction }
        };

        // One slot per input line is enough because each line advances messageCount at most once;
        // messageCount is the entry being filled.
        string[] messageArray   = message.Split('\n');
        int      arrayLength    = messageArray.Length;
        mMessage                = new string[arrayLength];
        int      messageCount   = 0;

        // These lists are static and shared, so they are cleared to keep an earlier script's data
        // out of this one.
        mCharacterUID.Clear();
        mBackgroundImageName.Clear();
        mBreakPointDic.Clear();

        for (int i=0; i<arrayLength; i++)
        {
            if (messageArray[i].StartsWith("#")) {
                mMessage[messageCount] = messageArray[i];

                // Dictionary からコマンドを抜き出して実行.
                foreach( KeyValuePair<string, Action<string>> item in mCommandDictionary)
                {
                    // Spaces are stripped, so '# bp (5)(7)' matches like '#bp(5)(7)'; the length
                    // check also needs at least one character after the opening bracket.
                    string commanmdAndParam = mMessage[messageCount].Replace(" ", string.Empty).Replace("\r", string.Empty);
                    if (commanmdAndParam.Length > ("#" + item.Key + "(").Length && ("#" + item.Key + "(") == commanmdAndParam.Substring(0, ("#" + item.Key + "(").Length)) {
                        if (item.Key == "bp" || item.Key == "battle") {
                            // The entry index is appended as an extra bracket group: '#bp(5)(7)'
                            // stored as entry 2 is passed as '#bp(5)(7)(2)'.
                            item.Value(commanmdAndParam + "(" + messageCount.ToString() + ")");                            
                        }else {
                            item.Value(commanmdAndParam);
                        }
                    }
                }
                // The command keeps its own entry, which the navigation methods step over.
                messageCount++;
				continue;
            }else {
			    // 選択したキャラクターをアペンド.
			    var unitUserInfo		= new UnitUserInfo();
				// Names of the four team slots, looked up again for every text line; '$name(1)' to
				// '$name(4)' map to slots 0 to 3.
				List<string> charName	= new List<string>(){unitUserInfo.GetUnitInfo(CSBaseParam.mUnitUserInfo, CSBaseParam.mTeamUserUUID[0]).mCharName,
 	           	 							 unitUserInfo.GetUnitInfo(CSBaseParam.mUnitUserInfo, CSBaseParam.mTeamUserUUID[1]).mCharName,
 	           	 							 unitUserInfo.GetUnitInfo(CSBaseParam.mUnitUserInfo, CSBaseParam.mTeamUserUUID[2]).mCharName,
 	           	 							 unitUserInfo.GetUnitInfo(CSBaseParam.mUnitUserInfo, CSBaseParam.mTeamUserUUID[3]).mCharName};

                messageArray[i]            = messageArray[i].Replace("$name(1)", charName[0]);
                messageArray[i]            = messageArray[i].Replace("$name(2)", charName[1]);
                messageArray[i]            = messageArray[i].Replace("$name(3)", charName[2]);
                messageArray[i]            = messageArray[i].Replace("$name(4)", charName[3]);

                messageArray[i]            = messageArray[i].Replace("$gname", "VOCADOL");

                messageArray[i]            = CSTextGameObject.ReplaceBreakCode(messageArray[i], true, 32);

                // A trailing '@', optionally followed by '\r', closes the page: both characters
                // are trimmed and the next line starts a new entry.
                if (messageArray[i].EndsWith("@\r") || messageArray[i].EndsWith("@"))
                {
                    mMessage[messageCount] += messageArray[i].TrimEnd(new char[]{'@', '\r'});
                    messageCount++;
                }else {
                    // Lines holding only '\r' are dropped; other lines are appended with a newline
                    // until a line ending in '@' is reached.
                    if (messageArray[i] == "\r") continue;

                    mMessage[messageCount] += messageArray[i];
                
                    mMessage[messageCount] += "\n";
                }
            }

        }

        // Only closed pages and command lines are counted: lines 'A', 'B@', '#bp(5)(7)', 'C' give
        // 2, with A and B in entry 0, the command in entry 1, and 'C' stored in entry 2 beyond the
        // count.
        mMessageIndexCount = messageCount;
    }

    public void ViewMessage()
    {
        // With no parsed script mViewMessage is left as it was; past the counted entries it
        // becomes null.
        if (mMessage == null) return;

        if (mMessage.Length == 0 || mMessageIndex >= mMessageIndexCount) {
            mViewMessage = null;
            return;
        }else {
            mViewMessage = mMessage[mMessageIndex];
        }
    }

    public void ViewNextMessage()
    {
        // Already on the last counted entry or beyond, so the index does not move.
        if (mMessageIndex >= mMessageIndexCount-1) {
            return;
        }else {
            // Each command entry passed is handed to a new ScenarioCommand built from this
            // instance. From index 0 over entries text, command, text, the index ends at 2 after
            // one ScenarioCommand; if only commands remain, it ends at mMessageIndexCount and
            // ViewMessage yields null.
            while (mMessageIndex < mMessageIndexCount) {
                mMessageIndex++;
                if (mMessageIndex < mMessageIndexCount && mMessage[mMessageIndex].StartsWith("#")) {
                    ScenarioCommand scenarioCommand = new ScenarioCommand(this);
                }else {
                    break;
                }
            }

            ViewMessage();
        }
    }

    public void ViewPrevMessage()
    {
        if (mMessageIndex <= 0) {
            return;
        }else {
            // Steps back over command entries without running them, and stops at entry 0 even when
            // that entry is a command line.
            while (mMessageIndex > 0) {
                mMessageIndex--;
                if (mMessage[mMessageIndex].StartsWith("#")) {
                }else {
                    break;
                 }
            }

            ViewMessage();
        }
    }

    public static void BackgroundImage(string command)
    {
        // ( と ) の間を抜き出す.
      	List<string> backgorundImage = new List<string>(1);          
      	// '#bkimage(sky)' adds 'background/sky'.
      	GetParam(command, backgorundImage);

        if (backgorundImage.Count == 0) {
            CSBaseParam.mCSError.ErrorMessage("画像名が取得できなかった.");
        }

        mBackgroundImageName.Add("background/" + backgorundImage[0]);
    }

    public static void BreakPoint(string command)
    {
        // ( と ) の間を抜き出す.
      	List<string> breakPointParam = new List<string>(1);          
      	GetParam(command, breakPointParam);

        if (breakPointParam.Count == 0) {
            CSBaseParam.mCSError.ErrorMessage("IDが取得できなかった.");
        }

        // The duplicate check only logs, and only when CreateAtlasFlag is set; the assignment runs
        // either way.
        if (CSBaseParam.CreateAtlasFlag && mBreakPointDic.ContainsKey(int.Parse(breakPointParam[0]))) {
            UnityEngine.Debug.Log("【エラー】(" + breakPointParam[0] + ")は, すでに bp か battle によって設定されている.");
        }
        mBreakPointDic[int.Parse(breakPointParam[0])] = int.Parse(breakPointParam[1]);
    }

    public static void BattleAction(string command)
    {
        // ( と ) の間を抜き出す.
      	List<string> breakPointParam = new List<string>(1);          
      	GetParam(command, breakPointParam);

        if (breakPointParam.Count == 0) {
            CSBaseParam.mCSError.ErrorMessage("IDが取得できなかった.");
        }

        // With the appended entry index, '#battle(a)(b)(3)' at entry 4 becomes groups a, b, 3, 4
        // and maps 3 to 4.
        if (CSBaseParam.CreateAtlasFlag && mBreakPointDic.ContainsKey(int.Parse(breakPointParam[2]))) {
            UnityEngine.Debug.Log("【エラー】(" + breakPointParam[2] + ")は, すでに bp か battle によって設定されている.");
        }
        mBreakPointDic[int.Parse(breakPointParam[2])] = int.Parse(breakPointParam[3]);
    }

    // command から, ( と ) の間のパラメータを抜き出す.
    private static void GetParam(string param, List<string> paramList)
    {
        // '#bp(5)(7)(2)' gives 5, 7 and 2: a group is taken when the bracket count falls back to
        // zero, starting just after the most recent '('. A ')' before any '(', or one that drives
        // the count below zero, reports an error and stops with the groups found so far; an
        // unclosed '(' adds nothing.
        param = param.Replace(" ", string.Empty).Replace("\r", string.Empty);

        int i, end;
        int paramIndex = -1;
        int bracketsCount = 0;
        for (end=param.Length, i=0; i<end; i++)
        {
            if (param[i] == '(') {
                paramIndex = i + 1;
                bracketsCount++;
            }

            if (param[i] == ')')
            {
                bracketsCount--;
                if (paramIndex < 0) {
                    CSBaseParam.mCSError.ErrorMessage("\"(\"が無い.");
                    return;
                }

                if (bracketsCount < 0) {
                    CSBaseParam.mCSError.ErrorMessage("\"(\"が足りない.");
                    return;
                }

                if (bracketsCount == 0) {
                    paramList.Add(param.Substring(paramIndex, i - paramIndex));
                }
            }
        }
    }

}
