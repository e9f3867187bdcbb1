/*
 * Reads a tab-separated text asset in which each row pairs a map chapter ID with a UID, and groups
 * the rows into one list per chapter. The build step runs as a coroutine through the CSVocadol
 * component and takes its lines from the static CachingLoad.mTextInfo after the load finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//--------------------------------------------------
//! @brief シナリオテクスチャ情報
public class ScenarioTextureInfo
{
	public ScenarioTextureInfo() {}

	public int		mMapChapterID			{ get; set; }	//!< マップチャプターID

	public int		mUID					{ get; set; }	//!< UID

	//! シナリオテクスチャ情報を生成
	public IEnumerator CreateScenarioTextureInfo(Dictionary<int,List<ScenarioTextureInfo> > scenarioTextureInfo, string filename)
	{
		List<string> scenarioTextureInfoText = new List<string>();
		MonoBehaviour monoBehaviour = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
		CachingLoad cachingLoad		= CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
		yield return monoBehaviour.StartCoroutine(cachingLoad.CachingLoadRequest(
			"DataFile", 1, filename,
			new System.Func<AssetBundle, string, int>(CachingLoad.CallbackTextLoadRequest)));

		scenarioTextureInfoText	= CachingLoad.mTextInfo;
		int length				= scenarioTextureInfoText.Count;
		for (int i = 0; i < length; ++i)
		{
			string[] stArrayData				= scenarioTextureInfoText[i].Split('\t');
			ScenarioTextureInfo stInfo			= new ScenarioTextureInfo();
			// Column 0 is the chapter ID and column 1 the UID; int.Parse throws on a missing or
			// non-numeric field, which ends the build at that row.
			stInfo.mMapChapterID				= int.Parse(stArrayData[0]);
			stInfo.mUID							= int.Parse(stArrayData[1]);

			if (!scenarioTextureInfo.ContainsKey(stInfo.mMapChapterID))
			{
				scenarioTextureInfo[stInfo.mMapChapterID] = new List<ScenarioTextureInfo>();
			}
			// Rows are appended to any list already present, so running the build twice on the
			// same dictionary repeats every entry.
			scenarioTextureInfo[stInfo.mMapChapterID].Add(stInfo);
		}
	}

	//! シナリオテクスチャ情報をコピー
	public void CopyScenarioTextureInfo(ScenarioTextureInfo destination, ScenarioTextureInfo source)
	{
		if(destination == null || source == null)
		{
			CSBaseParam.mCSError.ErrorMessage("argument is null.");
			return;
		}
		destination.mMapChapterID		= source.mMapChapterID;
		destination.mUID				= source.mUID;
	}
}
