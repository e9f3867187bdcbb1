/*
 * Keeps one unlock flag per unit ID and stores it as a tab-separated text file,
 * user_albumdata.txt, in the app's save directory. Loading clears the list, reads the file or
 * seeds a new one from every unit App reports, drops lines whose unit App can't find, and then
 * adds each missing unit as locked, so a successful load lists every non-null unit App returns.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;

/// <summary>
/// アルバムデータ保持クラス
/// </summary>
public class AlbumData
{
	/// <summary>
	/// 所持ユニットリストデータ
	/// </summary>
	public class AlbumListData
	{
		public uint ID;				//ユニットID
		public bool IsUnlock;		//ゲットしたか

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AlbumListData()
		{
			ID = 0;
			IsUnlock = false;
		}
	}

	private Dictionary<uint, AlbumListData>		m_Datas = new Dictionary<uint, AlbumListData>();

	/// <summary>
	/// リストにアルバム情報を追加します
	/// </summary>
	/// <param name="albumListData">追加する情報</param>
	/// <returns>無し</returns>
	public void AddAlbumListData(AlbumListData albumListData)
	{
		// An ID already present is ignored, so the first entry wins; with duplicate lines in the
		// file, the earliest line is kept.
		if (FindAlbumListData(albumListData.ID) == null)			//既にあったらだめ
		{
			m_Datas.Add(albumListData.ID, albumListData);
		}
	}

	public void AddAlbumListDataFromUnit(Unit u)
	{
		if (u == null)
		{
			return;
		}
		if (m_Datas.ContainsKey(u.ID))
		{
			return;
		}
		// New entries start locked.
		AlbumListData	data	= new AlbumListData();

		data.ID	= u.ID;

		AddAlbumListData(data);
	}

	/// <summary>
	/// リスト内のアルバム情報の数を返します
	/// </summary>
	/// <param name="">無し</param>
	/// <returns>int リストのカウント</returns>
	public int AlubmListDataCount()
	{
		return m_Datas.Count;
	}

	/// <summary>
	/// リスト内の情報をクリアします
	/// </summary>
	/// <param name="">無し</param>
	/// <returns>無し</returns>
	public void CelarAlbumListDatas()
	{
		m_Datas.Clear();
	}

	/// <summary>
	/// 指定したIDの情報をリストから取得します
	/// </summary>
	/// <param name="id">IDを入れてください</param>
	/// <returns>AlbumListData したのIDクラスを返します</returns>
	public AlbumListData FindAlbumListData(uint id)
	{
		if (m_Datas.ContainsKey(id))
		{
			return m_Datas[id];
		}
		return null;
	}

	/// <summary>
	/// 指定したインデックスにあるリスト情報を返します
	/// </summary>
	/// <param name="index">インデックスを指定してください</param>
	/// <returns>AlbumListData 指定したクラスを返します</returns>
	public AlbumListData GetListAt(int index)
	{
		if (index < 0 || m_Datas.Count <= index )
		{
			return null;
		}

		// Keys are copied on each call; the index follows the dictionary's enumeration order,
		// which Dictionary does not promise to be insertion order.
		uint[]	keys = Enumerable.ToArray(m_Datas.Keys);
		return m_Datas[keys[index]];
	}

	/// <summary>
	/// リスト内の全情報を配列で返します
	/// </summary>
	/// <param name="">なし</param>
	/// <returns>AlbumListData[] 配列で返します</returns>
	public AlbumListData[] GetListDataAll()
	{
		return Enumerable.ToArray(m_Datas.Values);
	}

	/// <summary>
	/// 指定した情報を取得済みにします
	/// </summary>
	/// <param name="id">IDを入れてください</param>
	/// <returns>無し</returns>
	public void SetListDataUnlock(uint id,bool save = true)
	{
		if (FindAlbumListData(id) != null)
		{
			m_Datas[id].IsUnlock = true;
		}
		// The save runs even when the ID is not in the list, so an unknown ID still rewrites the
		// file unchanged.
		if (save)
		{
			SaveUserAlbumData();
		}
	}

	/// <summary>
	/// 基礎データとセーブデータの同期を行います
	/// </summary>
	private void BaseDataSync()
	{
		if (App.Instance == null)
		{
			return;
		}
		Unit[]	unitData	= App.Instance.GetUnitAll();

		for (int i = 0; i < unitData.Length; i++)
		{
			AddAlbumListDataFromUnit(unitData[i]);
		}
	}

	/// <summary>
	/// リスト内のデータをセーブします
	/// </summary>
	/// <param name="">なし</param>
	/// <returns>bool 成功したか</returns>
	public bool SaveUserAlbumData()
	{
		try
		{
			string	fileName	= App.Instance.SAVEDATA_DIRECTORYNAME + "/user_albumdata.txt";

			//テキストデータ整形
			string	writeBuff	= "#ユニットID\tゲットしたか\n";

			uint[]	keys	= Enumerable.ToArray(this.m_Datas.Keys);
			for (int i = 0; i < m_Datas.Count; i++)
			{
				AlbumListData	data	= m_Datas[keys[i]];

				// Each line is the ID, a tab, then True or False from bool.ToString, which
				// bool.TryParse reads back on load.
				writeBuff	+= data.ID + "\t" + data.IsUnlock;

				writeBuff	+= "\n";
			}

			Define.WriteText(fileName, writeBuff);
		}
		catch (System.Exception e)
		{
			Define.LogError(e);

			return false;
		}

		return true;
	}

	/// <summary>
	/// セーブデータからリストデータに流し込みます
	/// </summary>
	/// <param name="">なし</param>
	/// <returns>bool 成功したか</returns>
	public bool LoadUserAlbumData()
	{
		try
		{
			string	fileName	= App.Instance.SAVEDATA_DIRECTORYNAME + "/user_albumdata.txt";
			//記録リストクリア
			m_Datas.Clear();
			//記録ファイルがなかったら新規作成
			if (File.Exists(fileName) == false)
			{
				// With no file, every unit is added locked and the save's result becomes the
				// load's result.
				Define.LogCheck("アルバム情報がないので新規作成します。");

				//基礎データを流し込み
				BaseDataSync();

				//データ新規作成
				return	SaveUserAlbumData();
			}

			string	loadText	= Define.ReadText(fileName);

			// Empty entries are dropped, so a trailing newline adds no blank row.
			string[]	fileLines	= loadText.Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

			for (int i = 0; i < fileLines.Length; i++)
			{
				string	fileLine	= fileLines[i];

				//コメント行は飛ばす
				if (fileLines[i].IndexOf("#") == 0)
				{
					continue;
				}

				//ユニットデータ
				string[] splitData	= fileLine.Split("\t".ToCharArray());

				int	ri	= 0;

				AlbumListData	data	= new AlbumListData();

				// A failed parse leaves 0 or false; a line with no tab makes splitData[1] throw,
				// which ends the load through the catch with only earlier lines kept.
				uint.TryParse(splitData[ri++], out data.ID);
				bool.TryParse(splitData[ri++], out data.IsUnlock);

				//基礎データが見つからなかったら飛ばす（運営によってデータがなくなった場合や行が崩れていた時等）
				
				if (App.Instance.FindUnit(data.ID) == null)
				{
					continue;
				}

				// Units absent from the file are added as locked by the sync after this loop,
				// which saves nothing.
				AddAlbumListData(data);
			}

			//Load後の整合性のために同期をとる
			BaseDataSync();
		}
		catch (System.Exception e)
		{
			Define.LogError(e);
			return false;
		}

		return true;
	}
}
