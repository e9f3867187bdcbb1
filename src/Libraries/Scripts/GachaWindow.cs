/*
 * Runs the gacha screen. It shows one preview unit for each of the normal, rare and event gachas,
 * charges coins when a draw is confirmed, and hands the drawn units to the gacha scene. On enable
 * it caches the gacha tables, starts a loader coroutine per gacha and stacks the panels by the
 * height of their explanation labels. Each loader picks a random preview unit, waits for its card
 * atlas, then fills that panel's name, attribute, rarity stars, stats and gauges. A buy button
 * records a table ID and draw count, then OnClickPopupYesButton deducts coins, updates counters,
 * saves and calls GachaEx.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Holds three parallel sets of inspector widgets, one per gacha. The Nomal, Rare and Event fields
/// of each kind are written only by the matching Set...GachaUnitStatus method.
/// </summary>
public class GachaWindow : SubWindow {
	public enum MODE {
		Normal = 0,
		Event,
	}

	/// <summary>
	/// Each six-slot status array is indexed in one order by the Set methods: 0 HP, 1 DEF, 2 STR, 3
	/// DEX, 4 SPD, 5 LUC. The plain labels show base values and the strength labels show the
	/// max-level bonus as "(+n)".
	/// </summary>
	[SerializeField]
	UILabel[] m_NomalGachaUnitStatus = new UILabel[6];
	[SerializeField]
	UILabel[] m_RareGachaUnitStatus = new UILabel[6];
	[SerializeField]
	UILabel[] m_EventGachaUnitStatus = new UILabel[6];
	[SerializeField]
	UILabel[] m_NomalGachaUnitStrengthStatus = new UILabel[6];
	[SerializeField]
	UILabel[] m_RareGachaUnitStrengthStatus = new UILabel[6];
	[SerializeField]
	UILabel[] m_EventGachaUnitStrengthStatus = new UILabel[6];

	/// <summary>
	/// Gauge bars use the same six-slot order, and each V is a stat value divided by one of the
	/// status limits below.
	/// </summary>
	[SerializeField]
	GageBarSprite[] m_NomalStatusGageBar = new GageBarSprite[6];
	[SerializeField]
	GageBarSprite[] m_RareStatusGageBar = new GageBarSprite[6];
	[SerializeField]
	GageBarSprite[] m_EventStatusGageBar = new GageBarSprite[6];
	[SerializeField]
	GageBarSprite[] m_NomalStrengthStatusGageBar = new GageBarSprite[6];
	[SerializeField]
	GageBarSprite[] m_RareStrengthStatusGageBar = new GageBarSprite[6];
	[SerializeField]
	GageBarSprite[] m_EventStrengthStatusGageBar = new GageBarSprite[6];
	[SerializeField]
	UIScrollBar m_ScrollBar = null;
	[SerializeField]
	GachaConfirmationWindow m_ConfirmationWindow = null;

	/// <summary>
	/// Panel roots that OnEnable places one under another. The event root is deactivated when no
	/// event table exists.
	/// </summary>
	[SerializeField]
	GameObject m_NomalGachaObject;
	[SerializeField]
	GameObject m_RareGachaObjeck;
	[SerializeField]
	GameObject m_EventGachaObject;
	[SerializeField]
	GameObject m_GachaExplanationTextObject;
	[SerializeField]
	GameObject m_AgreementObject;

	[SerializeField]
	UISprite m_NomalGachaUnitSprite;
	[SerializeField]
	UISprite m_RareGachaUnitSprite;
	[SerializeField]
	UISprite m_EventGachaUnitSprite;
	[SerializeField]
	UILabel m_NomalUnitNameLabel;
	[SerializeField]
	UILabel m_RareUnitNameLabel;
	[SerializeField]
	UILabel m_EventUnitNameLabel;
	[SerializeField]
	UISprite m_NomalUnitAttributeSprite;
	[SerializeField]
	UISprite m_RareUnitAttributeSprite;
	[SerializeField]
	UISprite m_EventUnitAttributeSprite;
	[SerializeField]
	UIGrid m_NomalUnitRarityGrid;
	[SerializeField]
	UIGrid m_RareUnitRarityGrid;
	[SerializeField]
	UIGrid m_EventUnitRarityGrid;
	[SerializeField]
	UISprite m_NomalUnitRaritySprite;
	[SerializeField]
	UISprite m_RareUnitRaritySprite;
	[SerializeField]
	UISprite m_EventUnitRaritySprite;
	[SerializeField]
	UILabel m_NomalGachaExplanationTextLabel;
	[SerializeField]
	UILabel m_RareGachaExplanationTextLabel;
	[SerializeField]
	UILabel m_EventGachaExplanationTextLabel;

	/// <summary>
	/// OnEnable fills all three from table indices 0, 1 and 2, but only while every one of them is
	/// still null. After that they are reused on later enables.
	/// </summary>
	GachaTable m_NomalGachaTable = null;
	GachaTable m_RareGachaTable = null;
	GachaTable m_EventGachaTable = null;

	PlayData.UnitData[] m_Units;

	/// <summary>
	/// Set by the buy buttons before the confirmation dialog opens, then passed to GachaEx: 1 for
	/// the normal buttons, 2 for rare and 3 for event.
	/// </summary>
	uint m_GachaTableID = 0;

	/// <summary>
	/// 1 for the single buttons and 11 for the ten buttons. A value of 1 bumps the single-draw
	/// counter, and any other value bumps the ten-draw counter.
	/// </summary>
	int m_GachaCount = 0;

	/// <summary>
	/// Set by the first draw so that repeated taps cannot start a second draw and scene change.
	/// Cleared in OnDisable.
	/// </summary>
	bool m_IsSceneChange = false;

	string m_NomalGachaExplanationText;
	string m_RareGachaExplanationText;
	string m_EventGachaExplanationText;

	/// <summary>
	/// Candidate preview units per gacha. The Set methods read a random entry, and the thumbnail
	/// coroutines replace the contents with the single unit whose atlas has loaded.
	/// </summary>
	List<PlayData.UnitData> nomalUnitDatas = new List<PlayData.UnitData>();
	List<PlayData.UnitData> rareUnitDatas = new List<PlayData.UnitData>();
	List<PlayData.UnitData> eventUnitDatas = new List<PlayData.UnitData>();

	/// <summary>
	/// Gauge denominators: HP is measured against 120, LUC against 30, and the other four stats
	/// against 60. A stat above its limit gives V greater than 1.
	/// </summary>
	int m_StatusLimitHP = 120;
	int m_StatusLimitETC = 60;
	int m_StatusLimitLUC = 30;

	protected override void Start() {
		base.Start();
	}

	/// <summary>
	/// Opens the coin purchase window in place of this one, with this window as its NextWindow, and
	/// hides the home panel. The shop page load is skipped when no HomePagePool is found.
	/// </summary>
	public void OnClickBuyCoinButton() {
		// 先にロード.
		HomePagePool pool = PagePool.FindPagePool<HomePagePool>();
		if(pool != null) {
			pool.LoadShopPage();
		}

		BuyCoinWindow win = Window.FindWindow<BuyCoinWindow>();
		win.NextWindow = this;
		win.Show();
		Hide();
		Panel.FindPanel<HomePanel>().Hide();
	}

	public void Setup(MODE mode) {
	}

	protected override void OnEnable() {
		base.OnEnable();

		try
		{
		// The scroll position returns to the top each time the window becomes active.
		m_ScrollBar.value = 0f;

		// Tables are fetched only while all three are null. Once any of them is non-null, later
		// enables keep the cached set.
		if(m_NomalGachaTable == null && m_RareGachaTable == null && m_EventGachaTable == null) {
			m_NomalGachaTable = App.Instance.GetGachaTableAt(0);
			m_RareGachaTable = App.Instance.GetGachaTableAt(1);
			m_EventGachaTable = App.Instance.GetGachaTableAt(2);
		}

			// StartCoroutine runs each loader synchronously up to its first yield, so the preview
			// unit is picked before the explanation text is read. If the normal or rare table is
			// null, the exception is logged by the catch below and the layout steps are skipped.
			nomalUnitDatas.Clear();
		StartCoroutine(LoadNomalGachaUnitData());
		// When the table has no explanation, the label keeps whatever text it had before.
		if(m_NomalGachaTable.GachaExplanationText != null) {
			m_NomalGachaExplanationText = m_NomalGachaTable.GachaExplanationText;
			m_NomalGachaExplanationTextLabel.text = m_NomalGachaExplanationText;
		}

			rareUnitDatas.Clear();
		StartCoroutine(LoadRareGachaUnitData());
		if(m_RareGachaTable.GachaExplanationText != null) {
			m_RareGachaExplanationText = m_RareGachaTable.GachaExplanationText;
			m_RareGachaExplanationTextLabel.text = m_RareGachaExplanationText;
		}

		// With an event table, the panels stack as normal, event, rare, then agreement. Without
		// one, the event panel is hidden and rare follows normal directly.
		if(m_EventGachaTable != null) {
				eventUnitDatas.Clear();
			StartCoroutine(LoadEventGachaUnitData());
			m_EventGachaExplanationText = m_EventGachaTable.GachaExplanationText;
			m_EventGachaExplanationTextLabel.text = m_EventGachaExplanationText;

			// Each panel sits below the previous one by 780 + label height + 250 (the 0 adds
			// nothing). For example, normal at y 0 with a label 120 high puts the event panel at y
			// -1150.
			m_EventGachaObject.transform.localPosition = new Vector3(0f, m_NomalGachaObject.transform.localPosition.y 
				+ ((0)
				- (780 + m_NomalGachaExplanationTextLabel.height)
				- 250)
				, 0f);
			// In this branch, the rare and agreement offsets both subtract the rare label's
			// height.
			m_RareGachaObjeck.transform.localPosition = new Vector3(0f, m_EventGachaObject.transform.localPosition.y 
				+ ((0)
				- (780 + m_RareGachaExplanationTextLabel.height)
				- 250)
				, 0f);
			m_AgreementObject.transform.localPosition = new Vector3(0f, m_RareGachaObjeck.transform.localPosition.y
				+ ((0)
				- (780 + m_RareGachaExplanationTextLabel.height)
				- 250)
				, 0f);

			}else{
			m_EventGachaObject.SetActive(false);

			// Rare is placed directly under normal, using the normal label's height in the same
			// 1030-plus-height step.
			m_RareGachaObjeck.transform.localPosition = new Vector3(0f, m_NomalGachaObject.transform.localPosition.y 
				+ ((0)
				- (780 + m_NomalGachaExplanationTextLabel.height)
				- 250)
				, 0f);
			m_AgreementObject.transform.localPosition = new Vector3(0f, m_RareGachaObjeck.transform.localPosition.y
				+ ((0)
				- (780 + m_RareGachaExplanationTextLabel.height)
				- 250)
				, 0f);
		}
		}
		catch(System.Exception e){
			// An exception from a null table or widget ends the setup here and is only logged, so
			// the window still opens.
			Debug.LogError(e);
		}
	}

	public override void Show() {
		base.Show();
	}

	protected override void OnDisable() {
		// Ends any thumbnail loops still polling for an atlas, along with the atlas loads started
		// on this component. Clearing the flag lets the next visit draw again.
		StopAllCoroutines();
		m_IsSceneChange = false;
		base.OnDisable();
	}

	#region GachaMethod
	// for UI

		public void OnClickGacharButton(){
			// 引くデータを記録( 確認ポップアップ表示前 ).
			m_GachaTableID = 1;
			// Normal single draw: table 1, count 1, and type 1 with cost 50 stored on the
			// confirmation window. OnClickPopupYesButton treats any type other than 0 as the
			// four-coin path.
			m_GachaCount = 1;
			m_ConfirmationWindow.tyoeNum = 1;
			m_ConfirmationWindow.costNum = 50;
			// When ShowBoxOverDialog returns true, the confirmation is not opened, but the table
			// ID and count set above remain.
			if(Window.FindWindow<InductionDialogWindow>().ShowBoxOverDialog(InductionDialogWindow.Mode.UnitBox)) {
				return;
			}

			// ガチャ確認ダイアログを表示する.
			GachaConfirmationWindow startup;
			startup = Window.FindWindow<GachaConfirmationWindow>();
			startup.Show();
		}

		public void OnClickTenGachaButton(){
			m_GachaTableID = 1;
			// The ten button draws 11 units at cost 500, ten times the single cost of 50.
			m_GachaCount = 11;
			m_ConfirmationWindow.tyoeNum = 1;
			m_ConfirmationWindow.costNum = 500;
			if(Window.FindWindow<InductionDialogWindow>().ShowBoxOverDialog(InductionDialogWindow.Mode.UnitBox)) {
				return;
			}
			
			// ガチャ確認ダイアログを表示する.
			GachaConfirmationWindow startup;
			startup = Window.FindWindow<GachaConfirmationWindow>();
			startup.Show();
		}

		public void OnClickRareGachaButton(){
						// 引くデータを記録( 確認ポップアップ表示前 ).
						m_GachaTableID = 2;
						m_GachaCount = 1;
			// Rare draws use type 0, the single-coin path, at cost 5 for one unit.
			m_ConfirmationWindow.tyoeNum = 0;
			m_ConfirmationWindow.costNum = 5;
			if(Window.FindWindow<InductionDialogWindow>().ShowBoxOverDialog(InductionDialogWindow.Mode.UnitBox)) {
				return;
			}
						
						// ガチャ確認ダイアログを表示する.
						GachaConfirmationWindow startup;
						startup = Window.FindWindow<GachaConfirmationWindow>();
						startup.Show();
		}

	public void OnClickTenRareGachaButton(){
				m_GachaTableID = 2;
				m_GachaCount = 11;
		// Rare ten draw: 11 units at cost 50 of the single coin.
		m_ConfirmationWindow.tyoeNum = 0;
		m_ConfirmationWindow.costNum = 50;
				if(Window.FindWindow<InductionDialogWindow>().ShowBoxOverDialog(InductionDialogWindow.Mode.UnitBox)) {
					return;
				}
				
				// ガチャ確認ダイアログを表示する.
				GachaConfirmationWindow startup;
				startup = Window.FindWindow<GachaConfirmationWindow>();
				startup.Show();
	}

		public void OnClickEventGachaButton(){
			// 引くデータを記録( 確認ポップアップ表示前 ).
			m_GachaTableID = 3;
			// Event draws use table 3 with the same type and costs as rare: 5 for one unit, 50 for
			// eleven.
			m_GachaCount = 1;
			m_ConfirmationWindow.tyoeNum = 0;
			m_ConfirmationWindow.costNum = 5;
			if(Window.FindWindow<InductionDialogWindow>().ShowBoxOverDialog(InductionDialogWindow.Mode.UnitBox)) {
				return;
			}
			
			// ガチャ確認ダイアログを表示する.
			GachaConfirmationWindow startup;
			startup = Window.FindWindow<GachaConfirmationWindow>();
			startup.Show();
		}
		
		public void OnClickTenEventGachaButton(){
			m_GachaTableID = 3;
			m_GachaCount = 11;
			m_ConfirmationWindow.tyoeNum = 0;
			m_ConfirmationWindow.costNum = 50;
			if(Window.FindWindow<InductionDialogWindow>().ShowBoxOverDialog(InductionDialogWindow.Mode.UnitBox)) {
				return;
			}
			
			// ガチャ確認ダイアログを表示する.
			GachaConfirmationWindow startup;
			startup = Window.FindWindow<GachaConfirmationWindow>();
			startup.Show();
		}

	// ポップアップのだめ
		public void OnClickPopupYesButton(int type, int cost){
		// Player data is reloaded before the balances below are read.
		PlayData d = App.Instance.PlayData;
		d.LoadPlayerData();

		// Type 0 spends cost of Define.COIN_ID. Any other type needs cost of each of the four
		// element coins. For example, type 1 with cost 50 needs at least 50 of every one, and a
		// single short coin fails the whole check.
		if(type == 0) {
			if(d.GetItemCount(Define.COIN_ID) >= cost) {
				// 指定のガチャを引く.

				// 枚数消費
				App.Instance.PlayData.ItemIncrease(Define.COIN_ID, -cost, true);

				// A count of 1 bumps the single counter. Any other count, such as 11, bumps the
				// ten counter.
				if(m_GachaCount == 1) {
					App.Instance.PlayData.Info.GachaR_Count++;
				} else {
					App.Instance.PlayData.Info.GachaR_TenCount++;
				}

				// Save.
				App.Instance.PlayData.SaveUserInfoData();

				GachaEx(m_GachaTableID, m_GachaCount);
			} else {
					// Too few coins opens the coin induction dialog. Nothing is deducted and no
					// draw starts.
					Window.FindWindow<InductionDialogWindow>().ShowCoinDialog();
			}
		} else {
			if(d.GetItemCount(Define.COIN_FIRE_ID) >= cost
				&& d.GetItemCount(Define.COIN_WIND_ID) >= cost
				&& d.GetItemCount(Define.COIN_SOIL_ID) >= cost
				&& d.GetItemCount(Define.COIN_WATER_ID) >= cost
				) {
				// Deducts cost once from each item ID 111 to 114 (110 + j for j from 1 to 4).
				for(int j = 1 ; j <= 4 ; j++) {
					App.Instance.PlayData.ItemIncrease((uint)(110 + j), -cost, true);
				}

				if(m_GachaCount == 1) {
					App.Instance.PlayData.Info.GachaN_Count++;
				} else {
					App.Instance.PlayData.Info.GachaN_TenCount++;
				}

				App.Instance.PlayData.SaveUserInfoData();

				GachaEx(m_GachaTableID, m_GachaCount);
			} else {
				// The dialog is given this window and the name OnClickOk, which closes the
				// confirmation window. No coins are deducted.
				HomeDialogWindow.Show(string.Empty, "足りないコインがあります。", HomeDialogWindow.Buttons.OK, this, "OnClickOk");
				}
		}
	}

	/// <summary>
	/// Closes the confirmation window whatever the dialog result is.
	/// </summary>
	public void OnClickOk(HomeDialogWindow.Result result) {
		GachaConfirmationWindow win = Window.FindWindow<GachaConfirmationWindow>();
		win.Hide();
	}

	public void OnClickPopupNoButton(){
		GachaConfirmationWindow win = Window.FindWindow<GachaConfirmationWindow>();
		win.Hide();
	}

	/// <summary>
	/// Draws count units uniformly from the whole unit master, with no gacha table involved. Each
	/// pick is independent, so duplicates are possible. It is guarded by the same flag as GachaEx.
	/// </summary>
	void Gacha(int count) {
		if(m_IsSceneChange == true) {
			return;
		}

		m_IsSceneChange = true;

		List<PlayData.UnitData> list = new List<PlayData.UnitData>();

		Unit[] units = App.Instance.GetUnitAll();

		for(int i = 0 ; i < count ; i++) {
			// The index is Random.value scaled by the length and truncated. With 50 units and a
			// value of 0.37, the pick is 18.
			int n = (int)(Random.value * units.Length);

			PlayData.UnitData data = new PlayData.UnitData(units[n]);
			list.Add(data);
			App.Instance.PlayData.AddUnitData(data);
		}

		App.Instance.PlayData.SaveUserUnitData();

		GachaSceneParameter sceneParameter = new GachaSceneParameter();
		sceneParameter.Units = list.ToArray();
		SceneManager.Instance.ChangeScene<GachaScene>(sceneParameter);
	}
		/// <summary>
		/// Draws from the table whose ID matches gachaTableID. If FindGachaTable returns null, it
		/// falls back to uniform picks over all units.
		/// </summary>
		void GachaEx(uint gachaTableID, int count) {
			if(m_IsSceneChange == true) {
				return;
			}
			
			// 連打防止.
			m_IsSceneChange = true;
			
			GachaTable table = App.Instance.FindGachaTable(gachaTableID);
			
			List<PlayData.UnitData> list = new List<PlayData.UnitData>();
			
			if(table != null) {
				// GetRandomRates returns the rate entries for this draw, and each entry's UnitID
				// names the unit to add.
				GachaTable.GachaRate[] gachaRate = table.GetRandomRates(count);
				
				Unit[] units = new Unit[gachaRate.Length];
				for(int i = 0 ; i < units.Length ; i++) {
					// ガチャのユニットIDはユニットマスターに存在している必要がある( エラー対応 ).
					Unit unit = App.Instance.FindUnit(gachaRate[i].UnitID);
					// A UnitID missing from the unit master is skipped, so the scene can receive
					// fewer units than there are rates.
					if(unit != null) {
						PlayData.UnitData data = new PlayData.UnitData(unit);
						list.Add(data);
						App.Instance.PlayData.AddUnitData(data);
					}
				}
			} else {
				Unit[] units = App.Instance.GetUnitAll();
				
				for(int i = 0 ; i < count ; i++) {
					int n = (int)(Random.value * units.Length);
					
					PlayData.UnitData data = new PlayData.UnitData(units[n]);
					list.Add(data);
					App.Instance.PlayData.AddUnitData(data);
				}
			}
			
			// Unit data is saved once after every draw has been added, then the drawn list goes to
			// the gacha scene.
			App.Instance.PlayData.SaveUserUnitData();
			
			GachaSceneParameter sceneParameter = new GachaSceneParameter();
			sceneParameter.Units = list.ToArray();
			SceneManager.Instance.ChangeScene<GachaScene>(sceneParameter);
		}
	#endregion

	#region GachaInfoLoad

	/// <summary>
	/// Picks one random entry of the table's UI rate list as the preview unit and starts its card
	/// atlas load. It fills the normal panel at once, and the thumbnail coroutine fills it again
	/// once the atlas arrives.
	/// </summary>
	IEnumerator LoadNomalGachaUnitData() {
		if(m_NomalGachaTable != null) {
			GachaTable.GachaRate[] rates = m_NomalGachaTable.GetRandomRatesForUI();
			// For example, 4 UI rates and a Random.value of 0.6 give index 2.
			int index = (int)(Random.value * rates.Length);
			GachaTable.GachaRate rate = rates[index];

			Unit unit = App.Instance.FindUnit(rate.UnitID);
			// A rate whose UnitID is not in the unit master leaves the panel as it was.
			if(unit != null) {
				PlayData.UnitData unitData = new PlayData.UnitData(unit);
				StartCoroutine(LoadThumnailNormal(unit));
				
					nomalUnitDatas.Add(unitData);
					SetNomalGachaUnitStatus();
				}

			} else {
			Unit[] units = App.Instance.GetUnitAll();

			for(int slot = 0 ; slot < units.Length ; slot++) {
				int n = (int)(Random.value * units.Length);

				PlayData.UnitData unitData = new PlayData.UnitData(units[n]);
			}
		}
		yield return null;
	}
	
	/// <summary>
	/// Unlike the normal loader, this one fills the rare panel only after the thumbnail coroutine
	/// sees the atlas.
	/// </summary>
	IEnumerator LoadRareGachaUnitData() {
		if(m_RareGachaTable != null) {
			GachaTable.GachaRate[] rates = m_RareGachaTable.GetRandomRatesForUI();
			int index = (int)(Random.value * rates.Length);
			GachaTable.GachaRate rate = rates[index];

			Unit unit = App.Instance.FindUnit(rate.UnitID);
			if(unit != null) {
				PlayData.UnitData unitData = new PlayData.UnitData(unit);
				StartCoroutine(LoadThumnailRare(unit));
			}
		} else {
			// Without a table, the list receives one random unit per unit in the master, picked
			// with replacement. No display refresh is started from this branch.
			Unit[] units = App.Instance.GetUnitAll();
			for(int slot = 0 ; slot < units.Length ; slot++) {
				int n = (int)(Random.value * units.Length);

				PlayData.UnitData unitData = new PlayData.UnitData(units[n]);
					rareUnitDatas.Add(unitData);
				}

			}

		yield return null;
	}

	/// <summary>
	/// Follows the same steps as the rare loader, but for the event table, list and panel.
	/// </summary>
	IEnumerator LoadEventGachaUnitData() {
		if(m_EventGachaTable != null) {
			GachaTable.GachaRate[] rates = m_EventGachaTable.GetRandomRatesForUI();
			int index = (int)(Random.value * rates.Length);
			GachaTable.GachaRate rate = rates[index];
			
			Unit unit = App.Instance.FindUnit(rate.UnitID);
			if(unit != null) {
				PlayData.UnitData unitData = new PlayData.UnitData(unit);
				StartCoroutine(LoadThumnailEvent(unit));
			}
		} else {
			Unit[] units = App.Instance.GetUnitAll();
			for(int slot = 0 ; slot < units.Length ; slot++) {
				int n = (int)(Random.value * units.Length);
				
				PlayData.UnitData unitData = new PlayData.UnitData(units[n]);
					eventUnitDatas.Add(unitData);
				}
			
		}
		
		yield return null;
	}

		/// <summary>
		/// Starts the card atlas load on this component and checks once per frame until Atlas is
		/// set. It then replaces the rare list with one entry for this unit and refreshes the
		/// panel. If no atlas ever appears, it keeps waiting until OnDisable stops it.
		/// </summary>
		IEnumerator LoadThumnailRare(Unit u) {
		StartCoroutine(u.LoadResourceCoroutine(Unit.LOADATLAS.CARD));
			while(u.Atlas == null) {
				yield return null;
			}
			PlayData.UnitData ud = new PlayData.UnitData(u);
		rareUnitDatas.Clear();
		rareUnitDatas.Add(ud);
		SetRareGachaUnitStatus();
		}

		/// <summary>
		/// Same wait as the rare version. The unit the loader already added to nomalUnitDatas is
		/// replaced by one fresh entry before the refill.
		/// </summary>
		IEnumerator LoadThumnailNormal(Unit u) {
		StartCoroutine(u.LoadResourceCoroutine(Unit.LOADATLAS.CARD));
			while(u.Atlas == null) {
				yield return null;
			}
			PlayData.UnitData ud = new PlayData.UnitData(u);
		nomalUnitDatas.Clear();
		nomalUnitDatas.Add(ud);
		SetNomalGachaUnitStatus();
		}

		/// <summary>
		/// Same wait and single-entry replacement, writing eventUnitDatas and the event panel.
		/// </summary>
		IEnumerator LoadThumnailEvent(Unit u) {
		StartCoroutine(u.LoadResourceCoroutine(Unit.LOADATLAS.CARD));
			while(u.Atlas == null) {
				yield return null;
			}
			PlayData.UnitData ud = new PlayData.UnitData(u);
		eventUnitDatas.Clear();
		eventUnitDatas.Add(ud);
		SetEventGachaUnitStatus();
		}

	void SetNomalGachaUnitStatus() {
		
		// Random.Range with int bounds excludes the upper bound, so a one-entry list always gives
		// 0. Index 0 is read even when the list is empty.
		int rand = Random.Range(0, nomalUnitDatas.Count);


		// ユニットのサムネイルを設定.
		m_NomalGachaUnitSprite.atlas = nomalUnitDatas[rand].BaseUnit.Atlas;
		// The sprite name is the unit ID plus "_20", so ID 1001 looks up "1001_20" in that unit's
		// atlas.
		m_NomalGachaUnitSprite.spriteName = nomalUnitDatas[rand].BaseUnit.ID + "_20";

		// ユニット名を設定.
		if(nomalUnitDatas[rand].BaseUnit.JobName == "none" || nomalUnitDatas[rand].BaseUnit.JobName == nomalUnitDatas[rand].BaseUnit.Name) {
			// Name alone is shown when JobName is "none" or equals Name. Otherwise the two are
			// joined with a space, so "Knight" and "Rook" become "Knight Rook".
			m_NomalUnitNameLabel.text = nomalUnitDatas[rand].BaseUnit.Name;
		} else {
			m_NomalUnitNameLabel.text = nomalUnitDatas[rand].BaseUnit.JobName + " " + nomalUnitDatas[rand].BaseUnit.Name;
		}
		// 属性を設定.
		if(nomalUnitDatas[rand].BaseUnit.Attribute == Define.ATTRIBUTE.FIRE) {
			// An attribute outside the six tested here leaves the previous sprite name in place.
			m_NomalUnitAttributeSprite.spriteName = "home_chara_zoku_fire";
		} else if(nomalUnitDatas[rand].BaseUnit.Attribute == Define.ATTRIBUTE.WIND) {
			m_NomalUnitAttributeSprite.spriteName = "home_chara_zoku_green";
		} else if(nomalUnitDatas[rand].BaseUnit.Attribute == Define.ATTRIBUTE.SOIL) {
			m_NomalUnitAttributeSprite.spriteName = "home_chara_zoku_tuti";
		} else if(nomalUnitDatas[rand].BaseUnit.Attribute == Define.ATTRIBUTE.WATER) {
			m_NomalUnitAttributeSprite.spriteName = "home_chara_zoku_mizu";
		} else if(nomalUnitDatas[rand].BaseUnit.Attribute == Define.ATTRIBUTE.LIGHT) {
			m_NomalUnitAttributeSprite.spriteName = "home_chara_zoku_hikari";
		} else if(nomalUnitDatas[rand].BaseUnit.Attribute == Define.ATTRIBUTE.DARK) {
			m_NomalUnitAttributeSprite.spriteName = "home_chara_zoku_yami";
		}
		// レア度を設定.
		for(int i = 0 ; i < m_NomalUnitRarityGrid.gameObject.transform.childCount ; i++) {
			if(i <= (int)nomalUnitDatas[rand].BaseUnit.Rarity) {
				m_NomalUnitRarityGrid.gameObject.transform.GetChild(i).gameObject.SetActive(true);
			} else {
				m_NomalUnitRarityGrid.gameObject.transform.GetChild(i).gameObject.SetActive(false);
			}
		}

		m_NomalGachaUnitStatus[0].text = string.Empty + nomalUnitDatas[rand].MaxHP;
		m_NomalGachaUnitStatus[1].text = string.Empty + nomalUnitDatas[rand].DEF;
		m_NomalGachaUnitStatus[2].text = string.Empty + nomalUnitDatas[rand].STR;
		m_NomalGachaUnitStatus[3].text = string.Empty + nomalUnitDatas[rand].DEX;
		m_NomalGachaUnitStatus[4].text = string.Empty + nomalUnitDatas[rand].SPD;
		m_NomalGachaUnitStatus[5].text = string.Empty + nomalUnitDatas[rand].LUC;

		// Strength data is looked up again for each label and gauge. A null result shows "(+0)"
		// and empty gauges. An exception is logged and leaves the remaining widgets unchanged.
		try{
			if(App.Instance.GetUnitStrengthMaxLvData(nomalUnitDatas[rand].UnitID) != null){
				m_NomalGachaUnitStrengthStatus[0].text = "(+" + App.Instance.GetUnitStrengthMaxLvData(nomalUnitDatas[rand].UnitID).HP + ")";
				m_NomalGachaUnitStrengthStatus[1].text = "(+" + App.Instance.GetUnitStrengthMaxLvData(nomalUnitDatas[rand].UnitID).DEF + ")";
				m_NomalGachaUnitStrengthStatus[2].text = "(+" + App.Instance.GetUnitStrengthMaxLvData(nomalUnitDatas[rand].UnitID).STR + ")";
				m_NomalGachaUnitStrengthStatus[3].text = "(+" + App.Instance.GetUnitStrengthMaxLvData(nomalUnitDatas[rand].UnitID).DEX + ")";
				m_NomalGachaUnitStrengthStatus[4].text = "(+" + App.Instance.GetUnitStrengthMaxLvData(nomalUnitDatas[rand].UnitID).SPD + ")";
				m_NomalGachaUnitStrengthStatus[5].text = "(+" + App.Instance.GetUnitStrengthMaxLvData(nomalUnitDatas[rand].UnitID).LUC + ")";

				// Normal gauges show the max-level bonus alone against the limit. For example, an
				// HP bonus of 30 gives 30 / 120 = 0.25.
				m_NomalStrengthStatusGageBar[0].V = (float)App.Instance.GetUnitStrengthMaxLvData(nomalUnitDatas[rand].UnitID).HP / (float)m_StatusLimitHP;
				m_NomalStrengthStatusGageBar[1].V = (float)App.Instance.GetUnitStrengthMaxLvData(nomalUnitDatas[rand].UnitID).DEF / (float)m_StatusLimitETC;
				m_NomalStrengthStatusGageBar[2].V = (float)App.Instance.GetUnitStrengthMaxLvData(nomalUnitDatas[rand].UnitID).STR / (float)m_StatusLimitETC;
				m_NomalStrengthStatusGageBar[3].V = (float)App.Instance.GetUnitStrengthMaxLvData(nomalUnitDatas[rand].UnitID).DEX / (float)m_StatusLimitETC;
				m_NomalStrengthStatusGageBar[4].V = (float)App.Instance.GetUnitStrengthMaxLvData(nomalUnitDatas[rand].UnitID).SPD / (float)m_StatusLimitETC;
				m_NomalStrengthStatusGageBar[5].V = (float)App.Instance.GetUnitStrengthMaxLvData(nomalUnitDatas[rand].UnitID).LUC / (float)m_StatusLimitLUC;
			}else{
				m_NomalGachaUnitStrengthStatus[0].text = "(+0)";
				m_NomalGachaUnitStrengthStatus[1].text = "(+0)";
				m_NomalGachaUnitStrengthStatus[2].text = "(+0)";
				m_NomalGachaUnitStrengthStatus[3].text = "(+0)";
				m_NomalGachaUnitStrengthStatus[4].text = "(+0)";
				m_NomalGachaUnitStrengthStatus[5].text = "(+0)";

				m_NomalStrengthStatusGageBar[0].V = 0;
				m_NomalStrengthStatusGageBar[1].V = 0;
				m_NomalStrengthStatusGageBar[2].V = 0;
				m_NomalStrengthStatusGageBar[3].V = 0;
				m_NomalStrengthStatusGageBar[4].V = 0;
				m_NomalStrengthStatusGageBar[5].V = 0;
			}
		}catch(System.Exception e){
			Debug.LogError(e);
		}

	}

		/// <summary>
		/// Fills the rare panel the way the normal panel is filled. The differences are that the
		/// name check tests only for "none" and the rarity grid is repositioned.
		/// </summary>
		void SetRareGachaUnitStatus() {
		int rand = Random.Range(0, rareUnitDatas.Count);

		// ユニットのサムネイルを設定.
		m_RareGachaUnitSprite.atlas = rareUnitDatas[rand].BaseUnit.Atlas;
		m_RareGachaUnitSprite.spriteName = rareUnitDatas[rand].BaseUnit.ID + "_20";
		
		// ユニット名を設定.
		if(rareUnitDatas[rand].BaseUnit.JobName == "none") {
			m_RareUnitNameLabel.text = rareUnitDatas[rand].BaseUnit.Name;
		} else {
			m_RareUnitNameLabel.text = rareUnitDatas[rand].BaseUnit.JobName + " " + rareUnitDatas[rand].BaseUnit.Name;
		}
		// 属性を設定.
		if(rareUnitDatas[rand].BaseUnit.Attribute == Define.ATTRIBUTE.FIRE) {
			m_RareUnitAttributeSprite.spriteName = "home_chara_zoku_fire";
		} else if(rareUnitDatas[rand].BaseUnit.Attribute == Define.ATTRIBUTE.WIND) {
			m_RareUnitAttributeSprite.spriteName = "home_chara_zoku_green";
		} else if(rareUnitDatas[rand].BaseUnit.Attribute == Define.ATTRIBUTE.SOIL) {
			m_RareUnitAttributeSprite.spriteName = "home_chara_zoku_tuti";
		} else if(rareUnitDatas[rand].BaseUnit.Attribute == Define.ATTRIBUTE.WATER) {
			m_RareUnitAttributeSprite.spriteName = "home_chara_zoku_mizu";
		} else if(rareUnitDatas[rand].BaseUnit.Attribute == Define.ATTRIBUTE.LIGHT) {
			m_RareUnitAttributeSprite.spriteName = "home_chara_zoku_hikari";
		} else if(rareUnitDatas[rand].BaseUnit.Attribute == Define.ATTRIBUTE.DARK) {
			m_RareUnitAttributeSprite.spriteName = "home_chara_zoku_yami";
		}
		// レア度を設定.
		for(int i = 0 ; i < m_RareUnitRarityGrid.gameObject.transform.childCount ; i++) {
			if(i <= (int)rareUnitDatas[rand].BaseUnit.Rarity) {
				m_RareUnitRarityGrid.gameObject.transform.GetChild(i).gameObject.SetActive(true);
			} else {
				m_RareUnitRarityGrid.gameObject.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
		// Re-lays out the grid after its children have been shown or hidden.
		m_RareUnitRarityGrid.Reposition();
		// ステータスを設定.
		m_RareGachaUnitStatus[0].text = string.Empty + rareUnitDatas[rand].MaxHP;
		m_RareGachaUnitStatus[1].text = string.Empty + rareUnitDatas[rand].DEF;
		m_RareGachaUnitStatus[2].text = string.Empty + rareUnitDatas[rand].STR;
		m_RareGachaUnitStatus[3].text = string.Empty + rareUnitDatas[rand].DEX;
		m_RareGachaUnitStatus[4].text = string.Empty + rareUnitDatas[rand].SPD;
		m_RareGachaUnitStatus[5].text = string.Empty + rareUnitDatas[rand].LUC;

		try{
			if(App.Instance.GetUnitStrengthMaxLvData(rareUnitDatas[rand].UnitID) != null){
				m_RareGachaUnitStrengthStatus[0].text = "(+" + App.Instance.GetUnitStrengthMaxLvData(rareUnitDatas[rand].UnitID).HP + ")";
				m_RareGachaUnitStrengthStatus[1].text = "(+" + App.Instance.GetUnitStrengthMaxLvData(rareUnitDatas[rand].UnitID).DEF + ")";
				m_RareGachaUnitStrengthStatus[2].text = "(+" + App.Instance.GetUnitStrengthMaxLvData(rareUnitDatas[rand].UnitID).STR + ")";
				m_RareGachaUnitStrengthStatus[3].text = "(+" + App.Instance.GetUnitStrengthMaxLvData(rareUnitDatas[rand].UnitID).DEX + ")";
				m_RareGachaUnitStrengthStatus[4].text = "(+" + App.Instance.GetUnitStrengthMaxLvData(rareUnitDatas[rand].UnitID).SPD + ")";
				m_RareGachaUnitStrengthStatus[5].text = "(+" + App.Instance.GetUnitStrengthMaxLvData(rareUnitDatas[rand].UnitID).LUC + ")";

				// Rare gauges add the base stat and the max-level bonus before dividing. For
				// example, MaxHP 80 with a bonus of 16 gives 96 / 120 = 0.8.
				m_RareStrengthStatusGageBar[0].V = (float)(rareUnitDatas[rand].MaxHP + App.Instance.GetUnitStrengthMaxLvData(rareUnitDatas[rand].UnitID).HP) / (float)m_StatusLimitHP;
				m_RareStrengthStatusGageBar[1].V = (float)(rareUnitDatas[rand].DEF + App.Instance.GetUnitStrengthMaxLvData(rareUnitDatas[rand].UnitID).DEF) / (float)m_StatusLimitETC;
				m_RareStrengthStatusGageBar[2].V = (float)(rareUnitDatas[rand].STR + App.Instance.GetUnitStrengthMaxLvData(rareUnitDatas[rand].UnitID).STR) / (float)m_StatusLimitETC;
				m_RareStrengthStatusGageBar[3].V = (float)(rareUnitDatas[rand].DEX + App.Instance.GetUnitStrengthMaxLvData(rareUnitDatas[rand].UnitID).DEX) / (float)m_StatusLimitETC;
				m_RareStrengthStatusGageBar[4].V = (float)(rareUnitDatas[rand].SPD + App.Instance.GetUnitStrengthMaxLvData(rareUnitDatas[rand].UnitID).SPD) / (float)m_StatusLimitETC;
				m_RareStrengthStatusGageBar[5].V = (float)(rareUnitDatas[rand].LUC + App.Instance.GetUnitStrengthMaxLvData(rareUnitDatas[rand].UnitID).LUC) / (float)m_StatusLimitLUC;
			} else {
				m_RareGachaUnitStrengthStatus[0].text = "(+0)";
				m_RareGachaUnitStrengthStatus[1].text = "(+0)";
				m_RareGachaUnitStrengthStatus[2].text = "(+0)";
				m_RareGachaUnitStrengthStatus[3].text = "(+0)";
				m_RareGachaUnitStrengthStatus[4].text = "(+0)";
				m_RareGachaUnitStrengthStatus[5].text = "(+0)";

				m_RareStrengthStatusGageBar[0].V = 0;
				m_RareStrengthStatusGageBar[1].V = 0;
				m_RareStrengthStatusGageBar[2].V = 0;
				m_RareStrengthStatusGageBar[3].V = 0;
				m_RareStrengthStatusGageBar[4].V = 0;
				m_RareStrengthStatusGageBar[5].V = 0;
			}
		}catch(System.Exception e){
			Debug.LogError(e);
		}
	}

		/// <summary>
		/// Fills the event panel with the same steps as the rare version, writing the event
		/// widgets.
		/// </summary>
		void SetEventGachaUnitStatus() {
		int rand = Random.Range(0, eventUnitDatas.Count);

			// ユニットのサムネイルを設定.
		m_EventGachaUnitSprite.atlas = eventUnitDatas[rand].BaseUnit.Atlas;
		m_EventGachaUnitSprite.spriteName = eventUnitDatas[rand].BaseUnit.ID + "_20";
		
		// ユニット名を設定.
		if(eventUnitDatas[rand].BaseUnit.JobName == "none") {
			m_EventUnitNameLabel.text = eventUnitDatas[rand].BaseUnit.Name;
		} else {
			m_EventUnitNameLabel.text = eventUnitDatas[rand].BaseUnit.JobName + " " + eventUnitDatas[rand].BaseUnit.Name;
		}
		// 属性を設定.
		if(eventUnitDatas[rand].BaseUnit.Attribute == Define.ATTRIBUTE.FIRE) {
			m_EventUnitAttributeSprite.spriteName = "home_chara_zoku_fire";
		} else if(eventUnitDatas[rand].BaseUnit.Attribute == Define.ATTRIBUTE.WIND) {
			m_EventUnitAttributeSprite.spriteName = "home_chara_zoku_green";
		} else if(eventUnitDatas[rand].BaseUnit.Attribute == Define.ATTRIBUTE.SOIL) {
			m_EventUnitAttributeSprite.spriteName = "home_chara_zoku_tuti";
		} else if(eventUnitDatas[rand].BaseUnit.Attribute == Define.ATTRIBUTE.WATER) {
			m_EventUnitAttributeSprite.spriteName = "home_chara_zoku_mizu";
		} else if(eventUnitDatas[rand].BaseUnit.Attribute == Define.ATTRIBUTE.LIGHT) {
			m_EventUnitAttributeSprite.spriteName = "home_chara_zoku_hikari";
		} else if(eventUnitDatas[rand].BaseUnit.Attribute == Define.ATTRIBUTE.DARK) {
			m_EventUnitAttributeSprite.spriteName = "home_chara_zoku_yami";
		}
		// レア度を設定.
		for(int i = 0 ; i < m_EventUnitRarityGrid.gameObject.transform.childCount ; i++) {
			if(i <= (int)eventUnitDatas[rand].BaseUnit.Rarity) {
				m_EventUnitRarityGrid.gameObject.transform.GetChild(i).gameObject.SetActive(true);
			} else {
				m_EventUnitRarityGrid.gameObject.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
		m_EventUnitRarityGrid.Reposition();
		// ステータスを設定.
		m_EventGachaUnitStatus[0].text = string.Empty + eventUnitDatas[rand].MaxHP;
		m_EventGachaUnitStatus[1].text = string.Empty + eventUnitDatas[rand].DEF;
		m_EventGachaUnitStatus[2].text = string.Empty + eventUnitDatas[rand].STR;
		m_EventGachaUnitStatus[3].text = string.Empty + eventUnitDatas[rand].DEX;
		m_EventGachaUnitStatus[4].text = string.Empty + eventUnitDatas[rand].SPD;
		m_EventGachaUnitStatus[5].text = string.Empty + eventUnitDatas[rand].LUC;

		try{
			if(App.Instance.GetUnitStrengthMaxLvData(eventUnitDatas[rand].UnitID) != null){
				m_EventGachaUnitStrengthStatus[0].text = "(+" + App.Instance.GetUnitStrengthMaxLvData(eventUnitDatas[rand].UnitID).HP + ")";
				m_EventGachaUnitStrengthStatus[1].text = "(+" + App.Instance.GetUnitStrengthMaxLvData(eventUnitDatas[rand].UnitID).DEF + ")";
				m_EventGachaUnitStrengthStatus[2].text = "(+" + App.Instance.GetUnitStrengthMaxLvData(eventUnitDatas[rand].UnitID).STR + ")";
				m_EventGachaUnitStrengthStatus[3].text = "(+" + App.Instance.GetUnitStrengthMaxLvData(eventUnitDatas[rand].UnitID).DEX + ")";
				m_EventGachaUnitStrengthStatus[4].text = "(+" + App.Instance.GetUnitStrengthMaxLvData(eventUnitDatas[rand].UnitID).SPD + ")";
				m_EventGachaUnitStrengthStatus[5].text = "(+" + App.Instance.GetUnitStrengthMaxLvData(eventUnitDatas[rand].UnitID).LUC + ")";

				// For example, DEF 40 plus a bonus of 5 gives 45 / 60 = 0.75 on the event gauge.
				m_EventStrengthStatusGageBar[0].V = (float)(eventUnitDatas[rand].MaxHP + App.Instance.GetUnitStrengthMaxLvData(eventUnitDatas[rand].UnitID).HP) / (float)m_StatusLimitHP;
				m_EventStrengthStatusGageBar[1].V = (float)(eventUnitDatas[rand].DEF + App.Instance.GetUnitStrengthMaxLvData(eventUnitDatas[rand].UnitID).DEF) / (float)m_StatusLimitETC;
				m_EventStrengthStatusGageBar[2].V = (float)(eventUnitDatas[rand].STR + App.Instance.GetUnitStrengthMaxLvData(eventUnitDatas[rand].UnitID).STR) / (float)m_StatusLimitETC;
				m_EventStrengthStatusGageBar[3].V = (float)(eventUnitDatas[rand].DEX + App.Instance.GetUnitStrengthMaxLvData(eventUnitDatas[rand].UnitID).DEX) / (float)m_StatusLimitETC;
				m_EventStrengthStatusGageBar[4].V = (float)(eventUnitDatas[rand].SPD + App.Instance.GetUnitStrengthMaxLvData(eventUnitDatas[rand].UnitID).SPD) / (float)m_StatusLimitETC;
				m_EventStrengthStatusGageBar[5].V = (float)(eventUnitDatas[rand].LUC + App.Instance.GetUnitStrengthMaxLvData(eventUnitDatas[rand].UnitID).LUC) / (float)m_StatusLimitLUC;
			}else{
				m_EventGachaUnitStrengthStatus[0].text = "(+0)";
				m_EventGachaUnitStrengthStatus[1].text = "(+0)";
				m_EventGachaUnitStrengthStatus[2].text = "(+0)";
				m_EventGachaUnitStrengthStatus[3].text = "(+0)";
				m_EventGachaUnitStrengthStatus[4].text = "(+0)";
				m_EventGachaUnitStrengthStatus[5].text = "(+0)";
				
				m_EventStrengthStatusGageBar[0].V = 0;
				m_EventStrengthStatusGageBar[1].V = 0;
				m_EventStrengthStatusGageBar[2].V = 0;
				m_EventStrengthStatusGageBar[3].V = 0;
				m_EventStrengthStatusGageBar[4].V = 0;
				m_EventStrengthStatusGageBar[5].V = 0;
			}
		}catch(System.Exception e){
			Debug.LogError(e);
		}
	}

	#endregion

	/// <summary>
	/// Shows the home panel before hiding this window. Hiding triggers OnDisable, which stops the
	/// loaders and resets the draw flag.
	/// </summary>
	public void OnClickBackButton() {
		Panel.FindPanel<HomePanel>().Show();
		Hide();
	}
}
