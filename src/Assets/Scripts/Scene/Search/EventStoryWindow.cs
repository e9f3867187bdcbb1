/*
 * Holds one event's scenario lines and plays them against the SearchSceneParameter given to Setup.
 * Calls must come in order: Setup, then the Loading coroutine, then ShowChildren. Setup clears the
 * reward list, and ITEM lines later add to it. At the end the coroutine clears nowEventStory on
 * the same parameter and hides the window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 捜査中のイベントストーリーウィンドウ
/// シナリオの MSG / TALK を表示し、ITEM をイベントの報酬に加え、EXIT で閉じる
/// </summary>
public class EventStoryWindow : Window
{
	[SerializeField] private GameObject m_Content;
	[SerializeField] private UILabel m_MessageLabel;

	private SearchSceneParameter m_Params;
	private string[] m_ScenarioScripts = new string[0];
	private bool m_WaitOnTap;

	/// <summary>
	/// パラメータを設定、イベントの報酬を空にする
	/// </summary>
	public void Setup(SearchSceneParameter param)
	{
		m_Params = param;
		// A fresh list keeps rewards from an earlier event from carrying over.
		m_Params.EventStoryDropItemDatas = new List<DropItemData>();
	}

	/// <summary>
	/// シナリオファイルの読み込み
	/// </summary>
	public IEnumerator Loading()
	{
		m_Content.SetActive(false);

		AssetBundlesLoader loader = new AssetBundlesLoader("adv/scenario");
		yield return StartCoroutine(loader.Load());
		AssetBundleRef bundleRef = loader.GetAssetBundle(0);
		// With true, the ref is released right after the asset loads, and the next line releases
		// it again.
		Object obj = bundleRef.LoadAsset<Object>("adv/" + m_Params.ScenarioFileName + ".txt", true);
		bundleRef.UnloadBundle();
		// Splits on newline and drops empty lines; a trailing carriage return stays in the line
		// until each field is trimmed below.
		m_ScenarioScripts = obj.ToString().Split("\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
	}

	/// <summary>
	/// 中身を表示してシナリオを開始する
	/// </summary>
	public void ShowChildren()
	{
		m_Content.SetActive(true);
		m_MessageLabel.text = string.Empty;
		StartCoroutine(ScenarioCoroutine());
	}

	private IEnumerator ScenarioCoroutine()
	{
		for (int i = 0; i < m_ScenarioScripts.Length; i++)
		{
			string[] sc = m_ScenarioScripts[i].Split(",".ToCharArray(), System.StringSplitOptions.None);
			for (int j = 0; j < sc.Length; j++)
			{
				sc[j] = sc[j].Trim();
			}
			int no = 0;
			// Lines with fewer than two fields, or without an integer first field, are skipped.
			if (sc.Length < 2 || !int.TryParse(sc[0], out no)) continue;

			// The shown text is field 3; field 2 is not read, so "1, MSG, x, Hi\nthere" shows two
			// lines.
			if ((sc[1] == "MSG" || sc[1] == "TALK") && 3 < sc.Length)
			{
				// A literal backslash-n in the file becomes a real line break.
				m_MessageLabel.text = sc[3].Replace("\\n", "\n");
				m_WaitOnTap = true;
				// Polls once per frame until OnTouchScreen clears the flag.
				while (m_WaitOnTap)
				{
					yield return null;
				}
			}
			else if (sc[1] == "ITEM")
			{
				// Field 2 is parsed as a uint item ID and field 3 as an int count; a missing or
				// malformed field throws and ends the coroutine.
				DropItemData drop = DropItemData.Create(uint.Parse(sc[2]), int.Parse(sc[3]));
				if (drop != null) m_Params.EventStoryDropItemDatas.Add(drop);
			}
			else if (sc[1] == "EXIT")
			{
				break;
			}
		}

		// Runs the same way after EXIT or after the last line.
		m_Params.nowEventStory = false;
		Hide();
	}

	/// <summary>
	/// 画面タップで次のメッセージへ
	/// </summary>
	public void OnTouchScreen()
	{
		m_WaitOnTap = false;
	}
}
