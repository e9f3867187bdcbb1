/*
 * Builds and saves team lineups as tab-separated rows: a list ID, a selected flag, then one UUID
 * per member slot. The team count comes from user config, chosen by whether the passed list is the
 * investigate list or the expedition list, and rows missing from the file are filled with empty
 * defaults. Lookup and membership checks scan the list in order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

//--------------------------------------------------
//! @brief チーム情報
public class TeamInfo
{
	public TeamInfo()
	{
	}

	public int				mListID				{ get; set; }	//!< リストID
	public bool				mSelectedFlag		{ get; set; }	//!< この値をオンにすると、出撃できるようになる
	public List<int>		mUUIDList			{ get; set; }	//!< ユニットのUUID

	//! 探索チーム情報生成
	public int CreateInvestigateTeam(List<TeamInfo> teamInfo, int memberCount, string filename)
	{
		int teamCount = 0;
		List<string> teamInfoText = new List<string>();
		CSFile.TextLoadRequest(teamInfoText, filename);
		// The list is matched by reference, so only those two shared lists get a team count; any
		// other list leaves it at 0, and the method returns 0 without adding anything.
		if (teamInfo == CSBaseParam.mInvestigateTeamInfo)
		{
			//! チーム数を読み込み
			teamCount = int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_TEAM1]);
			// Investigate teams are held between 2 and 4, so a config value of 5 gives 4 and a
			// value of 1 gives 2.
			if (teamCount > 4)
				teamCount = 4;
			if (teamCount < 2)
				teamCount = 2;
		}
		else if (teamInfo == CSBaseParam.mExpeditionTeamInfo)
		{
			//! チーム数を読み込み
			teamCount = int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_TEAM2]);
			if (teamCount > 4)
				teamCount = 4;
			if (teamCount < 1)
				teamCount = 1;
		}

		if(teamCount <= 0)
			return 0;

		int i;
		for (i = 0; i < teamCount; ++i)
		{
			TeamInfo tInfo = new TeamInfo();

			//! 初回起動時
			if (teamInfoText.Count <= i)
			{
				// Default IDs are 1-based: with 4 teams and a file of 2 rows, teams 3 and 4 get
				// list IDs 3 and 4 and memberCount zero UUIDs.
				tInfo.mListID					= i + 1;
				tInfo.mSelectedFlag				= false;
				tInfo.mUUIDList					= new List<int>();
				for (int j = 0; j < memberCount; j++)
				{
					tInfo.mUUIDList.Add(0);
				}
			}
			//! 2回目以降、記憶している情報を反映
			else
			{
				string[] stArrayData			= teamInfoText[i].Split('\t');
				tInfo.mListID					= int.Parse(stArrayData[0]);
				// bool.Parse reads back the True or False text that SaveInvestigateTeam writes.
				tInfo.mSelectedFlag				= bool.Parse(stArrayData[1]);
				tInfo.mUUIDList					= new List<int>();
				for (int j = 0; j < memberCount; j++)
				{
					tInfo.mUUIDList.Add(int.Parse(stArrayData[j+2]));
				}

			}
			// Inserting at i puts the new teams ahead of any entries already in the list.
			teamInfo.Insert(i, tInfo);
		}
		return i;
	}

	//! 探索(出撃)チーム情報保存
	public void SaveInvestigateTeam(List<TeamInfo> teamInfo, string filename)
	{
		string str		= string.Empty;
		foreach (TeamInfo tInfo in teamInfo)
		{
			str			+= tInfo.mListID + "\t";
			str			+= tInfo.mSelectedFlag + "\t";
			foreach(int uuid in tInfo.mUUIDList)
			{
				// Every value ends with a tab, the last one included, so Split on reload yields a
				// trailing empty field that the loader never reads.
				str		+= uuid + "\t";
			}
			str			+= "\n";
		}
		CSFile.FileWrite(Encoding.UTF8.GetBytes(str), filename);
	}

	//! チーム情報をコピー
	public void CopyTeamInfo(TeamInfo destination, TeamInfo source)
	{
		if(destination == null || source == null)
		{
			CSBaseParam.mCSError.ErrorMessage("argument is null.");
			return;
		}
		destination.mListID					= source.mListID;
		destination.mSelectedFlag			= source.mSelectedFlag;
		destination.mUUIDList				= new List<int>(source.mUUIDList);
	}

	//! チーム情報を取得
	public TeamInfo GetTeamInfo(List<TeamInfo> teamInfo, int listID)
	{
		int length = teamInfo.Count;
		for (int i = 0; i < length; ++i)
		{
			if (teamInfo[i].mListID == listID)
				return teamInfo[i];
		}
		CSBaseParam.mCSError.ErrorMessage("listIDに対応するteamInfoが見つからなかった.");
		return null;
	}

	//! uuidが含まれているか調査
	//! @return true:含まれている、false:含まれていない
	public bool EnterForTeam(List<TeamInfo> teamInfoList, int uuid)
	{
		//! 探索チーム1チーム分のUUIDが格納されたリストを列挙として取得
		foreach(TeamInfo tInfo in teamInfoList)
		{
			//! 取得したUUIDの配列要素数分ループ
			foreach(int uuidList in tInfo.mUUIDList)
			{
				//! 一致すればtrue
				if(uuid == uuidList)
					return true;
			}
		}
		//! すべて不一致
		return false;
	}

}
