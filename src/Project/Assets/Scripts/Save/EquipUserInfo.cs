/*
 * Keeps the player's owned equipment. It loads and saves the equipment as tab-separated rows of
 * equipment ID and lock flag, and tracks each piece in a dictionary under an EUID key. The static
 * mEmptyEUIDList is a pool of free EUIDs shared by all instances. CreateEquipUserInfo rebuilds
 * that pool, so it must run before GetNewEquipment or SetEquip draw EUIDs from it or return them
 * to it. SetEquip moves a piece out of the dictionary into one of a unit's four slots, first
 * handing any piece already in that slot back to inventory through GetNewEquipment; RemoveEquip
 * does only that hand-back. CheckType gates equipping on level, attribute and weapon type.
 */
using System.Collections.Generic;
using System.Text;
using System;

/// <summary>
/// Adds an EUID key and a lock flag to the master equipment fields; instances serve both as records
/// and as the object whose methods manage the shared dictionaries and the free-EUID pool.
/// </summary>
public class EquipUserInfo :
	EquipBaseInfo
{
	///-----------------------------
	///ユーザー管理用装備のＩＤ
	public int mEUID	{get;set;}
	///ロックフラグ
	public int mLockFlag	{get;set;}
	///未使用のＥＵＩＤリスト
	public static List<int> mEmptyEUIDList	{get;set;}
	///-----------------------------
	///  装備ユーザーデータの読み込み処理を行う.
	///
	///  @param equipUserInfo 装備情報が代入される変数.
	///  @param equipBaseInfo 装備のベース情報.
	///  @param filename 装備情報が格納されているファイルの場所をフルパスで入力する.
	///  @return 読み込んだ件数.
	///-----------------------------
	public int CreateEquipUserInfo(
								   Dictionary<int, EquipUserInfo> equipUserInfo,
								   Dictionary<int, EquipBaseInfo> equipBaseInfo,
								   string filename
								   )
	{
		//=============================
		///データの読込。
		List<string> equipUserInfoText = new List<string>();
		// The rows parsed below come from the list this call fills; each row needs at least two
		// tab-separated fields, equipment ID then lock flag.
		CSFile.TextLoadRequest(equipUserInfoText, filename);
		//=============================
		//-----------------------------
		///元となるデータから、最大所持数を読み込む。
		var rowCount	= int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_EQUIP_MAX]);
		//最大値の検査
		if( rowCount > 100)
		{
			// Holdings are capped at 100, the same size as the EUID pool built below, so a
			// configured 150 becomes 100.
			rowCount = 100;
		}
		//-----------------------------
		//ユーザーにおけるデータの最大量の検査。
		if( rowCount > equipUserInfoText.Count)
		{
			// Only as many rows as the file has are read: with a cap of 100 and 7 rows, rowCount
			// becomes 7, which is also the value returned.
			rowCount = equipUserInfoText.Count;
		}
		//-----------------------------
		//mEmptyEUIDListを初期化する
		mEmptyEUIDList	= new List<int>();	//初期化
		// Rebuilds the free-EUID pool from scratch as the values 1 through 100, discarding any
		// pool left by an earlier load.
		for ( int i = 0; i < 100; i++ )
		{
			mEmptyEUIDList.Add( i + 1 );
		}
		//-----------------------------
		///保有装備情報の取得
		for( int i = 0; i < rowCount; i++)
		{	var	stArrayData	= equipUserInfoText[i].Split('\t');
			//-----------------------------
			///保有装備情報の登録
			var	dest	= new	EquipUserInfo();
			var	src		= new	EquipBaseInfo();
			//装備のＩＤ
			dest.mEquipID	= int.Parse(stArrayData[0]);
			// src only carries the instance methods; the master record for this equipment ID is
			// copied into dest, so every loaded piece has the master stats alongside the lock flag
			// and the EUID taken from the loop index.
			src.CopyEquipBaseInfo( dest, src.GetEquipBaseInfo( equipBaseInfo, dest.mEquipID ));
			//ロックフラグ
			dest.mLockFlag	= int.Parse(stArrayData[1]);
			//ＥＵＩＤ
			dest.mEUID	= i;
			//-----------------------------
			///管理用辞書へ追加
			equipUserInfo[dest.mEUID]	= dest;
			//-----------------------------
			///mEmptyEUIDListから取得した装備情報を削除する
			mEmptyEUIDList.Remove( dest.mEUID );
		}
		//-----------------------------
		return rowCount;
	}
	///-----------------------------
	///  装備ユーザーデータの書き込み処理を行う.
	///
	///  @param equipUserInfo 書き込む装備情報.
	///  @param filename 装備情報を格納するファイルの場所をフルパスで入力する.
	///  @return なし.
	///-----------------------------
	public void SaveEquipUserInfo( Dictionary<int, EquipUserInfo>	equipUserInfo, string filename )
	{
		// Each entry becomes one line of equipment ID, tab and lock flag; the EUID is not written,
		// so the next load assigns EUIDs again by row order.
		string	buffer	= string.Empty;
		//-----------------------------
		///書き込むデータの生成。
		foreach( var data in	equipUserInfo.Values)
		{
			//装備のＩＤ
			buffer	+=	data.mEquipID	+	"\t";
			//ロックフラグ
			buffer	+=	data.mLockFlag	+	"\n";
		}
		//-----------------------------
		///データの書き込み。
		CSFile.FileWrite(
			System.Text.Encoding.UTF8.GetBytes(buffer),
			filename
		);
	}
	///-----------------------------
	///  装備ユーザー構造体のコピー処理を行う.
	///  @param destination コピー先.
	///  @param sourse コピー元.
	///  @return なし.
	///-----------------------------
	public void
	CopyEquipUserInfo( EquipUserInfo destination, EquipUserInfo source )
	{
		//-----------------------------
		///詳細エラー処理
		//関数の入口チェック
		if( destination == null || source == null )
		{
			// When either argument is null, an error is reported and destination is left
			// untouched.
			CSBaseParam.mCSError.ErrorMessage("argument is null.");
			return;
		}
		//-----------------------------
		destination.CopyEquipBaseInfo(destination, source);
		// Base fields are copied first through CopyEquipBaseInfo, then the two user-only fields,
		// EUID included.
		destination.mLockFlag		    = source.mLockFlag;
		destination.mEUID	      = source.mEUID;
	}

	///-----------------------------
	///  equipInfoから装備情報のインデックスを取得する。
	///  @param equipInfo 取得対象リスト。
	///  @param euid 取得するＩＤ値。
	///  @return インデックス。見つからなければ-1。
	///-----------------------------
	public int
	GetEquipUserInfoIndex( List<EquipUserInfo>	equipInfo, int euid )
	{
		///-----------------------------
		///リストからデータを検索。
		for( int i = 0, limit = equipInfo.Count; i < limit; i++)
		{
			// Linear scan by EUID; on a miss an error is reported and -1 is returned, so callers
			// must check the result before indexing.
			if( equipInfo[i].mEUID == euid )
			{
				///-----------------------------
				///  データを発見したら、処理を抜ける。
				return i;
			}
		}
		//-----------------------------
		//詳細エラー処理
		CSBaseParam.mCSError.ErrorMessage(
			"euidに対するequipInfoが見つからなかった.");
		return -1;
	}
	
	///-----------------------------
	///  装備ユーザー情報から情報を取得する。
	///  @param euid 取得するＩＤ値。
	///  @return 装備ユーザー情報。見つからなければnull。
	///-----------------------------
	public EquipUserInfo
	GetEquipUserInfo( Dictionary<int, EquipUserInfo> equipUserInfo, int	euid )
	{
		//-----------------------------
		///辞書情報を返す。
		if( equipUserInfo.ContainsKey(euid) == true)
		{
			return equipUserInfo[euid];
		}
		//-----------------------------
		//詳細エラー処理
		CSBaseParam.mCSError.ErrorMessage(
			"euidに対するequipUserInfoが見つからなかった.");
		// A missing EUID reports an error and yields null rather than throwing.
		return null;
	}
	
	///-----------------------------
	///  ユニットに装備をつける。
	///  @param unitUserInfo 装備するユニット。
	///  @param euid 装備するＩＤ値。
	///  @param equipNum つける装備位置。
	///  @return なし。
	///-----------------------------
	public void
	SetEquip(
		Dictionary<int, EquipBaseInfo> equipBaseInfo,
		Dictionary<int, EquipUserInfo> equipUserInfo, 
		UnitUserInfo unitUserInfo, int euid, int equipNum)
	{
		//-----------------------------
		///正しく装備できるかを調べる.
		if( euid >= 0 )
		{
			// A non-negative euid names a piece to equip and must exist in equipUserInfo; it is
			// checked against the unit and slot before anything changes. A negative euid skips the
			// check and means the slot is to be emptied.
			var flag = CheckType( unitUserInfo, equipUserInfo[euid], equipNum );
			if(flag == false)
			{
				CSBaseParam.mCSError.ErrorMessage(
					"【警告】装備ができないため終了."
				);
				return;
			}
		}
		//-----------------------------
		switch( equipNum )
		{
		// Slot 0 is the main slot held in mEquip1; cases 1 to 3 repeat the same steps for mEquip2
		// to mEquip4, and any other equipNum changes nothing.
		case 0:
			//-----------------------------
			///装備を外して、外した装備を返す
			if(unitUserInfo.mEquip1 != 0)
			{
				// The piece currently in the slot is re-registered in the global CSBaseParam
				// inventory under a fresh EUID. A null result means the inventory is full, so a
				// message is shown and both the unit and the new piece stay as they were.
				var tmp	= GetNewEquipment(
					CSBaseParam.mEquipBaseInfo,
					CSBaseParam.mEquipUserInfo,
					unitUserInfo.mEquip1
				);
				if( tmp == null )
				{
					NotRemoveMmessage();
					return;	//nullなら装備ができない
				}
			}
			//-----------------------------
			///装備の変え
			if( euid >= 0 )
			{
				// The unit stores the equipment ID, not the EUID. The record's mEUID is set to
				// -1000 for this slot (the other slots use -1001 to -1003), the record leaves the
				// dictionary, and its EUID goes back to the free pool for reuse.
				unitUserInfo.mEquip1	= equipUserInfo[euid].mEquipID;
				equipUserInfo[euid].mEUID = -1000;
				equipUserInfo.Remove( euid );
				mEmptyEUIDList.Add( euid );
			}else{
				// With a negative euid, the old piece has already gone back to inventory, so the
				// slot is simply cleared to 0.
				unitUserInfo.mEquip1	= 0;
			}
			return;
		case 1:
			//-----------------------------
			///装備を外して、外した装備を返す
			if(unitUserInfo.mEquip2 != 0)
			{
				var tmp	= GetNewEquipment(
					CSBaseParam.mEquipBaseInfo,
					CSBaseParam.mEquipUserInfo,
					unitUserInfo.mEquip2);
				if( tmp == null )
				{
					NotRemoveMmessage();
					return;	//nullなら装備ができない
				}
			}
			//-----------------------------
			///装備の変え
			if( euid >= 0 )
			{
				unitUserInfo.mEquip2	= equipUserInfo[euid].mEquipID;
				equipUserInfo[euid].mEUID = -1001;
				equipUserInfo.Remove( euid );
				mEmptyEUIDList.Add( euid );
			}else{
				unitUserInfo.mEquip2	= 0;
			}
			return;
		case 2:
			//-----------------------------
			///装備を外して、外した装備を返す
			if(unitUserInfo.mEquip3 != 0)
			{
				var tmp	= GetNewEquipment(
					CSBaseParam.mEquipBaseInfo,
					CSBaseParam.mEquipUserInfo,
					unitUserInfo.mEquip3);
				if( tmp == null )
				{
					NotRemoveMmessage();
					return;	//nullなら装備ができない
				}
			}
			//-----------------------------
			///装備の変え
			if( euid >= 0 )
			{
				unitUserInfo.mEquip3	= equipUserInfo[euid].mEquipID;
				equipUserInfo[euid].mEUID = -1002;
				equipUserInfo.Remove( euid );
				mEmptyEUIDList.Add( euid );
			}else{
				unitUserInfo.mEquip3	= 0;
			}
			return;
		case 3:
			//-----------------------------
			///装備を外して、外した装備を返す
			if(unitUserInfo.mEquip4 != 0)
			{
				var tmp	= GetNewEquipment(
					CSBaseParam.mEquipBaseInfo,
					CSBaseParam.mEquipUserInfo,
					unitUserInfo.mEquip4);
				if( tmp == null )
				{
					NotRemoveMmessage();
					return;	//nullなら装備ができない
				}
			}
			//-----------------------------
			///装備の変え
			if( euid >= 0 )
			{
				unitUserInfo.mEquip4	= equipUserInfo[euid].mEquipID;
				equipUserInfo[euid].mEUID = -1003;
				equipUserInfo.Remove( euid );
				mEmptyEUIDList.Add( euid );
			}else{
				unitUserInfo.mEquip4	= 0;
			}
			return;
		default:
			return;
		}
	}
	///-----------------------------
	///  装備の種類から、装備するべき位置を決めて、装備する
	///  @param unitUserInfo 装備するユニット。
	///  @param euid 装備するＩＤ値。
	///  @return 装備できる場合にはtrue。
	///-----------------------------
	public bool
	SetEquip(
		Dictionary<int, EquipBaseInfo> equipBaseInfo,
		Dictionary<int, EquipUserInfo> equipUserInfo, 
		UnitUserInfo unitUserInfo, int euid
	)
	{
		// Equipment with a non-zero mWeapon goes only to slot 0, and only if mEquip1 is empty.
		// Other equipment takes the first empty sub slot among the setCount - 1, that is 3, sub
		// slots: with mEquip2 filled and mEquip3 empty, i = 1 gives equipSet = 2. equipSet stays
		// -1 when nothing fits.
		int setCount	= 4;
		int equipSet	= -1;
		//-----------------------------
		///装備場所の決定
		//主装備の時には、装備スロットを０に設定する
		if( equipUserInfo[euid].mWeapon != 0 )
		{
			//-----------------------------
			///装備に主装備が設定されていた場合
			if( unitUserInfo.mEquip1 == 0) equipSet = 0;
		}else{
			//-----------------------------
			///装備枠１～３の装備リストを取得する
			var equipTable	= new List<int>(){
				unitUserInfo.mEquip2,	//装備番号１
				unitUserInfo.mEquip3,	//装備番号２
				unitUserInfo.mEquip4	//装備番号３
			};
			//-----------------------------
			///装備リストの走査
			for( int i = 0, limit = setCount - 1; i < limit; i++ )
			{
				//-----------------------------
				///未装備
				if( equipTable[i] == 0)
				{
					//-----------------------------
					///装備設定を入れた瞬間に終了。
					equipSet	= i + 1;
					// Stops at the first empty sub slot, so earlier slots fill first.
					break;
				}
			}
		}
		//-----------------------------
		///装備できるかどうか。
		if( equipSet != -1)
		{
			// Delegates to the slot overload, which may still refuse through CheckType or a full
			// inventory. Success shows as euid no longer being in the dictionary, since only a
			// completed equip removes it.
			this.SetEquip( equipBaseInfo, equipUserInfo, unitUserInfo, euid, equipSet );
			return !equipUserInfo.ContainsKey( euid );
		}
		// No suitable empty slot was found, so nothing changes.
		return false;
	}
	///-----------------------------
	///  装備の外す処理。
	///  @param unitUserInfo 装備を外すユニット。
	///  @param equipNum 装備を外す装備枠番号。
	///  @return なし。
	///-----------------------------
	public void
	RemoveEquip(
		Dictionary<int, EquipBaseInfo> equipBaseInfo,
		Dictionary<int, EquipUserInfo> equipUserInfo, 
		UnitUserInfo unitUserInfo, int equipNum)
	{
		//-----------------------------
		///定義
		var equipTable	= new List<int>(){
			unitUserInfo.mEquip1,	//主装備
			unitUserInfo.mEquip2,	//装備番号１
			unitUserInfo.mEquip3,	//装備番号２
			unitUserInfo.mEquip4	//装備番号３
		};
		//-----------------------------
		if( !(0 < equipNum || equipNum >= equipTable.Count ))
		{
			// The guard admits only an equipNum of 0 or below, so here 0 is the main slot and -1
			// to -3 are mEquip2 to mEquip4; any value below -3 falls to default and does nothing.
			switch( equipNum )
			{
			//-----------------------------
			///０は主装備
			case 0:
				//-----------------------------
				///装備を外して、外した装備を返す
				if(unitUserInfo.mEquip1 != 0)
				{
					// As in SetEquip, the removed piece must fit back into the inventory; when
					// GetNewEquipment returns null, the slot is left filled.
					var tmp	= GetNewEquipment(
						CSBaseParam.mEquipBaseInfo,
						CSBaseParam.mEquipUserInfo,
						unitUserInfo.mEquip1
					);
					if( tmp == null )
					{
						NotRemoveMmessage();
						return;	//nullなら装備ができない
					}
				}
				// Reached when the slot was already empty or its piece was re-registered.
				unitUserInfo.mEquip1	= 0;
				break;
			//-----------------------------
			///装備枠１
			case -1:
				//-----------------------------
				///装備を外して、外した装備を返す
				if(unitUserInfo.mEquip2 != 0)
				{
					var tmp	= GetNewEquipment(
						CSBaseParam.mEquipBaseInfo,
						CSBaseParam.mEquipUserInfo,
						unitUserInfo.mEquip2);
					if( tmp == null )
					{
						NotRemoveMmessage();
						return;	//nullなら装備ができない
					}
				}
				unitUserInfo.mEquip2	= 0;
				break;
			//-----------------------------
			///装備枠２
			case -2:
				//-----------------------------
				///装備を外して、外した装備を返す
				if(unitUserInfo.mEquip3 != 0)
				{
					var tmp	= GetNewEquipment(
						CSBaseParam.mEquipBaseInfo,
						CSBaseParam.mEquipUserInfo,
						unitUserInfo.mEquip3);
					if( tmp == null )
					{
						NotRemoveMmessage();
						return;	//nullなら装備ができない
					}
				}
				unitUserInfo.mEquip3	= 0;
				break;
			//-----------------------------
			///装備枠３
			case -3:
				//-----------------------------
				///装備を外して、外した装備を返す
				if(unitUserInfo.mEquip4 != 0)
				{
					var tmp	= GetNewEquipment(
						CSBaseParam.mEquipBaseInfo,
						CSBaseParam.mEquipUserInfo,
						unitUserInfo.mEquip4);
					if( tmp == null )
					{
						NotRemoveMmessage();
						return;	//nullなら装備ができない
					}
				}
				unitUserInfo.mEquip4	= 0;
				break;
			default:
				return;
			}
		}
	}
	
	
	///-----------------------------
	///  装備の着脱時のチェックを行う。
	///  @param unitUserInfo 装備するユニット。
	///  @param equipInfo 装備のベース情報
	///  @param equipNum 装備枠番号
	///  @return 装備できる場合にはtrue。
	///-----------------------------
	private bool
	CheckType(UnitUserInfo unitUserInfo, EquipBaseInfo equipInfo, int equipNum)
	{
		//-----------------------------
		///条件判定処理
		//-----------------------------
		///レベル未満不可
		if( unitUserInfo.mLv < equipInfo.mLv)
		{
			// The unit's level must be at least the equipment's level.
			CSBaseParam.mCSError.ErrorMessage(
				"【警告】装備条件が一致しない.");
			return false;
		}
		//-----------------------------
		///装備属性不可
		if( equipInfo.mAttribute.IndexOf(":"
			+unitUserInfo.mAttribute.ToString()+":") < 0)
		{
			// mAttribute is a colon-delimited list: a unit attribute of 3 passes only when the
			// list contains ":3:", so every entry, first and last included, must be wrapped in
			// colons.
			CSBaseParam.mCSError.ErrorMessage(
				"【警告】装備条件が一致しない.");
			return false;
		}
		//-----------------------------
		///サブは装備枠１～３のみ装備可
		if( equipInfo.mWeapon == 0
		   && equipNum != 0 )
		{
			// Equipment with mWeapon 0 counts as sub equipment and fits any slot other than 0.
			return true;
		}
		//-----------------------------
		///メインは武器が一致する場合のみ主装備枠に装備可
		if( equipInfo.mWeapon == unitUserInfo.mWeapon
		   && equipNum == 0 )
		{
			// Main equipment fits only slot 0, and only when its mWeapon equals the unit's
			// mWeapon; every other combination falls through to the rejection below.
			return true;
		}
		CSBaseParam.mCSError.ErrorMessage(
			"【警告】装備条件が一致しない.");
		return false;
	}
	///-----------------------------
	///  装備交換の失敗時の表記。
	///  @return なし。
	///-----------------------------
	private void
	NotRemoveMmessage()
	{
		// 全員に表示するであろうメッセージ
		( (CSGeneralMessageBox)CSMessageBox.mMessageBoxDic[TransitionID.messageBox] )
			.View(
				CSBaseParam.mMessageBoxInfo,
				20);
	}
	///-----------------------------
	///  装備保持数に空きが残っている場合は新しい装備を登録する
	///  @param equipBaseInfo equipBaseInfo				全装備データ
	///  @param equipUserInfo equipUserInfo				ユーザー装備データ
	///  @param newEquipID								登録する装備ID
	///  @return											登録した装備。頭打ちならnull
	///-----------------------------
	public EquipUserInfo
	GetNewEquipment(
		Dictionary<int, EquipBaseInfo> equipBaseInfo,
		Dictionary<int, EquipUserInfo> equipUserInfo,
		int newEquipID
		)
	{
		//-----------------------------
		//装備保持数頭打ちかどうかの判定
		var	tmpNum			= equipUserInfo.Count;
		// The owned-equipment cap is the configured value limited to 100, matching the size of the
		// EUID pool.
		var	tmpMaxPossesion	= int.Parse(CSBaseParam.mUserConfigInfo[UserConfigType.USR_EQUIP_MAX]);
		if( tmpMaxPossesion > 100)
		{
			tmpMaxPossesion = 100;
		}
		//-----------------------------
		//頭打ちかどうかの判定
		if(tmpNum >= tmpMaxPossesion)
		{
			// At or over the cap nothing is created, and null signals a full inventory to SetEquip
			// and RemoveEquip.
			return null;//nullなら頭打ち
		}
		//-----------------------------
		//新しい装備情報の作成
		var tmpEQUser	= new EquipUserInfo();
		// The new record takes its master fields from the base table for newEquipID and starts
		// unlocked.
		CopyEquipBaseInfo( tmpEQUser, GetEquipBaseInfo( equipBaseInfo, newEquipID ));
		tmpEQUser.mLockFlag	= 0;
		//-----------------------------
		//使われていないＥＵＩＤを拾ってくる
		tmpEQUser.mEUID	= EquipUserInfo.mEmptyEUIDList[0];
		//-----------------------------
		///mEmptyEUIDListから拾ってきたＥＵＩＤを削除する
		EquipUserInfo.mEmptyEUIDList.Remove(tmpEQUser.mEUID);
		//-----------------------------
		//装備ユーザー情報を登録
		equipUserInfo[tmpEQUser.mEUID]	= tmpEQUser;
		// The record is returned already stored under the EUID taken from the head of the free
		// pool; that EUID was removed from the pool, so later calls do not hand it out again.
		return tmpEQUser;
	}
}
