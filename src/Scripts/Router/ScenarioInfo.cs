/*
 * Loads each map chapter's scenario text from a byte asset into a dictionary keyed by chapter ID,
 * and provides copy and lookup helpers over that dictionary. CreateScenarioInfo is a coroutine, so
 * it must be run through StartCoroutine. It also needs CSVocadol and CachingLoad components on the
 * main camera object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

//--------------------------------------------------
//! @brief シナリオ情報
public class ScenarioInfo
{
	public ScenarioInfo() {}

	public int		mMapChapterID		{ get; set; }	//!< マップチャプターID

	public string	mScenario			{ get; set; }	//!< シナリオ

	//! シナリオ情報を生成
	public IEnumerator CreateScenarioInfo(Dictionary<int, ScenarioInfo> scenarioInfo, Dictionary<int, MapChapterInfo> mapChapterInfo)
	{
		foreach(MapChapterInfo mcInfo in mapChapterInfo.Values)
		{
			ScenarioInfo sInfo 	= new ScenarioInfo();
			sInfo.mMapChapterID		= mcInfo.mMapChapterID;
			MonoBehaviour monoBehaviour = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
			CachingLoad cachingLoad		= CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
			// Chapters load one after another, and each chapter's bytes are read from the static
			// CachingLoad.mByteData once its load coroutine has finished, before the next request
			// starts.
			yield return monoBehaviour.StartCoroutine(cachingLoad.CachingLoadRequest(
				"DataFile", 1, "DataFile/System/Scenario/" + mcInfo.mMapChapterID + ".bytes",
				new System.Func<AssetBundle, string, int>(CachingLoad.CallbackByteDataLoadRequest)));
			// A chapter with no byte data gets no entry, so GetScenarioInfo later logs an error
			// and returns null for that chapter ID.
			if (CachingLoad.mByteData != null)
			{
				sInfo.mScenario	= Encoding.UTF8.GetString(CachingLoad.mByteData);
				scenarioInfo[sInfo.mMapChapterID] = sInfo;
			}

		}
	}

	//! シナリオ情報をコピー
	public void CopyScenarioInfo(ScenarioInfo destination, ScenarioInfo source)
	{
		if(destination == null || source == null)
		{
			CSBaseParam.mCSError.ErrorMessage("argument is null.");
			return;
		}
		destination.mMapChapterID		= source.mMapChapterID;
		destination.mScenario			= source.mScenario;
	}

	//! シナリオ情報を取得
	public ScenarioInfo GetScenarioInfo(Dictionary<int, ScenarioInfo> scenarioInfo, int mapChapterID)
	{
		if(scenarioInfo.ContainsKey(mapChapterID))
			return scenarioInfo[mapChapterID];
		CSBaseParam.mCSError.ErrorMessage("mapChapterIDに対応するscenarioInfoが見つからなかった.");
		return null;
	}
}
