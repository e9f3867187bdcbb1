using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



//! ドロップユニット情報.
public class DropUnitInfo
{
	//! コンストラクタ
    public DropUnitInfo()
    {
    }
    //! ドロップユニットID(int).
	public int mDropUID { 
        get;
        set;
    }
    //! DB-UUID(int).
	public int mUID { 
        get;
        set;
    }
    //! ドロップ確率(int).
	public int mDropProbability { 
        get;
        set;
    }

	// --------------------------------------------------
    //! CSVファイルからドロップユニット情報の作成処理
    //! @param dropUnitInfo ファイル内容を格納するドロップユニット情報リスト
    //! @param filename ファイル名(文字コードはUTF-8)
	// -------------------------------------------------- 
    public IEnumerator CreateDropUnitInfo(List<DropUnitInfo> dropUnitInfo, string filename)
    {
    	// The rows come from the static CachingLoad.mTextInfo, which is read only after the
    	// yielded load coroutine has finished.
    	List<string> dropUnitInfoText = new List<string>();   //カラムに分割された1行テキスト情報
       	
     	// Vocadol格納キャラのVocadol.
        MonoBehaviour mb = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
        // Vocadol格納キャラのCachingLoad.
        CachingLoad caching = CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
        // CSVファイル読込.
        yield return mb.StartCoroutine(caching.CachingLoadRequest("DataFile",1,filename,CachingLoad.CallbackTextLoadRequest));
        // 結果の受け取り.
        dropUnitInfoText = CachingLoad.mTextInfo;


   	
        // Rows are tab-separated. Each row needs at least three integer columns, or
        // Split/int.Parse throws and the coroutine stops with the earlier rows already inserted.
        int colNum = dropUnitInfoText.Count;
        for(int i = 0; i < colNum; ++i)
        {
			string[] stArrayData = dropUnitInfoText[i].Split('\t');
			
            DropUnitInfo duInfo = new DropUnitInfo();
            
			duInfo.mDropUID = int.Parse(stArrayData[0]);
			duInfo.mUID = int.Parse(stArrayData[1]);
			duInfo.mDropProbability = int.Parse(stArrayData[2]);
            
            // Inserting at i puts the file rows at positions 0..n-1 in file order, ahead of
            // anything the list already held. Insert(i) stays valid because i never exceeds Count.
            dropUnitInfo.Insert(i,duInfo);
        }
    }
    
	// --------------------------------------------------
    //! ドロップユニット情報のコピー処理
    //! DropUnitInfoのすべての情報をコピーする
    //! @param destination コピー先のDropUnitInfo
	//! @param source コピー元のDropUnitInfo
	// -------------------------------------------------- 
    public void CopyDropUnitInfo(DropUnitInfo destination, DropUnitInfo source)
    {
    	if(destination == null || source == null)
    	{
    		CSBaseParam.mCSError.ErrorMessage("argument is null.");
    		return;
    	}
    	destination.mDropUID = source.mDropUID;
    	destination.mUID = source.mUID;
    	destination.mDropProbability = source.mDropProbability;
    }

	// --------------------------------------------------
    //! ドロップユニット情報(drop_uid)の取得処理
    //! ドロップユニット情報リストから、ドロップユニット情報を取得する
    //! @param dropUnitInfo ドロップユニット情報リスト
    //! @param dropUnitID ドロップユニットID
    //! @retval　成功時：ドロップユニット情報リスト，失敗時：null
	// --------------------------------------------------
    public List<DropUnitInfo> GetDropUnitInfo(List<DropUnitInfo> dropUnitInfo,int dropUnitID)
    {
        List<DropUnitInfo> dropUnitInfoList = new List<DropUnitInfo>();
		int colNum = dropUnitInfo.Count;
		
		for(int i = 0;i < colNum; ++i)
		{
			// Several rows may share one drop ID. Every match is returned, in list order.
			if(dropUnitInfo[i].mDropUID == dropUnitID)
			{
				dropUnitInfoList.Add(dropUnitInfo[i]);
			}
		}
        
        if(dropUnitInfoList.Count > 0)
        {
        	return dropUnitInfoList;
        }
        
        
    	// When nothing matches, callers get null, not an empty list.
    	CSBaseParam.mCSError.ErrorMessage("dropUnitIDに対応するdropUnitInfoが見つからなかった."); 
        return null;

    }

}
//eof
