/*
 * Tracks whether each tutorial screen, keyed by TUTORIAL_ID, has been watched, and stores the
 * flags in user_tutorial.txt as tab-separated lines of the tutorial's ID string and 1 or 0.
 * Loading fills the list only when it is empty; a missing file or a parse error rebuilds all
 * twelve entries as unwatched through RemakeData and saves them. Lookups of an ID not in the list
 * report it as watched.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.IO;

/// <summary>
/// チュートリアルデータ保持クラス
/// </summary>
public class TutorialData
{
	/// <summary>
	/// チュートリアルを見たかのデータ
	/// </summary>
	public class TutorialListData
	{
		public string ID;			//チュートリアルID
		public bool isWatch;		//見たかどうか

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public TutorialListData()
		{
			ID		= string.Empty;
			isWatch	= false;
		}
	}

	/// <summary>
	/// チュートリアルID
	/// </summary>
	public enum TUTORIAL_ID
	{
		HOME,			//ホーム画面
		MISSION,		//編成画面
		EXPEDITION,		//探検画面
		UNIT,			//ユニット画面
		UNIT_POWERUP,	//ユニット強化時
		UNIT_EVOLUTION,	//ユニット進化時
		UNIT_EQUIP,		//ユニット装備時
		EQUIP_CREATE,	//装備かつ可能を見ると
		SHOP,			//ショップ
		INVENSTIGATION,	//開発画面
		SEARCH,			//捜索結果画面
		BATTLE,			//シミュレーションパート
	}

	/// <summary>
	/// Used only while loading, to hold the key derived from a line's position.
	/// </summary>
	private TUTORIAL_ID	m_TutorialId = TUTORIAL_ID.HOME;

	private Dictionary<TUTORIAL_ID, TutorialListData>		m_Datas = new Dictionary<TUTORIAL_ID, TutorialListData>();

	/// <summary>
	/// リストにチュートリアル情報を追加します
	/// </summary>
	/// <param name="TutorialListData">追加する情報</param>
	/// <returns>無し</returns>
	public void AddTutorialListData(TUTORIAL_ID id,TutorialListData tutorialListData)
	{
		// A key already present keeps its existing entry; the new one is dropped.
		if (m_Datas.ContainsKey(id) == false)			//既にあったらだめし
		{
			m_Datas.Add(id, tutorialListData);
		}
	}
	/// <summary>
	/// リスト内のチュートリアル情報の数を返します
	/// </summary>
	/// <param name="">無し</param>
	/// <returns>int リストのカウント</returns>
	public int TutorialListDataCount()
	{
		return m_Datas.Count;
	}

	/// <summary>
	/// リスト内の情報をクリアします
	/// </summary>
	/// <param name="">無し</param>
	/// <returns>無し</returns>
	public void ClearTutorialListDatas()
	{
		m_Datas.Clear();
	}

	/// <summary>
	/// 指定したIDの情報をリストから取得します
	/// </summary>
	/// <param name="id">IDを入れてください</param>
	/// <returns>TutorialListData したのIDクラスを返します</returns>
	public TutorialListData FindTutorialListData(TUTORIAL_ID id)
	{
		// An ID not in the list gets a new, unstored object with isWatch true and an empty ID, so
		// setting isWatch on it changes nothing saved.
		if(m_Datas.ContainsKey(id))
		{
			return m_Datas[id];
		}

		//なかったら見たので返す
		return new TutorialListData(){ isWatch = true };
	}

	/// <summary>
	/// 指定したインデックスにあるリスト情報を返します
	/// </summary>
	/// <param name="index">インデックスを指定してください</param>
	/// <returns>TutorialListData 指定したクラスを返します</returns>
	public TutorialListData GetListAt(int index)
	{
		if (index < 0 || m_Datas.Count <= index )
		{
			return null;
		}

		// Index order follows the dictionary's enumeration order, copied fresh on each call.
		TUTORIAL_ID[] keys = Enumerable.ToArray(m_Datas.Keys);
		return m_Datas[keys[index]];
	}

	/// <summary>
	/// リスト内の全情報を配列で返します
	/// </summary>
	/// <param name="">なし</param>
	/// <returns>TutorialListData[] 配列で返します</returns>
	public TutorialListData[] GetListDataAll()
	{
		return Enumerable.ToArray(m_Datas.Values);
	}

	/// <summary>
	/// リスト内のデータをセーブします
	/// </summary>
	/// <param name="">なし</param>
	/// <returns>bool 成功したか</returns>
	public bool SaveUserTutorialData()
	{
		try
		{
			string	fileName	= App.Instance.SAVEDATA_DIRECTORYNAME + "/user_tutorial.txt";
			//テキストデータ整形
			string	writeBuff	= "#チュートリアルID\t見たかどうか\n";

			TUTORIAL_ID[]	keys	= Enumerable.ToArray(this.m_Datas.Keys);
			for (int i = 0; i < m_Datas.Count; i++)
			{
				TutorialListData	data	= m_Datas[keys[i]];

				// Convert.ToInt32 turns true into 1 and false into 0, so a line reads e.g.
				// tutorial_home, a tab, then 0.
				int	watchInt	= System.Convert.ToInt32(data.isWatch);

				writeBuff	+= data.ID + "\t" + watchInt.ToString();

				writeBuff	+= "\n";
			}

			Define.WriteText(fileName, writeBuff);
			Debug.Log("チュートリアルデータ保存完了: " + writeBuff);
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
	public bool LoadUserTutorialData()
	{
		try
		{
			string	fileName	= App.Instance.SAVEDATA_DIRECTORYNAME + "/user_tutorial.txt";

			//記録ファイルがなかったら新規作成
			if (File.Exists(fileName) == false)
			{
				return	RemakeData();
			}

			string	loadText	= Define.ReadText(fileName);
			Debug.Log("チュートリアルデータテキスト読み込み完了" + loadText);
			// Lines are parsed only when the list is empty; with entries present the file is read
			// but ignored and true is returned.
			string[]	fileLines	= loadText.Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

			//チュートリアルを新規作成の時以外はスルー
			if (m_Datas.Count == 0)
			{
				for (int i = 0; i < fileLines.Length; i++)
				{
					string	fileLine	= fileLines[i];
					Debug.Log("ストリングライン" + fileLine);

					//コメント行は飛ばす
					if (fileLines[i].IndexOf("#") == 0)
					{
						continue;
					}

					//チュートリアルデータ
					string[] splitData = fileLine.Split("\t".ToCharArray());

					Debug.Log(string.Empty + splitData.ToString());
					int ri	= 0;
					TutorialListData data = new TutorialListData();

					data.ID		= splitData[ri++];

					// int.Parse throws on anything but a whole number, which sends the load to the
					// catch; any nonzero value reads as watched.
					data.isWatch = System.Convert.ToBoolean(int.Parse(splitData[ri++]));

					m_TutorialId = (TUTORIAL_ID)(i - 1);		//1始まりだから1つ戻す

					Debug.Log("チュートリアルデータ" + data.ID +data.isWatch);

					m_Datas.Add((TUTORIAL_ID)m_TutorialId, data);
				}
			}
		}
		catch (System.Exception e)
		{
			Define.LogError(e);
			// On error the list is rebuilt with every tutorial unwatched and the file overwritten,
			// yet the method still returns false.
			RemakeData();
			return false;
		}

		return true;
	}

	private bool RemakeData()
	{
		Debug.Log("Tutorial data remake");
		m_Datas.Clear();

		Define.LogCheck("ユーザーチュートリアル情報がないので新規作成します。");

		TutorialListData	data;

		data		= new TutorialListData();
		data.ID		= "tutorial_home";
		data.isWatch	= false;
		// Entries are added in enum order, the same order the load step expects when mapping line
		// positions back to keys.
		m_Datas.Add(TUTORIAL_ID.HOME, data);

		data		= new TutorialListData();
		data.ID		= "tutorial_mission";
		data.isWatch = false;
		m_Datas.Add(TUTORIAL_ID.MISSION, data);

		data		= new TutorialListData();
		data.ID		= "tutorial_expedition";
		data.isWatch = false;
		m_Datas.Add(TUTORIAL_ID.EXPEDITION, data);

		data		= new TutorialListData();
		data.ID		= "tutorial_unit";
		data.isWatch = false;
		m_Datas.Add(TUTORIAL_ID.UNIT, data);

		data		= new TutorialListData();
		data.ID		= "tutorial_unitPowerUp";
		data.isWatch = false;
		m_Datas.Add(TUTORIAL_ID.UNIT_POWERUP, data);

		data		= new TutorialListData();
		data.ID		= "tutorial_unitEvolution";
		data.isWatch = false;
		m_Datas.Add(TUTORIAL_ID.UNIT_EVOLUTION, data);

		data		= new TutorialListData();
		data.ID		= "tutorial_unitEquip";
		data.isWatch = false;
		m_Datas.Add(TUTORIAL_ID.UNIT_EQUIP, data);

		data		= new TutorialListData();
		data.ID		= "tutorial_equipCreate";
		data.isWatch = false;
		m_Datas.Add(TUTORIAL_ID.EQUIP_CREATE, data);

		data		= new TutorialListData();
		data.ID		= "tutorial_shop";
		data.isWatch = false;
		m_Datas.Add(TUTORIAL_ID.SHOP, data);

		data		= new TutorialListData();
		data.ID		= "tutorial_Investigation";
		data.isWatch = false;
		m_Datas.Add(TUTORIAL_ID.INVENSTIGATION, data);
		
		data		= new TutorialListData();
		data.ID		= "tutorial_search";
		data.isWatch = false;
		m_Datas.Add(TUTORIAL_ID.SEARCH, data);
		
		data		= new TutorialListData();
		data.ID		= "tutorial_battle";
		data.isWatch = false;
		m_Datas.Add(TUTORIAL_ID.BATTLE, data);

		// The rebuild succeeds or fails with the save.
		return	SaveUserTutorialData();
	}

}
