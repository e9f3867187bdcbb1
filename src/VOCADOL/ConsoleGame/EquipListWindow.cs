/*
 * Shows the player's equipment in a recycled scroll list and serves three screens: browsing
 * (LIST), picking an equip for one unit's slot (EQUIP), and choosing up to ten equips to discard
 * (REMOVE). SetMode or SetEquipSlotData choose the mode and the buttons shown, and SetEquipDatas
 * or SetMode fill m_EquipDatas. OnEnable then applies the saved sort, which reorders that list and
 * rebuilds the rows through Setup. The scroll view calls OnSwapListItem whenever a pooled row is
 * bound to an index, so row marks and filters are recomputed from m_Mode, m_UnitData and
 * m_SelectDatas each time. Equipping saves play data at once and returns to NextWindow, while
 * discarding hands a copy of m_SelectDatas to EquipRemoveWindow.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

/*
 * 		装備品のリストウィンドウ
 */
public class EquipListWindow : SubWindow
{
	/// <summary>
	/// Screen mode; it decides which buttons SetMode shows and how OnSwapListItem and
	/// OnClickListItem treat each row.
	/// </summary>
	public enum MODE
	{
		LIST = 0,			// リスト
		EQUIP,				// 装備
		REMOVE,				// 破棄
	}
	private MODE m_Mode;

	// タイトルラベル
	[SerializeField]
	private UILabel m_TitleLabel;
	// カウントラベル
	[SerializeField]
	private UILabel m_CountLabel;
	// 装備の一覧
	[SerializeField]
	private CustomScrollView m_ScrollView;
	// 装備を行うユニットデータ
	private PlayData.UnitData m_UnitData;
	// 装備を行うスロット番号
	private int m_EquipSlotIndex = 0;
	// クリアボタン
	[SerializeField]
	private GameObject m_ClearButtonObj;
	// 破棄ボタン
	[SerializeField]
	private GameObject m_OKButtonObj;
	// 装備を外すボタン
	[SerializeField]
	private GameObject m_ExclutionButtonObj;
	// ソートタイトルラベル
	[SerializeField]
	private UILabel m_SortLabel;

	// 装備のデータ等
	private List<PlayData.EquipData> m_EquipDatas = new List<PlayData.EquipData>();
	// 現在選んでいる装備データ
	private List<PlayData.EquipData> m_SelectDatas = new List<PlayData.EquipData>();
	// 表示タイプ
	private Define.EQUIP_TYPE m_SelectType = Define.EQUIP_TYPE.ALL;

	/// <summary>
	/// LIST and REMOVE reload m_EquipDatas from every owned equip and drop the unit. EQUIP keeps
	/// the current list and unit, which SetEquipSlotData stores just before calling this. The
	/// selection list is cleared in every mode, and row visuals change only when rows are rebound.
	/// </summary>
	public void SetMode( MODE mode )
	{
		m_Mode = mode;
		if( m_Mode == MODE.LIST )
		{
			m_UnitData = null;
			// ユーザーの装備品の取得
			m_EquipDatas.Clear();
			m_EquipDatas.AddRange( App.Instance.PlayData.Equips );
			// タイトルの変更
			m_TitleLabel.text = "装備BOX";
            // クリアボタンを削除
            m_ClearButtonObj.SetActive(false);
            // 破棄ボタンを削除
            m_OKButtonObj.SetActive(false);
            // 外すボタンを非表示
            m_ExclutionButtonObj.SetActive(false);
		}
		else if( m_Mode == MODE.REMOVE )
		{
			m_UnitData = null;
			// ユーザーの装備品の取得
			m_EquipDatas.Clear();
			m_EquipDatas.AddRange( App.Instance.PlayData.Equips );
			// タイトルの変更
			m_TitleLabel.text = "装備破棄";
			// クリアボタンを表示
			m_ClearButtonObj.SetActive( true );
			// 破棄ボタンを表示
			m_OKButtonObj.SetActive( true );
			m_ExclutionButtonObj.SetActive(false);
		}
		else if( m_Mode == MODE.EQUIP )
		{
			// タイトルの変更
			m_TitleLabel.text = "装備品装備";
			// クリアボタンを非表示
			m_ClearButtonObj.SetActive( false );
			// 破棄ボタンを非表示
			m_OKButtonObj.SetActive( false );
			// 外すボタンの表示
			m_ExclutionButtonObj.SetActive( true );
		}

		m_SelectDatas.Clear();
	}

	/// <summary>
	/// EquipDatasを指定する処理
	/// </summary>
	/// <param name="equipDatas"></param>
	public void SetEquipDatas( PlayData.EquipData[] equipDatas, Define.EQUIP_TYPE type = Define.EQUIP_TYPE.ALL )
	{
		// The type is kept so Setup knows whether to show the count against the box capacity.
		// SelectItemClear runs before the old selection is dropped, so it can remove select
		// filters from rows that still show it.
		m_SelectType = type;
		// 装備品のデータを入れる
		m_EquipDatas.Clear();
		m_EquipDatas.AddRange(equipDatas);
		// 選択データをクリアする
		SelectItemClear();
	}

	protected override void OnEnable()
	{
		// OnSort applies the saved sort mode and already rebuilds the rows through Setup; the
		// Setup call after it builds them once more from the sorted list.
		OnSort(App.Instance.PlayData.EquipSortMode);
		Setup();
		base.OnEnable();
	}

	// データをセットする処理
	public void Setup()
	{
		// Shows the loading window for half a second while the rows are rebuilt; the rebuild below
		// runs at once, not after the wait.
		StartCoroutine( SetupCoroutine() );
		
		PlayData pd = App.Instance.PlayData;
		
		// Every owned equip is loaded only when the list is empty, so an empty supplied list ends
		// up showing all equips.
		if( m_EquipDatas.Count == 0 )
		{
			// 装備等の取得
			m_EquipDatas.AddRange( pd.Equips );
		}
		
		// スクロールビューの初期化
		m_ScrollView.Reposition( m_EquipDatas.Count, OnSwapListItem );
		
		// リストを出現
		CustomScrollViewItem[] items = m_ScrollView.Items;
		// The view owns a fixed pool of items. Pool entries beyond the data count are hidden, and
		// the rest are bound through OnSwapListItem.
		for( int i = 0; i < items.Length; ++i )
		{
			if( i < m_EquipDatas.Count )
			{
				// インデックスを入れておく
				OnSwapListItem( i, items[i] );
			}
			else
			{
				// 非表示にする
				items[i].SetActive( false );
			}
		}

		// Only the unfiltered list shows the count against PlayData.EquipListSlot, e.g. 12 equips
		// and 50 slots read "12/50", in red when IsOverEquipBox returns true. Filtered lists show
		// the bare count in the normal brown.
		if( m_SelectType == Define.EQUIP_TYPE.ALL )
		{
			m_CountLabel.text = "" + m_EquipDatas.Count + "/" + App.Instance.PlayData.EquipListSlot;

			if( App.Instance.PlayData.IsOverEquipBox() )
			{
				m_CountLabel.color = new Color( 1, 0, 0 );
			}
			else
			{
				m_CountLabel.color = new Color( 0.37f, 0.26f, 0.05f );
			}
		}
		else
		{
			m_CountLabel.color = new Color( 0.37f, 0.26f, 0.05f );
			m_CountLabel.text = "" + m_EquipDatas.Count;
		}
	}

	// データをセットする処理
	public void Refresh()
	{
		PlayData pd = App.Instance.PlayData;
		
		if( m_EquipDatas.Count == 0 )
		{
			// 装備等の取得
			m_EquipDatas.AddRange( pd.Equips );
		}

		// Unlike Setup, this re-sorts with the saved mode, which ends in SetEquipDatas and Setup,
		// so it also clears the current selection.
		OnSort(App.Instance.PlayData.EquipSortMode);
	}

	// データをセットする処理
	private void OnSwapListItem( int index, CustomScrollViewItem item )
	{
		// The scroll view calls this each time a pooled row is bound to data index index, so every
		// visual state is set here from scratch rather than kept on the row.
		EquipListItem equip = item as EquipListItem;
		if( equip != null )
		{
			equip.SetEquip( m_EquipDatas[index] );
			if( equip.EquipData != null )
			{
				if( equip.EquipData.IsLock )
				{
					equip.SetActiveLockFilter( false );
				}

				// A nonzero owner ID means some unit wears the equip, which the row shows with its
				// E mark.
				if( equip.EquipData.EquipUnitUniqueID != 0 )
				{
					equip.SetEMark( true );
				}
				else
				{
					equip.SetEMark( false );
				}

				// In EQUIP mode a row gets the lock filter when its base level is above the unit's
				// level, e.g. a Lv 10 unit against a Lv 12 equip. OnClickListItem ignores rows
				// that have a filter.
				if( m_Mode == MODE.EQUIP )
				{
					if( m_UnitData != null )
					{
						if( m_UnitData.Lv < m_EquipDatas[index].BaseEquip.Lv )
						{
							equip.SetActiveLockFilter( true );
						}
						else
						{
							equip.SetActiveLockFilter( false );
						}
					}
				}
				else if( m_Mode == MODE.REMOVE )
				{
					// Unlocked rows show their 1-based position in the selection, e.g. the third
					// equip picked shows 3. A recycled row that still has a filter but is no
					// longer selected has that filter cleared.
					if(!equip.EquipData.IsLock)
					{
						// エリアに収まっているか
						int elIndex = m_SelectDatas.IndexOf( equip.EquipData );
						if( elIndex != -1 )
						{
							equip.SetActiveSelectFilter( true, elIndex + 1 );
						}
						else if( equip.IsFilter )
						{
							equip.SetActiveSelectFilter( false, 0 );
						}
					}
				}
				else if( m_Mode == MODE.LIST )
				{
					// LIST mode wants no filter, so any filter left on a recycled row is removed.
					if( equip.IsFilter )
					{
						equip.SetActiveLockFilter( false );
					}
				}
			}
			else
			{
				// A row bound to null still has its mark and filter cleared, so recycled rows keep
				// no old state.
				equip.SetEMark( false );
				equip.SetActiveLockFilter( false );
			}

			// The click handler is registered by method name on each bind; clicks arrive in
			// OnClickListItem.
			equip.AddButtonEvent( this, "OnClickListItem", true );
		}
	}

	/// <summary>
	/// セットする
	/// </summary>
	/// <param name="slotIndex">スロット番号</param>
	/// <param name="unitData">ユニットデータ</param>
	public void SetEquipSlotData( int slotIndex, PlayData.UnitData unitData )
	{
		// Without a unit the window is hidden, but the slot, the null unit and EQUIP mode are
		// still stored.
		if( unitData == null )
		{
			Hide();
		}

		m_EquipSlotIndex = slotIndex;
		m_UnitData = unitData;
		// SetMode(EQUIP) leaves m_EquipDatas as it is, so the list the caller set earlier is the
		// one shown.
		SetMode( MODE.EQUIP );
		m_SelectDatas.Clear();
	}

	// データをセットする処理
	private IEnumerator SetupCoroutine()
	{
		// This is only a timed overlay: it hides after 0.5 s no matter how far the rebuild has
		// got.
		LoadingWindow.Show( "読み込んでいます..." );

		yield return new WaitForSeconds( 0.5f );

		LoadingWindow.Hide();
	}

	// リストアイテムがクリックされたとき
	public void OnClickListItem( EquipListItem item )
	{
		// 装備品を選んでいるとき
		if( m_Mode == MODE.EQUIP)
		{
			// Filtered rows are equips above the unit's level, so they cannot be chosen.
			if( item.IsFilter == true )
			{
				return;
			}
			if( item.EquipData != null )
			{
				// 装備が重複する場合は装備変更ウィンドウへ
				if(item.EquipData.EquipUnitUniqueID != 0)
				{
					// 着脱ウィンドウかを確認する表示
					var window = Window.FindWindow<EquipPassWindow>();
					// An equip worn by another unit goes through EquipPassWindow instead. That
					// window gets this window's NextWindow so it can return there, and it hides
					// this list when the player confirms.
					window.NextWindow = NextWindow;
					window.Setup(m_UnitData, item.EquipData, m_EquipSlotIndex);
					window.Show();
					return;
				}

				// 装備の更新処理
				m_UnitData.SetEquipAt( m_EquipSlotIndex, item.EquipData );

				// プレイデータのセーブ処理
				var playData  = App.Instance.PlayData;
				// Both the unit record and the equip's owner link are updated before the unit data
				// is saved.
				playData.UpdateUnitData(m_UnitData); // 更新
				playData.UpdateUserEquipData(item.EquipData); // 装備ユニットの紐づけを保存
				playData.SaveUserUnitData(); // 保存
				playData.SaveUserExpeditionData();
			}
			else
			{
				// A row with no equip data empties the slot instead.
				m_UnitData.SetEquipAt( m_EquipSlotIndex, null );

				// プレイデータのセーブ処理
				var playData  = App.Instance.PlayData;
				playData.UpdateUnitData(m_UnitData); // 更新
				playData.SaveUserUnitData(); // 保存
				playData.SaveUserExpeditionData();
			}

			// NextWindow is refreshed before it is shown, so it reflects the new slot contents.
			if(NextWindow != null)
			{
				NextWindow.Refresh();
				NextWindow.Show();
			}
			// 隠す
			Hide();
		}
		// 破棄品を選んでいるとき
		else if( m_Mode == MODE.REMOVE )
		{
			// Clicking a selected row deselects it, and later picks shift down by one. Visible
			// rows are renumbered only when the removed pick was not the last. With A, B and C
			// picked, dropping A leaves B=1 and C=2. Dropping C (index 2, new count 2) needs no
			// renumbering. Rows bound later get their number from OnSwapListItem.
			if( item.IsFilter == true )
			{
				// リストの数
				int itemIndex = m_SelectDatas.IndexOf( item.EquipData );

				// 選択を解除
				m_SelectDatas.Remove( item.EquipData );
				item.SetActiveSelectFilter( false, 0 );

				// 全リスト検索
				if( itemIndex < m_SelectDatas.Count )
				{
					CustomScrollViewItem[] items = m_ScrollView.Items;
					for( int i = 0; i < items.Length; ++i )
					{
						EquipListItem equip = items[i] as EquipListItem;
						if( equip == null )
							continue;

						// エリアに収まっているか
						int elIndex = m_SelectDatas.IndexOf( equip.EquipData );
						if( elIndex != -1 )
						{
							equip.SetActiveSelectFilter( true, elIndex + 1 );
						}
					}
				}
			
			}
			else
			{
				// At most ten equips can be picked for one discard, and locked equips never.
				if( m_SelectDatas.Count >= 10 )
				{
					return;
				}

				if( item.EquipData.IsLock == true )
				{
					return;
				}

				// The new row shows the selection count after adding, e.g. the fourth pick shows
				// 4.
				m_SelectDatas.Add( item.EquipData );
				item.SetActiveSelectFilter( true, m_SelectDatas.Count );
			}
		}
	}

	/// <summary>
	/// 装備を外すボタンが押されたときの処理
	/// </summary>
	public void OnClickExclusionItem()
	{
		// Empties the slot, saves, and returns to NextWindow. A UnitDetailWindow is also given the
		// unit again in MODE.ALL.
		if( m_Mode == MODE.EQUIP )
		{
			m_UnitData.SetEquipAt( m_EquipSlotIndex, null );
			
			// プレイデータのセーブ処理
			var playData  = App.Instance.PlayData;

			playData.UpdateUnitData(m_UnitData); // 更新
			playData.SaveUserUnitData(); // 保存
			playData.SaveUserExpeditionData();

			if(NextWindow != null)
			{
				NextWindow.Refresh();
				// ユニット情報画面だった場合
				if(NextWindow is UnitDetailWindow)
				{
					(NextWindow as UnitDetailWindow).SetUnitData( m_UnitData, UnitDetailWindow.MODE.ALL );
				}
				NextWindow.Show();
			}

			// 隠す
			Hide();
		}
	}

	/// <summary>
	/// 戻るボタンが押されたときの処理
	/// </summary>
	public void OnClickBackButton()
	{
		// LIST and REMOVE return to WeponWindow. EQUIP returns to NextWindow, and the window stays
		// open when there is none.
		if( m_Mode == MODE.LIST )
		{
			Window.FindWindow<WeponWindow>().Show();
			Hide();
		}
		else if( m_Mode == MODE.REMOVE)
		{
			Window.FindWindow<WeponWindow>().Show();
			Hide();
		}
		else if( m_Mode == MODE.EQUIP)
		{
			if(NextWindow != null)
			{
				NextWindow.Refresh();
				NextWindow.Show();
				Hide();
			}
		}
	}

	/// <summary>
	/// OKボタンが押されたときの処理
	/// </summary>
	public void OnClickOKButton()
	{
		// 選んでいるものがないなら先に進まない
		if( m_SelectDatas.Count == 0 )
		{
			return;
		}

		// EquipRemoveWindow handles the confirmation and the discard itself, working on a copy of
		// the selection.
		var window = Window.FindWindow<EquipRemoveWindow>();
		window.SetRemoveEquipDatas( m_SelectDatas.ToArray() );
		window.Show();
	}

	/// <summary>
	/// クリアボタンが押されたときの処理
	/// </summary>
	public void OnClearButton()
	{
		SelectItemClear();
	}

	/// <summary>
	/// 選択状態を解除する処理
	/// </summary>
	public void SelectItemClear()
	{
		// Only pooled rows whose data is selected lose their select filter before the list is
		// emptied. Rows bound later are cleared by OnSwapListItem.
		CustomScrollViewItem[] items = m_ScrollView.Items;
		for( int i = 0; i < items.Length; ++i )
		{
			EquipListItem equip = items[i] as EquipListItem;
			if( equip == null )
				continue;

			if( m_SelectDatas.Contains( equip.EquipData ) == true )
			{
				equip.SetActiveSelectFilter( false, 0 );
			}
		}

		m_SelectDatas.Clear();
	}

	public void OnClickSortButton()
	{
		// EquipSortWindow calls OnSort back by name through SendMessage, passing the chosen mode.
		Define.EquipSortMode sortMode = App.Instance.PlayData.EquipSortMode;
		var window = Window.FindWindow<EquipSortWindow>();
		window.ShowEx( sortMode, this, "OnSort" );
	}

	private void OnSort(Define.EquipSortMode sortMode)
	{
		// The mode is saved first, so OnEnable and Refresh apply it again later.
		App.Instance.PlayData.EquipSortMode = sortMode;
		App.Instance.PlayData.SavePlayerData();
		if(sortMode == Define.EquipSortMode.NAME)
		{
			// Each branch sorts a copy of the current list and writes it back. It then passes the
			// copy through SetEquipDatas, which keeps m_SelectType and clears the selection, and
			// rebuilds the rows with Setup. Equal keys fall back to comparing BaseEquip.ID.
			var array = m_EquipDatas.ToArray();
			Array.Sort(array, (a, b) =>
				{
					// Names in ascending order.
					int result = a.BaseEquip.Name.CompareTo(b.BaseEquip.Name);
				result = (int)((result == 0) ? a.BaseEquip.ID - b.BaseEquip.ID : (uint)result);
					return result;
				});
			m_EquipDatas.Clear();
			m_EquipDatas.AddRange(array);
			SetEquipDatas(array, m_SelectType);
			Setup();
			m_SortLabel.text = "表示順:名前";
		}
		else if(sortMode == Define.EquipSortMode.LvAsc)
		{
			var array = m_EquipDatas.ToArray();
			Array.Sort(array, (a, b) =>
				{
					// Lower level first, e.g. Lv 3 before Lv 5.
					int result = a.BaseEquip.Lv - b.BaseEquip.Lv;
				result = (int)((result == 0) ? a.BaseEquip.ID - b.BaseEquip.ID : (uint)result);
					return result;
				});
			m_EquipDatas.Clear();
			m_EquipDatas.AddRange(array);
			SetEquipDatas(array, m_SelectType);
			Setup();
			m_SortLabel.text = "表示順:Lv昇順";
		}
		else if(sortMode == Define.EquipSortMode.LvDes)
		{
			var array = m_EquipDatas.ToArray();
			Array.Sort(array, (a, b) =>
				{
					// Higher level first.
					int result = b.BaseEquip.Lv - a.BaseEquip.Lv;
				result = (int)((result == 0) ? a.BaseEquip.ID - b.BaseEquip.ID : (uint)result);
					return result;
				});
			m_EquipDatas.Clear();
			m_EquipDatas.AddRange(array);
			SetEquipDatas(array, m_SelectType);
			Setup();
			m_SortLabel.text = "表示順:Lv降順";
		}
		else if(sortMode == Define.EquipSortMode.GET_DATE)
		{
			var array = m_EquipDatas.ToArray();
			Array.Sort(array, (a, b) =>
				{
				// Later GetDate first: if a was obtained after b, a sorts earlier.
				int result = b.GetDate < a.GetDate ? -1 : (a.GetDate < b.GetDate ? 1 : 0);
				result = (int)((result == 0) ? a.BaseEquip.ID - b.BaseEquip.ID : (uint)result);
					return result;
				});
			m_EquipDatas.Clear();
			m_EquipDatas.AddRange(array);
			SetEquipDatas(array, m_SelectType);
			Setup();
			m_SortLabel.text = "表示順:取得順";
		}
		else if(sortMode == Define.EquipSortMode.CATEGORY)
		{
			var array = m_EquipDatas.ToArray();
			Array.Sort(array, (a, b) =>
				{
				// Ascending by the numeric value of the equip type.
				int result = (int)a.BaseEquip.Type - (int)b.BaseEquip.Type;
				result = (int)((result == 0) ? a.BaseEquip.ID - b.BaseEquip.ID : (uint)result);
					return result;
				});
			m_EquipDatas.Clear();
			m_EquipDatas.AddRange(array);
			SetEquipDatas(array, m_SelectType);
			Setup();
			m_SortLabel.text = "表示順:種類";
		}
		else if(sortMode == Define.EquipSortMode.HP)
		{
			var array = m_EquipDatas.ToArray();
			Array.Sort(array, (a, b) =>
				{
				// HP, and each stat branch below, put the higher value first.
				int result = b.BaseEquip.HP - a.BaseEquip.HP;
				result = (int)((result == 0) ? a.BaseEquip.ID - b.BaseEquip.ID : (uint)result);
					return result;
				});
			m_EquipDatas.Clear();
			m_EquipDatas.AddRange(array);
			SetEquipDatas(array, m_SelectType);
			Setup();
			m_SortLabel.text = "表示順:HP";
		}
		else if(sortMode == Define.EquipSortMode.DEF)
		{
			var array = m_EquipDatas.ToArray();
			Array.Sort(array, (a, b) =>
				{
				int result = b.BaseEquip.DEF - a.BaseEquip.DEF;
				result = (int)((result == 0) ? a.BaseEquip.ID - b.BaseEquip.ID : (uint)result);
					return result;
				});
			m_EquipDatas.Clear();
			m_EquipDatas.AddRange(array);
			SetEquipDatas(array, m_SelectType);
			Setup();
			m_SortLabel.text = "表示順:DEF";
		}
		else if(sortMode == Define.EquipSortMode.STR)
		{
			var array = m_EquipDatas.ToArray();
			Array.Sort(array, (a, b) =>
				{
				int result = b.BaseEquip.STR - a.BaseEquip.STR;
				result = (int)((result == 0) ? a.BaseEquip.ID - b.BaseEquip.ID : (uint)result);
					return result;
				});
			m_EquipDatas.Clear();
			m_EquipDatas.AddRange(array);
			SetEquipDatas(array, m_SelectType);
			Setup();
			m_SortLabel.text = "表示順:STR";
		}
		else if(sortMode == Define.EquipSortMode.DEX)
		{
			var array = m_EquipDatas.ToArray();
			Array.Sort(array, (a, b) =>
				{
				int result = b.BaseEquip.DEX - a.BaseEquip.DEX;
				result = (int)((result == 0) ? a.BaseEquip.ID - b.BaseEquip.ID : (uint)result);
					return result;
				});
			m_EquipDatas.Clear();
			m_EquipDatas.AddRange(array);
			SetEquipDatas(array, m_SelectType);
			Setup();
			m_SortLabel.text = "表示順:DEX";
		}
		else if(sortMode == Define.EquipSortMode.SPD)
		{
			var array = m_EquipDatas.ToArray();
			Array.Sort(array, (a, b) =>
				{
				int result = b.BaseEquip.SPD - a.BaseEquip.SPD;
				result = (int)((result == 0) ? a.BaseEquip.ID - b.BaseEquip.ID : (uint)result);
					return result;
				});
			m_EquipDatas.Clear();
			m_EquipDatas.AddRange(array);
			SetEquipDatas(array, m_SelectType);
			Setup();
			m_SortLabel.text = "表示順:SPD";
		}
		else if(sortMode == Define.EquipSortMode.LUC)
		{
			var array = m_EquipDatas.ToArray();
			Array.Sort(array, (a, b) =>
				{
				int result = b.BaseEquip.LUC - a.BaseEquip.LUC;
				result = (int)((result == 0) ? a.BaseEquip.ID - b.BaseEquip.ID : (uint)result);
					return result;
				});
			m_EquipDatas.Clear();
			m_EquipDatas.AddRange(array);
			SetEquipDatas(array, m_SelectType);
			Setup();
			m_SortLabel.text = "表示順:LUC";
		}
	}
}
