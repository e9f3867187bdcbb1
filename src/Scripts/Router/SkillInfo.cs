/*
 * Loads skill rows from a tab-separated text asset into a dictionary keyed by skill ID, parsing
 * the category and target columns into their enum types, and provides copy and lookup helpers.
 * Loading runs as a coroutine through the CSVocadol component. It reads its lines from the static
 * CachingLoad.mTextInfo once the load request has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//--------------------------------------------------
//! @brief スキル情報
public class SkillInfo
{
	public SkillInfo() {}

	//! スキル
	public int					mSkillID	{ get; set; }	//!< スキルID
	public string				mName		{ get; set; }	//!< 名前
	public SkillCategoryType	mCategory	{ get; set; }	//!< カテゴリ
	public SkillTargetType		mTarget		{ get; set; }	//!< ターゲット
	public string				mComment	{ get; set; }	//!< 説明文
	public int					mProbability{ get; set; }	//!< 発動率
	/// <summary>
	/// This field and the next two keep the raw column text; nothing here parses them further.
	/// </summary>
	public string				mParam		{ get; set; }	//!< パラメータ
	public string				mCritical	{ get; set; }	//!< クリティカル
	public string				mMiss		{ get; set; }	//!< ミス

	//! スキル情報を生成
	public IEnumerator CreateSkillInfo(Dictionary<int, SkillInfo> skillInfo, string filename)
	{
		List<string> skillInfoText = new List<string>();
		MonoBehaviour monoBehaviour = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
		CachingLoad cachingLoad		= CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
		yield return monoBehaviour.StartCoroutine(cachingLoad.CachingLoadRequest(
			"DataFile", 1, filename,
			new System.Func<AssetBundle, string, int>(CachingLoad.CallbackTextLoadRequest)));

		skillInfoText				= CachingLoad.mTextInfo;
		int length					= skillInfoText.Count;
		for (int i = 0; i < length; ++i)
		{
			string[] stArrayData			= skillInfoText[i].Split('\t');
			SkillInfo skInfo				= new SkillInfo();
			skInfo.mSkillID					= int.Parse(stArrayData[0]);
			skInfo.mName					= stArrayData[1];
			// Enum.Parse accepts either a member name or its numeric value and throws on anything
			// else, which stops the load at that row.
			skInfo.mCategory				= (SkillCategoryType)System.Enum.Parse(typeof(SkillCategoryType), stArrayData[2]);
			skInfo.mTarget					= (SkillTargetType)System.Enum.Parse(typeof(SkillTargetType), stArrayData[3]);
			skInfo.mComment					= stArrayData[4];
			// Columns run skill ID, name, category, target, comment, activation rate, then the
			// three raw text columns, nine fields in all.
			skInfo.mProbability				= int.Parse(stArrayData[5]);
			skInfo.mParam					= stArrayData[6];
			skInfo.mCritical				= stArrayData[7];
			skInfo.mMiss					= stArrayData[8];
			// A repeated skill ID keeps the last row read.
			skillInfo[skInfo.mSkillID]		= skInfo;
		}
	}

	//! スキル情報をコピー
	public void CopySkillInfo(SkillInfo destination, SkillInfo source)
	{
		if(destination == null || source == null)
		{
			CSBaseParam.mCSError.ErrorMessage("argument is null.");
			return;
		}
		// A field-by-field copy; strings are immutable and enums are values, so the destination
		// shares nothing that later edits to the source could change.
		destination.mSkillID		= source.mSkillID;
		destination.mName			= source.mName;
		destination.mCategory		= source.mCategory;
		destination.mTarget			= source.mTarget;
		destination.mComment		= source.mComment;
		destination.mProbability	= source.mProbability;
		destination.mParam			= source.mParam;
		destination.mCritical		= source.mCritical;
		destination.mMiss			= source.mMiss;
	}

	//! スキル情報を取得
	public SkillInfo GetSkillInfo(Dictionary<int,SkillInfo> skillInfo, int skillID)
	{
		if(skillInfo.ContainsKey(skillID))
			return skillInfo[skillID];
		CSBaseParam.mCSError.ErrorMessage("skillIDに対応するskillInfoが見つからなかった.");
		return null;
	}
}
