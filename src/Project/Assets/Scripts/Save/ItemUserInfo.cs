/*
 * Keeps the player's item stock as one ItemUserInfo per item ID, each combining the master item
 * fields with a possession count. CreateItemUserInfo and SaveItemUserInfo read and write
 * tab-separated rows of item ID and count. GetNewItem adds to a count up to a ceiling taken from
 * the user config and reports the amount actually added to MissionEvent.
 */
using System.Collections.Generic;
using System.Text;
using System;

public class ItemUserInfo :
	ItemBaseInfo
{
	///-----------------------------
	///所持数
	public int mPossessions	{get;set;}
	///-----------------------------
	///  アイテムユーザーデータの読み込み処理を行う.
	///
	///  @param itemUserInfo アイテム情報が代入される変数.
	///  @param itemBaseInfo アイテムのベース情報.
	///  @param filename アイテム情報が格納されているファイルの場所をフルパスで入力する.
	///  @return 読み込んだ件数.
	///-----------------------------
	public int CreateItemUserInfo(
		Dictionary<int, ItemUserInfo>		itemUserInfo,
		Dictionary<int, ItemBaseInfo>		itemBaseInfo,
		string								filename
		)
	{
		//=============================
		///データの読込。
		var	itemUserInfoText	= new List<string>();		///ユーザーアイテムデータを格納する。
		// The rows parsed below come from this list; each row needs the item ID, then the count.
		CSFile.TextLoadRequest(itemUserInfoText, filename);
		//=============================
		//-----------------------------
		///元となるデータから、最大所持数を読み込む。
		var rowCount	= int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_ITEM_MAX]);
		//最大値の検査
		if( rowCount > 50000)
		{
			rowCount = 50000;
		}
		//最小値の検査
		if( rowCount < 50000)
		{
			rowCount = 50000;
		}
		//-----------------------------
		//ユーザーにおけるデータの最大量の検査。
		if( rowCount > itemUserInfoText.Count)
		{
			// Only rows present in the file are read, so the return value is the number of rows
			// parsed, not the number of distinct items.
			rowCount = itemUserInfoText.Count;
		}
		//-----------------------------
		///未所持アイテムを含む、全アイテム情報の取得
		for( int i = 0; i < rowCount; i++)
		{	var	stArrayData	= itemUserInfoText[i].Split('\t');
			//-----------------------------
			///所持アイテム情報の登録
			var	dest	= new ItemUserInfo();
			var	src		= new ItemBaseInfo();
			//アイテムのＩＤ
			dest.mItemID	= int.Parse(stArrayData[0]);
			// Master fields for the item ID are copied in before the count is set; a repeated item
			// ID replaces the earlier entry in the dictionary.
			src.CopyItemBaseInfo( dest, src.GetItemBaseInfo( itemBaseInfo, dest.mItemID ));
			//アイテム所持数
			dest.mPossessions	= int.Parse(stArrayData[1]);
			//-----------------------------
			///管理用辞書へ追加
			itemUserInfo[dest.mItemID]	= dest;
		}
		return rowCount;
	}
	
	///-----------------------------
	///  アイテムユーザーデータの書き込み処理を行う.
	///
	///  @param itemUserInfo 書き込むアイテム情報.
	///  @param filename アイテム情報を格納するファイルの場所をフルパスで入力する.
	///  @return なし.
	///-----------------------------
	public void SaveItemUserInfo( Dictionary<int, ItemUserInfo>	itemUserInfo, string filename )
	{
		// Each entry becomes one line of item ID, tab and count, the same layout the loader reads.
		string	buffer	= string.Empty;
		//-----------------------------
		///書き込むデータの生成。
		foreach( var data in itemUserInfo.Values)
		{
			//アイテムのＩＤ
			buffer	+=	data.mItemID	+	"\t";
			//アイテム所持数
			buffer	+=	data.mPossessions	+	"\n";
		}
		//-----------------------------
		///データの書き込み。
		CSFile.FileWrite(
			System.Text.Encoding.UTF8.GetBytes(buffer),
			filename
		);
	}
	///-----------------------------
	///  アイテムユーザー構造体のコピー処理を行う.
	///  @param destination コピー先.
	///  @param sourse コピー元.
	///  @return なし.
	///-----------------------------
	public void
	CopyItemUserInfo( ItemUserInfo destination, ItemUserInfo source )
	{
		//-----------------------------
		///詳細エラー処理
		//関数の入口チェック
		if( destination == null || source == null )
		{
			// A null argument is reported and nothing is copied.
			CSBaseParam.mCSError.ErrorMessage("argument is null.");
			return;
		}
		//-----------------------------
		destination.CopyItemBaseInfo(destination, source);
		// Base fields are copied through CopyItemBaseInfo before the count.
		destination.mPossessions		    = source.mPossessions;
	}
	///-----------------------------
	///  itemInfoからアイテム情報のインデックスを取得する。
	///  @param itemInfo 取得対象リスト。
	///  @param itemID 取得するＩＤ値。
	///  @return インデックス。見つからなければ-1。
	///-----------------------------
	public int
	GetItemUserInfoIndex( List<ItemUserInfo>	itemInfo, int itemID )
	{
		///-----------------------------
		///リストからデータを検索。
		for( int i = 0, limit = itemInfo.Count; i < limit; i++)
		{
			// Linear scan by item ID; a miss reports an error and returns -1.
			if( itemInfo[i].mItemID == itemID )
			{
				///-----------------------------
				///  データを発見したら、処理を抜ける。
				return i;
			}
		}
		//-----------------------------
		//詳細エラー処理
		CSBaseParam.mCSError.ErrorMessage(
			"itemIDに対するitemInfoが見つからなかった.");
		return -1;
	}
	
	///-----------------------------
	///  アイテムユーザー情報から情報を取得する。
	///  @param itemID 取得するＩＤ値。
	///  @return アイテムユーザー情報。見つからなければnull。
	///-----------------------------
	public ItemUserInfo
	GetItemUserInfo( Dictionary<int, ItemUserInfo> itemUserInfo, int	itemID )
	{
		//-----------------------------
		///辞書情報を返す。
		if( itemUserInfo.ContainsKey(itemID) == true)
		{
			return	itemUserInfo[itemID];
		}
		//-----------------------------
		//詳細エラー処理
		CSBaseParam.mCSError.ErrorMessage(
			"itemIDに対するitemUserInfoが見つからなかった.");
		// A miss reports an error and returns null.
		return null;
	}
	
	///-----------------------------
	///  新しくアイテムを手に入れた時の情報更新
	///  @parram itemUserInfo アイテム保持情報
	///  @param newItemID	入手するアイテムｉｄ
	///  @param possessions 入手アイテム個数
	///  @return 実際に増やした個数
	///-----------------------------
	public int GetNewItem(Dictionary<int, ItemUserInfo> itemUserInfo, int newItemID, int possessions)
	{
		//-----------------------------
		//アイテム保持数状況の確認
		ItemUserInfo	tmpIUser			= GetItemUserInfo(itemUserInfo, newItemID);
		// The item must already be in itemUserInfo, since its current count is read straight from
		// the looked-up entry. The cap is the configured maximum limited to 50000; at or above it
		// nothing changes and 0 is returned.
		var	tmpMaxPossesion	= int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_ITEM_MAX]);
		if( tmpMaxPossesion > 50000)
		{
			tmpMaxPossesion = 50000;
		}

		//-----------------------------
		//頭打ちかどうかの判定
		if(tmpIUser.mPossessions >= tmpMaxPossesion)
		{
			//頭打ちなら何も無し
			return 0;
		}
		
		//-----------------------------
		//リミッター
		if(tmpIUser.mPossessions + possessions  > tmpMaxPossesion)
		{
			//-----------------------------
			//入手数が上限を越える
			int tmpPos = tmpMaxPossesion - tmpIUser.mPossessions;
			// Only the room left is added: with a cap of 50000, 49990 held and 20 gained, tmpPos
			// is 10 and the count becomes 50000.
			tmpIUser.mPossessions	 = tmpMaxPossesion;
			//-----------------------------
			//加算した差分だけミッションイベントを処理する
			MissionEvent.MissionEventAction00007(newItemID,tmpPos);
			// MissionEvent is told the amount actually added, and the same amount is returned.
			return tmpPos;
		
		}else{
			//-----------------------------
			//入手した数を足していく
			tmpIUser.mPossessions	= tmpIUser.mPossessions + possessions;
			//ミッションイベントを処理する
			MissionEvent.MissionEventAction00007(newItemID,possessions);
			//所持数が大丈夫なら、増やした数を返す。
			return possessions;
		}
	}
}
