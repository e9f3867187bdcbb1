/*
 * Loads ADV image size data from a tab-separated text asset into a dictionary keyed by image name.
 * It waits on the shared caching loader before reading its static text buffer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class UnitADVImageInfo{
	public UnitADVImageInfo(){}

	public string mImageName{get;set;}
	public int mWidth{get;set;}
	public int mHeight{get;set;}

	/// <summary>
	/// Columns are name, width and height, in that order. A repeated image name keeps the last row,
	/// and a non-numeric size makes int.Parse throw.
	/// </summary>
	public IEnumerator CreateUnitADVImageInfo(Dictionary<string,UnitADVImageInfo> unitADVImageInfo, string filename){
		List<string> unitADVImageInfoText = new List<string>();
		
		MonoBehaviour mono = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
		CachingLoad load = CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
		yield return mono.StartCoroutine(load.CachingLoadRequest( "DataFile", 1, filename, CachingLoad.CallbackTextLoadRequest ));
		unitADVImageInfoText = CachingLoad.mTextInfo;
		
		int length = unitADVImageInfoText.Count;
		for(int index = 0; index < length; index++){
			string[] stArrayData = unitADVImageInfoText[index].Split('\t');
			
			UnitADVImageInfo uaiInfo = new UnitADVImageInfo();
			uaiInfo.mImageName = stArrayData[0];
			uaiInfo.mWidth = int.Parse(stArrayData[1]);
			uaiInfo.mHeight = int.Parse(stArrayData[2]);
			
			unitADVImageInfo[uaiInfo.mImageName] = uaiInfo;
		}		
	}
}
