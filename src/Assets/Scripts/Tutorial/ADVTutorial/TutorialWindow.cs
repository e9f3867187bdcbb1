/*
 * Shows a tutorial as a series of image pages loaded from the asset bundle "tutorial/" plus the
 * tutorial name. ShowFirst opens the window only when the tutorial has not been watched. Setup
 * finds the matching record and starts LoadPages, which rebuilds the page items and shows the
 * first page. The next and previous buttons move m_PageIndex, and stepping past the last page
 * closes the window. Closing marks the tutorial watched, saves that once, and opens any chained
 * NextWindow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// チュートリアルウィンドウ
/// アセットバンドル "tutorial/チュートリアルID" の画像を1ページずつ表示する
/// </summary>
public class TutorialWindow : Window
{
	[SerializeField] private TutorialItem m_MasterItem;
	[SerializeField] private UIGrid m_Grid;
	[SerializeField] private UILabel m_PageLabel;

	private List<TutorialItem> m_Items = new List<TutorialItem>();
	private int m_PageIndex;

	// 表示中のチュートリアル情報
	private TutorialData.TutorialListData m_TutorialListData;

	/// <summary>
	/// 初めて開いた画面のチュートリアルを表示する
	/// </summary>
	public static void ShowFirst(TutorialData.TUTORIAL_ID id)
	{
		TutorialData.TutorialListData data = App.Instance.PlayData.TutorialData.FindTutorialListData(id);
		// Tutorials that are already marked watched are skipped without showing the window.
		if (data.isWatch) return;

		TutorialWindow window = Window.FindWindow<TutorialWindow>();
		window.Show();
		window.TutorialSetup(data);
	}

	/// <summary>
	/// チュートリアル名を指定して表示する
	/// </summary>
	public void Setup(string tutorialName)
	{
		m_TutorialListData = null;
		foreach (var data in App.Instance.PlayData.TutorialData.GetListDataAll())
		{
			// The loop does not stop at a match, so if several records share the name, the last
			// one is used. With no match the field stays null and closing saves nothing.
			if (data.ID == tutorialName) m_TutorialListData = data;
		}
		StartCoroutine(LoadPages(tutorialName));
	}

	/// <summary>
	/// チュートリアル情報を指定して表示する
	/// </summary>
	public void TutorialSetup(TutorialData.TutorialListData data)
	{
		Setup(data.ID);
	}

	// ページ画像を読み込む
	private IEnumerator LoadPages(string tutorialName)
	{
		// Items from an earlier tutorial are destroyed first, so reopening the window does not
		// stack pages.
		ClearPages();
		m_PageLabel.text = string.Empty;

		AssetBundlesLoader loader = new AssetBundlesLoader("tutorial/" + tutorialName);
		yield return StartCoroutine(loader.Load());
		AssetBundleRef bundleRef = loader.GetAssetBundle(0);
		if (bundleRef != null && bundleRef.assetNames != null)
		{
			// Sorting a copy orders the pages by asset name, for example "page01" before "page02",
			// without changing the bundle's own array.
			string[] names = (string[])bundleRef.assetNames.Clone();
			System.Array.Sort(names);
			for (int i = 0; i < names.Length; i++)
			{
				// The master is deactivated before cloning, so clones start hidden and ShowPage
				// turns on only the current page.
				if (m_MasterItem.gameObject.activeSelf) m_MasterItem.gameObject.SetActive(false);
				TutorialItem item = Instantiate(m_MasterItem) as TutorialItem;
				item.SetParent(m_Grid.transform);
				item.SetImageTexture(bundleRef.LoadAsset<Texture>(names[i], true));
				m_Items.Add(item);
			}
			// The textures are already loaded into the items when the bundle is unloaded.
			bundleRef.UnloadBundle();
		}

		m_PageIndex = 0;
		ShowPage();
	}

	private void ClearPages()
	{
		for (int i = 0; i < m_Items.Count; i++)
		{
			Destroy(m_Items[i].gameObject);
		}
		m_Items.Clear();
	}

	// 現在のページだけを表示する
	private void ShowPage()
	{
		for (int i = 0; i < m_Items.Count; i++)
		{
			m_Items[i].gameObject.SetActive(i == m_PageIndex);
		}
		// For example, 3 pages at index 0 gives "1/3". With no pages, Min keeps it at "0/0"
		// instead of "1/0".
		m_PageLabel.text = Mathf.Min(m_PageIndex + 1, m_Items.Count) + "/" + m_Items.Count;
	}

	/// <summary>
	/// 次へボタン、最後のページでは閉じる
	/// </summary>
	public void OnClickNextButton()
	{
		// With 3 pages at index 2 this is 3 <= 3, so the window closes. With no pages, any press
		// closes it.
		if (m_Items.Count <= m_PageIndex + 1)
		{
			OnClickCloseButton();
			return;
		}
		m_PageIndex++;
		ShowPage();
	}

	/// <summary>
	/// 前へボタン
	/// </summary>
	public void OnClickPrevButton()
	{
		if (m_PageIndex <= 0) return;
		m_PageIndex--;
		ShowPage();
	}

	/// <summary>
	/// 閉じるボタン、見たことを保存する
	/// </summary>
	public override void OnClickCloseButton()
	{
		// The watched flag is saved only on its first change.
		if (m_TutorialListData != null && !m_TutorialListData.isWatch)
		{
			m_TutorialListData.isWatch = true;
			App.Instance.PlayData.TutorialData.SaveUserTutorialData();
		}

		// NextWindow is cleared after showing, so a chained window opens only once.
		if (NextWindow != null)
		{
			NextWindow.Show();
			NextWindow = null;
		}
		Hide();
	}
}
