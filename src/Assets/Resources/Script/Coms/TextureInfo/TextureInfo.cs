/// <summary>
/// Holds one texture's file name, atlas type and atlas index, and fills a caller's dictionary keyed
/// by file name from tab-separated lines (name, type, index). CreateTextureInfo is a coroutine that
/// waits for CachingLoad, then reads the static CachingLoad.mTextInfo list. CreateTextureInfoEx
/// loads synchronously through CSFile. A repeated file name overwrites the earlier entry.
/// </summary>
public class TextureInfo
{
	public string	mFileName		{ get; set; }
	public AtlasType mAtlasType		{ get; set; }
	public int mAtlasIndex			{ get; set; }

	public System.Collections.IEnumerator CreateTextureInfo( System.Collections.Generic.Dictionary<string,TextureInfo> textureInfo, string filename )
	{
		System.Collections.Generic.List<string> textureInfoText = new System.Collections.Generic.List<string>();
		UnityEngine.MonoBehaviour monoBehaviour = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
		CachingLoad cachingLoad = CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
		yield return monoBehaviour.StartCoroutine(cachingLoad.CachingLoadRequest("DataFile", 1, filename, CachingLoad.CallbackTextLoadRequest));
		// This static list is read only after the yielded load coroutine has finished.
		textureInfoText = CachingLoad.mTextInfo;
		int listIndexEnd = textureInfoText.Count;
		for( int index = 0; index < listIndexEnd; index ++ ) {
			string[]	stArrayData		= textureInfoText[index].Split('\t');
			
			TextureInfo	tInfo			= new TextureInfo();
			tInfo.mFileName				= stArrayData[0];
			
			// The second column must be an AtlasType name, or Enum.Parse throws. This path never
			// sets mAtlasIndex, so it stays 0.
			tInfo.mAtlasType	= ( AtlasType )System.Enum.Parse( typeof( AtlasType ), stArrayData[1] );
			
			textureInfo[tInfo.mFileName]	= tInfo;
		}
	}
	
	//テキストファイルの読み込み →　ファイルの読み込みが終わったら変数に格納
	//return でディクショナリーの登録数を返す
	public int CreateTextureInfoEx( System.Collections.Generic.Dictionary<string,TextureInfo> textureInfo, string filename ){
		System.Collections.Generic.List<string> textureInfoText			= new System.Collections.Generic.List<string>();
		CSFile.TextLoadRequest( textureInfoText, filename );
		int listIndexEnd = textureInfoText.Count;

		for( int index = 0; index < listIndexEnd; index ++ ) {
			string[]	stArrayData		= textureInfoText[index].Split('\t');
			TextureInfo	tInfo			= new TextureInfo();
			
			tInfo.mFileName				= stArrayData[0];
			tInfo.mAtlasType	= ( AtlasType )System.Enum.Parse( typeof( AtlasType ), stArrayData[1] );
			tInfo.mAtlasIndex	= int.Parse( stArrayData[2] );
			
			textureInfo[tInfo.mFileName]	= tInfo;
		}
		// Counts lines, not dictionary entries: three lines with two distinct names return 3.
		return listIndexEnd;
	}
	
	public void CopyTextureInfo( TextureInfo destination, TextureInfo source )
	{
		// When either argument is null, only an error is logged and nothing is copied.
		if( destination == null || source == null ) {
			CSBaseParam.mCSError.ErrorMessage( "argument is null." );
			return;
		}
		
		destination.mFileName				= source.mFileName;
		
		destination.mAtlasType				= source.mAtlasType;
		destination.mAtlasIndex				= source.mAtlasIndex;

	}
}
