/*
 * Holds one scenario flag value per chapter and flag ID, with instance methods that load, save,
 * read and write a shared Dictionary<int, ScenarioFlagInfo>, the one ScenarioCommand passes as
 * CSBaseParam.mScenarioFlagInfo. Every method keys entries by mScenarioFlagID * 1000 plus the
 * inherited mMapChapterID, so flag 15 of chapter 2 is 15002, and keys stay distinct only while
 * chapter IDs lie in 0..999. The file holds one tab-separated line per entry: chapter, flag ID and
 * value. Reading or writing a flag that is absent reports an error and then adds it to the
 * dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;
using Ionic.Zip;
using System.Security.Cryptography;
using System.Xml.XPath;

/// <summary>
/// シナリオフラグ情報クラス
/// </summary>
public class ScenarioFlagInfo : MapSpotInfo
{
	/// <summary>
	/// シナリオフラグID
	/// </summary>
	public int mScenarioFlagID { get; set; }

	/// <summary>
	/// シナリオフラグ値
	/// </summary>
	public int mScenarioFlag { get; set; }

	/// <summary>
	/// シナリオID
	/// </summary>
	public int mScenarioID { get; set; }

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ScenarioFlagInfo()
	{

	}

	/// <summary>
	/// シナリオフラグ情報テーブル作成
	/// </summary>
	/// <returns>
	/// 作成したシナリオフラグ情報テーブルのカウント
	/// </returns>
	/// <param name='scenarioFlagInfo'>
	/// シナリオフラグ情報リスト
	/// </param>
	/// <param name='filename'>
	/// ファイルパス
	/// </param>
	public int CreateScenarioFlagInfo(Dictionary<int, ScenarioFlagInfo> scenarioFlagInfo, string filename)
	{
		List<string> assetFile = new List<string>();
		CSFile.TextLoadRequest(assetFile, filename);

		int cnt = assetFile.Count;
		
		if (cnt <= 0)
		{
			// フォルダは無かった
			cnt = 0;
		}

		int i = 0;
		for(; i < cnt; i++)
		{
			// Columns are chapter, flag ID and value; a later row with the same key replaces an
			// earlier one, and int.Parse throws on a malformed row, such as a blank line that
			// splits into one empty column.
			string[] columns = assetFile[i].Split('\t');

			ScenarioFlagInfo scenarioFlagInfoTmp = new ScenarioFlagInfo();
			scenarioFlagInfoTmp.mMapChapterID   = int.Parse(columns[0]);
			scenarioFlagInfoTmp.mScenarioFlagID = int.Parse(columns[1]);
			scenarioFlagInfoTmp.mScenarioFlag   = int.Parse(columns[2]);
			scenarioFlagInfo[scenarioFlagInfoTmp.mScenarioFlagID * 1000 + scenarioFlagInfoTmp.mMapChapterID] = scenarioFlagInfoTmp;
		}

		// The return counts rows parsed, so duplicate keys count once per row even though the
		// dictionary keeps one entry per key.
		return i;
	}

	/// <summary>
	/// シナリオフラグ情報テーブル保存
	/// </summary>
	/// <param name='scenarioFlagInfo'>
	/// シナリオフラグ情報リスト
	/// </param>
	/// <param name='filename'>
	/// ファイルパス
	/// </param>
	public void SaveScenarioFlagInfo(Dictionary<int, ScenarioFlagInfo> scenarioFlagInfo, string filename)
	{
		string tmp = string.Empty;

		// Rows are written in dictionary enumeration order with "\n" endings, the layout
		// CreateScenarioFlagInfo reads back.
		foreach(ScenarioFlagInfo scenarioTag in scenarioFlagInfo.Values)
		{
			// タブ区切りのみ作成
			tmp = tmp + scenarioTag.mMapChapterID   + "\t";
			tmp = tmp + scenarioTag.mScenarioFlagID + "\t";
			tmp = tmp + scenarioTag.mScenarioFlag   + "\n";
		}

		CSFile.FileWrite(Encoding.UTF8.GetBytes(tmp), filename);
	}

	/// <summary>
	/// 指定シナリオフラグにセットされている値取得
	/// </summary>
	/// <returns>
	/// 指定シナリオフラグにセットされている値
	/// </returns>
	/// <param name='scenarioFlagInfo'>
	/// シナリオフラグ情報リスト
	/// </param>
	/// <param name='scenarioFlagInfoID'>
	/// シナリオフラグ情報 ID
	/// </param>
	public int GetScenarioFlag(Dictionary<int, ScenarioFlagInfo> scenarioFlagInfo, ScenarioFlagInfo scenarioFlagInfoID)
	{
		if(scenarioFlagInfo == null)
		{
			CSBaseParam.mCSError.ErrorMessage("argument is null.");
			return -1;
		}
		
		int scenarioFlagInfoKey = scenarioFlagInfoID.mScenarioFlagID * 1000 + scenarioFlagInfoID.mMapChapterID;
		
		if(scenarioFlagInfo.ContainsKey(scenarioFlagInfoKey))
		{
			return scenarioFlagInfo[scenarioFlagInfoKey].mScenarioFlag;
		}
		else
		{
			// A missing key is reported, then a 0-valued entry is added through SetScenarioFlag,
			// which reports its own not-found error for the same key, and 0 is returned.
			CSBaseParam.mCSError.ErrorMessage("マップチャプターID / シナリオフラグIDが一致するものが見つからなかった.");
			ScenarioFlagInfo scenarioFlagInfoNew = new ScenarioFlagInfo();
			scenarioFlagInfoNew.mMapChapterID   = scenarioFlagInfoID.mMapChapterID;
			scenarioFlagInfoNew.mScenarioFlagID = scenarioFlagInfoID.mScenarioFlagID;
			scenarioFlagInfoNew.mScenarioFlag   = 0; 
			SetScenarioFlag(scenarioFlagInfo, scenarioFlagInfoNew);
			return scenarioFlagInfoNew.mScenarioFlag;
		}
	}

	/// <summary>
	/// 指定シナリオフラグにセットされている値取得
	/// </summary>
	/// <returns>
	/// 指定シナリオフラグにセットされている値
	/// </returns>
	/// <param name='scenarioFlagInfo'>
	/// シナリオフラグ情報リスト
	/// </param>
	/// <param name='scenarioFlagInfoText'>
	/// シナリオフラグ情報 ID 文字列
	/// </param>
	public int GetScenarioFlag(Dictionary<int, ScenarioFlagInfo> scenarioFlagInfo, string scenarioFlagInfoText)
	{
		// "2:15" gives chapter 2 and flag 15; parts after the second are ignored, and fewer than
		// two parts throw.
		string[] tmp = scenarioFlagInfoText.Replace(" ", string.Empty).Replace("\r", string.Empty).Split(':');

		ScenarioFlagInfo sfi = new ScenarioFlagInfo();
		sfi.mMapChapterID   = int.Parse(tmp[0]);
		sfi.mScenarioFlagID = int.Parse(tmp[1]);

		return GetScenarioFlag(scenarioFlagInfo, sfi);
	}

	/// <summary>
	/// 指定シナリオフラグに設定値を登録
	/// </summary>
	/// <returns>
	/// シナリオフラグに設定した値
	/// </returns>
	/// <param name='scenarioFlagInfo'>
	/// シナリオフラグ情報リスト
	/// </param>
	/// <param name='scenarioFlagInfoID'>
	/// シナリオフラグ情報 ID
	/// </param>
	public int SetScenarioFlag(Dictionary<int, ScenarioFlagInfo> scenarioFlagInfo, ScenarioFlagInfo scenarioFlagInfoID)
	{
		if(scenarioFlagInfo == null)
		{
			CSBaseParam.mCSError.ErrorMessage("argument is null.");
			return -1;
		}
		
		int scenarioFlagInfoKey = scenarioFlagInfoID.mScenarioFlagID * 1000 + scenarioFlagInfoID.mMapChapterID;
		
		if(scenarioFlagInfo.ContainsKey(scenarioFlagInfoKey))
		{
			// An existing entry only has its value overwritten; a new key gets a fresh object, so
			// later changes to scenarioFlagInfoID don't reach the dictionary.
			scenarioFlagInfo[scenarioFlagInfoKey].mScenarioFlag = scenarioFlagInfoID.mScenarioFlag;
			return scenarioFlagInfo[scenarioFlagInfoKey].mScenarioFlag;
		}
		else
		{
			CSBaseParam.mCSError.ErrorMessage("マップチャプターID / シナリオフラグIDが一致するものが見つからなかった.");
			ScenarioFlagInfo scenarioFlagInfoTmp = new ScenarioFlagInfo();
			scenarioFlagInfoTmp.mMapChapterID   = scenarioFlagInfoID.mMapChapterID;
			scenarioFlagInfoTmp.mScenarioFlagID = scenarioFlagInfoID.mScenarioFlagID;
			scenarioFlagInfoTmp.mScenarioFlag   = scenarioFlagInfoID.mScenarioFlag;
			scenarioFlagInfo[scenarioFlagInfoKey] = scenarioFlagInfoTmp;
			return scenarioFlagInfoTmp.mScenarioFlag;
		}
	}

	/// <summary>
	/// 指定シナリオフラグに設定値を登録
	/// </summary>
	/// <returns>
	/// シナリオフラグに設定した値
	/// </returns>
	/// <param name='scenarioFlagInfo'>
	/// シナリオフラグ情報リスト
	/// </param>
	/// <param name='scenarioFlagInfoText'>
	/// シナリオフラグ情報 ID と設定値の文字列
	/// </param>
	public int SetScenarioFlag(Dictionary<int, ScenarioFlagInfo> scenarioFlagInfo, string scenarioFlagInfoText)
	{
		// Needs three colon-separated integers, chapter, flag and value: "2:15:1" stores 1 under
		// key 15002.
		string[] tmp = scenarioFlagInfoText.Replace(" ", string.Empty).Replace("\r", string.Empty).Split(':');
		ScenarioFlagInfo sfi = new ScenarioFlagInfo();
		sfi.mMapChapterID   = int.Parse(tmp[0]);
		sfi.mScenarioFlagID = int.Parse(tmp[1]);
		sfi.mScenarioFlag   = int.Parse(tmp[2]);
		return SetScenarioFlag(scenarioFlagInfo, sfi);
	}
}// end class public
