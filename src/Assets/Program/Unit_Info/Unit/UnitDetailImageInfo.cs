/*
 * Loads detail image size data from a tab-separated text asset into a dictionary keyed by image
 * name. It waits on the shared caching loader and then reads its static text buffer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class UnitDetailImageInfo{
	public UnitDetailImageInfo(){}

	public string mImageName{get;set;}
	public int mWidth{get;set;}
	public int mHeight{get;set;}

	/// <summary>
	/// Columns are name, width and height. A repeated name keeps the last row, and a non-numeric
	/// width or height makes int.Parse throw.
	/// </summary>
	public IEnumerator CreateUnitDetailImageInfo(Dictionary<string,UnitDetailImageInfo> unitDetailImageInfo, string filename){
		List<string> unitDetailImageInfoText = new List<string>();
		
		MonoBehaviour mono = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
		CachingLoad load = CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
		
		yield return mono.StartCoroutine(load.CachingLoadRequest( "DataFile", 1, filename, CachingLoad.CallbackTextLoadRequest ));
		
		unitDetailImageInfoText = CachingLoad.mTextInfo;
		
		int length = unitDetailImageInfoText.Count;
		for(int index = 0; index < length; index++){
			string[] stArrayData = unitDetailImageInfoText[index].Split('\t');
			
			UnitDetailImageInfo udiInfo = new UnitDetailImageInfo();
			udiInfo.mImageName = stArrayData[0];
			udiInfo.mWidth = int.Parse(stArrayData[1]);
			udiInfo.mHeight = int.Parse(stArrayData[2]);
			
			unitDetailImageInfo[udiInfo.mImageName] = udiInfo;
		}
	}
}
