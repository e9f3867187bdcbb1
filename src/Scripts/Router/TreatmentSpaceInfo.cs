/*
 * Loads and saves treatment room rows, reusing TeamInfo's list ID and UUID list and adding four
 * flags and four times per row. Each row holds the list ID, four flags, four UUIDs and four
 * sortable date strings, all tab-separated. Unlike the team loader, an empty file yields no rows
 * rather than defaults.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

//--------------------------------------------------
//! @brief 治療情報
public class TreatmentSpaceInfo : TeamInfo
{
	public TreatmentSpaceInfo()
	{
	}

	//! 治療情報
	public List<int>					mAvailableFlagList	{ get; set; }	//!< 治療済みフラグ
	public List<System.DateTime>		mTimeList			{ get; set; }	//!< 時間

	//! 治療室情報生成
	public int CreateInvestigateTeam(List<TreatmentSpaceInfo> treatmentSpaceInfo, int memberCount, string filename)
	{
		List<string> teamInfoText = new List<string>();
		CSFile.TextLoadRequest(teamInfoText, filename);
		int length = teamInfoText.Count;
		if(length <= 0)
			return 0;

		int i;
		for (i = 0; i < length; ++i)
		{
			string[] stArrayData				= teamInfoText[i].Split('\t');
			TreatmentSpaceInfo tInfo			= new TreatmentSpaceInfo();
			// The field layout is fixed at four slots: flags at indices 1 to 4, UUIDs at 5 to 8
			// and times at 9 to 12.
			tInfo.mListID						= int.Parse(stArrayData[0]);
			tInfo.mAvailableFlagList			= new List<int>();
			for (int j = 0; j < 4; j++)
			{
				tInfo.mAvailableFlagList.Add(int.Parse(stArrayData[j+1]));
			}
			tInfo.mUUIDList						= new List<int>();
			for (int j = 0; j < 4; j++)
			{
				tInfo.mUUIDList.Add(int.Parse(stArrayData[j+4+1]));
			}
			tInfo.mTimeList						= new List<System.DateTime>();
			for (int j = 0; j < 4; j++)
			{
				//! DateTimeコンバートに失敗したら、nullとしてリストを抜ける
				System.DateTime year;
				// Any time that fails to parse sets the whole time list to null. A row saved from
				// a null list ends with an empty field at index 9, which fails here and restores
				// null again.
				if (!System.DateTime.TryParse(stArrayData[j+8+1], out year))
				{
					tInfo.mTimeList				= null;
					break;
				}
				tInfo.mTimeList.Add(System.DateTime.Parse(stArrayData[j+8+1]));

			}

			treatmentSpaceInfo.Insert(i, tInfo);
		}
		return i;
	}

	//! 治療室チーム情報保存
	public void SaveTreatmentSpace(List<TreatmentSpaceInfo> treatmentSpaceInfo, string filename)
	{
		string str		= string.Empty;
		foreach(TreatmentSpaceInfo tInfo in treatmentSpaceInfo)
		{
			str			+= tInfo.mListID + "\t";
			foreach(int flag in tInfo.mAvailableFlagList)
			{
				str		+= flag + "\t";
			}
			foreach(int uuid in tInfo.mUUIDList)
			{
				str		+= uuid + "\t";
			}
			// A null time list writes no time fields at all.
			foreach(System.DateTime date in tInfo.mTimeList ?? new List<System.DateTime>())
			{
				// The "s" format writes yyyy-MM-ddTHH:mm:ss, which DateTime.TryParse reads back on
				// load.
				str		+= date.ToString("s") + "\t";
			}
			str			+= "\n";
		}
		CSFile.FileWrite(Encoding.UTF8.GetBytes(str), filename);
	}

	//! 治療室情報をコピー
	public void CopyTreatmentSpaceInfo(TreatmentSpaceInfo destination, TreatmentSpaceInfo source)
	{
		if(destination == null || source == null)
		{
			CSBaseParam.mCSError.ErrorMessage("argument is null.");
			return;
		}
		destination.mListID					= source.mListID;
		destination.mAvailableFlagList		= new List<int>(source.mAvailableFlagList);
		destination.mUUIDList				= new List<int>(source.mUUIDList);
		// Each list is copied into a new instance, so edits made to the destination do not reach
		// the source.
		destination.mTimeList				= source.mTimeList != null ? new List<System.DateTime>(source.mTimeList) : null;
	}

	//! 治療室情報を取得
	public TreatmentSpaceInfo GetTreatmentSpaceInfo(List<TreatmentSpaceInfo> treatmentSpaceInfo, int listID)
	{
		int length = treatmentSpaceInfo.Count;
		for (int i = 0; i < length; ++i)
		{
			if (treatmentSpaceInfo[i].mListID == listID)
				return treatmentSpaceInfo[i];
		}
		CSBaseParam.mCSError.ErrorMessage("listIDに対応するtreatmentSpaceInfoが見つからなかった.");
		return null;
	}
}
