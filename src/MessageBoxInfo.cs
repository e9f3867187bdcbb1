/*
 * Defines a message window record, made of an ID, a title, a message and three button image names,
 * and loads a dictionary of these records from a tab-separated data file. CreateMessageBoxInfo
 * runs as a coroutine: it waits for CachingLoad to fetch the file, then reads the lines from the
 * static CachingLoad.mTextInfo and keys each record by its ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



//! メッセージウインドウ情報.
public class MessageBoxInfo
{
	// --------------------------------------------------
    //! コンストラクタ
	// --------------------------------------------------
    public MessageBoxInfo()
    {
    }
    //! メッセージウインドウID(int).
    public int mMessageBoxID { 
        get;
        set;
    }
    //! タイトル(utf-8)
	public string mTitle { 
        get;
        set;
    }
    //! メッセージ(utf-8)
	public string mMessage { 
        get;
        set;
    }
    //! 左ボタン情報(utf-8)
	public string mLeftButtonImageName { 
        get;
        set;
    }
    //! 右ボタン情報(utf-8)
	public string mRightButtonImageName { 
        get;
        set;
    }
    //! 中央ボタン情報(utf-8)
	public string mCenterButtonImageName { 
        get;
        set;
    }

    // --------------------------------------------------
    //! CSVファイルからメッセージウインドウ情報の作成処理
    //! @param messageBoxInfo ファイル内容を格納するメッセージウインドウ情報ディクショナリ
    //! @param filename ファイル名(文字コードはUTF-8)
	// -------------------------------------------------- 
    public IEnumerator CreateMessageBoxInfo(Dictionary<int, MessageBoxInfo> messageBoxInfo,string filename)
    {
    	// ロード先から1行ずつ読む.
    	List<string> messageBoxInfoText = new List<string>();   // カラムに分割された1行テキスト情報.
        // Vocadol格納キャラのVocadol.
        MonoBehaviour mb = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
        // Vocadol格納キャラのCachingLoad.
        CachingLoad caching = CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
        // CSVファイル読込.
        yield return mb.StartCoroutine(caching.CachingLoadRequest("DataFile",1,filename,CachingLoad.CallbackTextLoadRequest));
        // 結果の受け取り.
        messageBoxInfoText = CachingLoad.mTextInfo;
        
        // Reading the count here depends on the yield above having completed.
        int colNum = messageBoxInfoText.Count;
        for(int i = 0; i < colNum; ++i)
        {
			// Each line needs six columns; fewer columns throw IndexOutOfRangeException, and a
			// non-numeric ID makes int.Parse throw.
			string[] stArrayData = messageBoxInfoText[i].Split('\t');
			
            MessageBoxInfo mbInfo = new MessageBoxInfo();
			
			mbInfo.mMessageBoxID = int.Parse(stArrayData[0]);
			mbInfo.mTitle = stArrayData[1];
			mbInfo.mMessage = stArrayData[2];
			mbInfo.mLeftButtonImageName = stArrayData[3];
			// The file order is left, center, right, which differs from the property order, so
			// column 4 maps to center and column 5 maps to right.
			mbInfo.mCenterButtonImageName = stArrayData[4];
			mbInfo.mRightButtonImageName = stArrayData[5];
            
            // A repeated ID keeps the last line.
            messageBoxInfo[mbInfo.mMessageBoxID] = mbInfo;
        }
    }
}
//eof
