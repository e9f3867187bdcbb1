/*
 * Holds one unit's master data parsed from a tab-separated text row, and loads its UIAtlas sprite
 * atlases from asset bundles on demand. Create builds an instance through the private constructor
 * and Init, and returns null when the row is rejected; after that, properties expose the parsed
 * fields read-only. The atlas fields are filled either by LoadResourceCoroutine, run as a Unity
 * coroutine, or by the OnCompleteGetAssetBundle callback. ReleaseResource clears them so the next
 * load fetches the bundles again.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Unit {
	
	/// <summary>
	/// ユニットID
	/// </summary>
	private uint m_UnitID = 0;
	
	/// <summary>
	/// 職業名
	/// </summary>
	private string m_JobName = null;
	
	/// <summary>
	/// 初期キャラクターID
	/// </summary>
	private uint m_ProfileID;
	
	/// <summary>
	/// 初期キャラクター
	/// </summary>
	private Profile m_ProfileData = null;
	
	private string m_Name;
	/// <summary>
	/// This field and those down to m_EquipSlotCount are filled only when the row has at least 22
	/// columns; shorter rows leave them null or zero.
	/// </summary>
	private string m_RubyName;
	private string m_NicName;
	private Define.RARITY m_Rarity;
	private Define.ATTRIBUTE m_Attribute;
	private uint m_Weapon;
	private int m_EquipSlotCount;
	/// <summary>
	/// プロフィール
	/// </summary>
	private string m_Profile;
	/// <summary>
	/// True only when column six parses to exactly 1; only then does LoadResourceCoroutine fetch
	/// the small character atlas.
	/// </summary>
	private bool m_IsFullLength = false;
	/// <summary>
	/// 敵
	/// </summary>
	private bool m_IsEnemy = false;
	/// <summary>
	/// 使用するか
	/// </summary>
	private bool m_IsUseTeam = false;
	
	/// <summary>
	/// 初期HP
	/// </summary>
	private int m_HP = 0;
	/// <summary>
	/// 初期DEF
	/// </summary>
	private int m_DEF = 0;
	/// <summary>
	/// 初期STR
	/// </summary>
	private int m_STR = 0;
	/// <summary>
	/// 初期DEX
	/// </summary>
	private int m_DEX = 0;
	/// <summary>
	/// 初期SPD
	/// </summary>
	private int m_SPD = 0;
	/// <summary>
	/// 初期LUC
	/// </summary>
	private int m_LUC = 0;
	
	/// <summary>
	/// 進化Pt
	/// </summary>
	private uint m_EvolutionID = 0;
	/// <summary>
	/// 進化で必要なレベル
	/// </summary>
	private int m_EvolutionLv = 0;
	/// <summary>
	/// 進化での必要ハート数
	/// </summary>
	private int[] m_EvolutionCons = new int[6];
	
	/// <summary>
	/// 経験値素材として与えるときのHP
	/// </summary>
	private int m_MaterialHP = 0;
	/// <summary>
	/// 経験値素材として与えるときのDEF
	/// </summary>
	private int m_MaterialDEF = 0;
	/// <summary>
	/// 経験値素材として与えるときのSTR
	/// </summary>
	private int m_MaterialSTR = 0;
	/// <summary>
	/// 経験値素材として与えるときのDEX
	/// </summary>
	private int m_MaterialDEX = 0;
	/// <summary>
	/// 経験値素材として与えるときのSPD
	/// </summary>
	private int m_MaterialSPD = 0;
	/// <summary>
	/// 経験値素材として与えるときのLUC
	/// </summary>
	private int m_MaterialLUC = 0;
	/// <summary>
	/// 経験値素材として与えるときののEXP
	/// </summary>
	private ulong m_MaterialExp = 0;

	/// <summary>
	/// 強化テーブル
	/// </summary>
	private uint m_StrengtheingID = 0;
	/// <summary>
	/// 経験値テーブル
	/// </summary>
	private uint m_ExpTableID = 0;
	
	/// <summary>
	/// 購入できるレベル
	/// </summary>
	private int[] m_BuyCoins = new int[6];
	
	/// <summary>
	/// 真エデン図鑑ID
	/// </summary>
	private uint m_AlbumID = 0;
	/// <summary>
	/// 進化素材アイコンのアトラスID
	/// </summary>
	private uint m_IconAtlasID = 0;
	
	/// <summary>
	/// ホーム画面での登場メッセージ
	/// </summary>
	private List<UnitMessage> m_HomeMessages = new List<UnitMessage>();
	/// <summary>
	/// Type and message pair stored in HomeMessages; Init never adds to that list, so a newly
	/// created unit has an empty one.
	/// </summary>
	public class UnitMessage {
		private uint m_Type;
		private string m_Message;
		
		public UnitMessage(uint type, string message) {
			m_Type = type;
			m_Message = message;
		}
		
		public uint Type {
			get { return m_Type; }
		}
		public string Message {
			get { return m_Message; }
		}
	}
	
	
	/// <summary>
	/// スプライトの名前
	/// </summary>
	private string[] m_SpriteNames = new string[0];
	/// <summary>
	/// キャラクターのスプライトの名前
	/// </summary>
	private string[] m_CharaSpriteNames = new string[0];
	
	/// <summary>
	/// Private so that instances come only from Create.
	/// </summary>
	private Unit() {
	}
	
	private static Dictionary<uint, Unit> m_Units = new Dictionary<uint, Unit>();
	/// <summary>
	/// Returns null rather than a partly filled unit when Init fails, so callers must check the
	/// result.
	/// </summary>
	public static Unit Create(string unitString) {
		Unit unit = new Unit();
		if (!unit.Init(unitString))
			return null;
		
		return unit;
	}
	
	#region プロパティ
	public uint ID {
		get { return m_UnitID; }
	}
	
	public uint ProfileID {
		get { return m_ProfileID; }
	}
	
	public Profile ProfileData {
		get { return m_ProfileData; }
	}
	
	public string JobName {
		get { return m_JobName; }
	}
	
	public string Name {
		get { return m_Name; }
	}
	public string RubyName {
		get { return m_RubyName; }
	}
	public string NicName {
		get { return m_NicName; }
	}
	public Define.RARITY Rarity {
		get { return m_Rarity; }
	}
	public Define.ATTRIBUTE Attribute {
		get { return m_Attribute; }
	}
	public uint Weapon {
		get { return m_Weapon; }
	}
	public int EquipSlotCount {
		get { return m_EquipSlotCount; }
	}
	public string Profile {
		get { return m_Profile; }
	}
	public bool IsFullLength {
		get { return m_IsFullLength; }
	}
	public bool IsEnemy {
		get { return m_IsEnemy; }
	}
	public bool IsUseTeam {
		get { return m_IsUseTeam; }
	}
	
	public List<UnitMessage> HomeMessages {
		get { return m_HomeMessages; }
	}
	
	public string[] SpriteNames {
		get { return m_SpriteNames; }
	}
	public string[] CharaSpriteNames {
		get { return m_CharaSpriteNames; }
	}
	
	public int HP {
		get { return m_HP; }
	}
	public int DEF {
		get { return m_DEF; }
	}
	public int STR {
		get { return m_STR; }
	}
	public int DEX {
		get { return m_DEX; }
	}
	public int SPD {
		get { return m_SPD; }
	}
	public int LUC {
		get { return m_LUC; }
	}
	
	public uint EvolutionID {
		get { return m_EvolutionID; }
	}
	public int EvolutionLv {
		get { return m_EvolutionLv; }
	}
	
	public int[] EvolutionCoins {
		get { return m_EvolutionCons; }
	}
	
	public int MaterialHP {
		get { return m_MaterialHP; }
	}
	public int MaterialDEF {
		get { return m_MaterialDEF; }
	}
	public int MaterialSTR {
		get { return m_MaterialSTR; }
	}
	public int MaterialDEX {
		get { return m_MaterialDEX; }
	}
	public int MaterialSPD {
		get { return m_MaterialSPD; }
	}
	public int MaterialLUC {
		get { return m_MaterialLUC; }
	}
	public ulong MaterialExp {
		get { return m_MaterialExp; }
	}
	
	public uint StrengtheingID {
		get { return m_StrengtheingID; }
	}
	public uint ExpTableID {
		get { return m_ExpTableID; }
	}
	public int[] BuyCoints {
		get { return m_BuyCoins; }
	}
	
	public uint AlbumID {
		get { return m_AlbumID; }
	}
	
	public uint IconAtlasID {
		get { return m_IconAtlasID; }
	}
	
	public UIAtlas Atlas {
		get { return m_Atlas; }
	}
	public UIAtlas CharaAtlas {
		get { return m_CharaAtlas; }
	}
	public UIAtlas CharaSmallAtlas {
		get { return m_CharaSmallAtlas; }
	}
	#endregion
	
	
	/// <summary>
	/// 初期化
	/// </summary>
	private bool Init(string unitString) {
		try {
			// Blank input or a lone newline, such as a trailing line of the table, is rejected
			// before splitting.
			if (unitString == string.Empty || unitString == null || unitString == "\n")
				return false;
			
			// Tabで分割
			string[] split = unitString.Split("\t".ToCharArray());
			
			// index walks the columns in a fixed order, so inserting or reordering a column shifts
			// every field read after it.
			int index = 0;
			// ID
			m_UnitID = Define.TryUint(split[index++]);
			// An ID that parses to 0 marks the row invalid, and Create returns null for it.
			if (m_UnitID == 0)
				return false;
			
			// 職業名
			m_JobName = split[index++];
			// キャラクターID
			m_ProfileID = Define.TryUint(split[index++]);
			// Looked up at parse time, so the profile must already be findable through App when
			// units are created.
			m_ProfileData = App.Instance.FindProfile(m_ProfileID);
			
			// 名前
			m_Name = split[index++];
			
			// プロフィール
			m_Profile = split[index++].Replace("\\n", "\n");
			
			m_IsFullLength = (Define.TryInt(split[index++]) == 1) ? true : false;
			m_IsEnemy = (Define.TryInt(split[index++]) == 1) ? true : false;
			
			// Rows of 7 to 21 columns are short entries: only ID through IsEnemy are set and Init
			// succeeds. A complete row needs 28 columns, with an optional 29th and 30th for the
			// album and icon atlas IDs. A row of 22 to 27 columns reads past the end of split, and
			// the catch turns that into a false result.
			if (split.Length < 22)
				return true;
			
			m_RubyName = split[index++];
			m_NicName = split[index++];
			m_Rarity = (Define.RARITY)Define.TryUint(split[index++]);
			m_Attribute = (Define.ATTRIBUTE)Define.TryUint(split[index++]);
			m_Weapon = Define.TryUint(split[index++]);
			m_EquipSlotCount = Define.TryInt(split[index++]);
			
			// 最小ステータス
			{
				m_HP = Define.TryInt(split[index++]);
				m_DEF = Define.TryInt(split[index++]);
				m_STR = Define.TryInt(split[index++]);
				m_DEX = Define.TryInt(split[index++]);
				m_SPD = Define.TryInt(split[index++]);
				m_LUC = Define.TryInt(split[index++]);
			}
			
			// 進化
			{
				m_EvolutionLv = Define.TryInt(split[index++]);
				m_EvolutionID = Define.TryUint(split[index++]);
				
				// Colon-separated list that must hold at least six entries, one per
				// m_EvolutionCons slot; fewer entries throw and fail the whole row, and extra
				// entries are ignored.
				string[] conSplits = split[index++].Split(":".ToCharArray());
				for (int i = 0; i < m_EvolutionCons.Length; i++)
					m_EvolutionCons[i] = Define.TryInt(conSplits[i]);
			}
			
			// 強化ベース値
			{
				// Expects at least five colon-separated values, in HP, DEF, STR, DEX, SPD order;
				// m_MaterialLUC is not read here and stays 0.
				string[] splits = split[index++].Split(":".ToCharArray());
				m_MaterialHP = Define.TryInt(splits[0]);
				m_MaterialDEF = Define.TryInt(splits[1]);
				m_MaterialSTR = Define.TryInt(splits[2]);
				m_MaterialDEX = Define.TryInt(splits[3]);
				m_MaterialSPD = Define.TryInt(splits[4]);
				
				m_MaterialExp = Define.TryUlong(split[index++]);
			}
			
			
			m_StrengtheingID = Define.TryUint(split[index++]);
			m_ExpTableID = Define.TryUint(split[index++]);
			
			// コイン制限解除
			{
				// Entries fill m_BuyCoins in order, and slots without an entry stay 0; a list
				// longer than six throws and fails the row.
				string[] conSplits = split[index++].Split(":".ToCharArray());
				for (int i = 0; i < conSplits.Length; i++)
					m_BuyCoins[i] = Define.TryInt(conSplits[i]);
			}
			
			m_IsUseTeam = (Define.TryInt(split[index++]) == 1) ? true : false;
			
			// 図鑑ID
			if (index < split.Length)
				m_AlbumID = Define.TryUint(split[index++]);
			// 進化素材アイコンのアトラスID
			if (index < split.Length)
				m_IconAtlasID = Define.TryUint(split[index++]);
		} catch (Exception e) {
			// Any parse exception, including an index past the end of split, is logged and
			// returned as a failed parse instead of reaching Create's caller.
			Define.LogError(e);
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Callback path for the card atlas: it reads the atlas only when exactly one non-null bundle
	/// arrived, then unloads every bundle it received, whether or not the atlas was found.
	/// </summary>
	private void OnCompleteGetAssetBundle(AssetBundleRef[] assetRefs) {
		if (assetRefs.Length == 1 && assetRefs[0] != null) {
			GameObject atlasObject = assetRefs[0].LoadAsset<GameObject>(m_UnitID + "_atlas.prefab");
			if (atlasObject != null)
				m_Atlas = atlasObject.GetComponent<UIAtlas>();
		}
		
		// アセットバンドルの解放
		for (int i = 0; i < assetRefs.Length; i++)
			if (assetRefs[i] != null)
				assetRefs[i].UnloadBundle();
		
		// SpriteNames is refreshed only when a completion listener is attached; with no listener
		// the atlas is kept but the names stay as before.
		if (m_Atlas != null) {
			if (OnCompleteLoadResource != null) {
				m_SpriteNames = m_Atlas.GetListOfSprites().ToArray();
				OnCompleteLoadResource(m_Atlas);
			}
		}
		else {
			if (OnErrorLoadResource != null)
				OnErrorLoadResource("リソースを読み込めませんでした");
		}
		
		// Set after the error branch too, so this flag alone does not show that m_Atlas is usable.
		m_IsResourceLoaded = true;
	}
	
	/// <summary>
	/// Clears the card atlas and the loaded flag; unlike the completion path, it does not invoke
	/// OnErrorLoadResource.
	/// </summary>
	private void OnErrorGetAssetBundle(string error) {
		Debug.Log("アセットバンドルを取得できませんでした");
		m_IsResourceLoaded = false;
		m_Atlas = null;
	}

	public delegate void OnCompleteLoadResourceDelegate(UIAtlas atlas);
	public OnCompleteLoadResourceDelegate OnCompleteLoadResource;
	
	public delegate void OnErrorLoadResourceDelegate(string error);
	public OnErrorLoadResourceDelegate OnErrorLoadResource;
	
	/// <summary>
	/// リソースを読み込んだか
	/// </summary>
	private bool m_IsResourceLoaded = false;
	/// <summary>
	/// アトラス
	/// </summary>
	private UIAtlas m_Atlas = null;
	/// <summary>
	/// キャラアトラス
	/// </summary>
	private UIAtlas m_CharaAtlas = null;
	/// <summary>
	/// 小キャラアトラス
	/// </summary>
	private UIAtlas m_CharaSmallAtlas = null;
	
	/// <summary>
	/// Drops only the references held here; the next LoadResourceCoroutine call sees null atlases
	/// and loads the bundles again.
	/// </summary>
	public void ReleaseResource() {
		m_Atlas = null;
		m_CharaAtlas = null;
		m_CharaSmallAtlas = null;
		m_IsResourceLoaded = false;
	}
	
	/// <summary>
	/// CARD_AND_CHARA skips the small character atlas, while ALL also loads it for full-length
	/// units.
	/// </summary>
	public enum LOADATLAS {
		CARD,
		CHARA,
		CHARA_SMALL,
		CARD_AND_CHARA,
		ALL,
	}
	/// <summary>
	/// Each do-while(false) block loads one atlas only if that atlas is still null and selected by
	/// load, so atlases already loaded are skipped. A failure calls onError and ends the coroutine
	/// at once, leaving m_IsResourceLoaded false and the later atlases unloaded.
	/// </summary>
	public IEnumerator LoadResourceCoroutine(LOADATLAS load = LOADATLAS.ALL, AssetBundlesManager.ErrorDelegete onError = null) {
		m_IsResourceLoaded = false;
		
		do {
			if (m_Atlas == null && (load == LOADATLAS.ALL || load == LOADATLAS.CARD || load == LOADATLAS.CARD_AND_CHARA)) {
				// Names come from the ID: for ID 123 this block loads bundle units/u123 with
				// 123_atlas.prefab, the next uses units/u123f with 123_f_atlas.prefab, and the
				// last uses units/u123s with 123_s_atlas.prefab.
				AssetBundlesLoader loader = new AssetBundlesLoader("units/u" + m_UnitID, onError);
				yield return AssetBundlesManager.Instance.StartCoroutine(loader.Load());
				
				AssetBundleRef assetRef = loader.GetAssetBundle(0);
				if (assetRef == null) {
					if (onError != null)
						onError("アセットバンドルの読み込みに失敗しました");
					
					yield break;
				}
				
				GameObject atlasObject = assetRef.LoadAsset<GameObject>(m_UnitID + "_atlas.prefab");
				if (atlasObject != null)
					m_Atlas = atlasObject.GetComponent<UIAtlas>();
				
				if (m_Atlas == null) {
					if (onError != null)
						onError("リソースの読み込みに失敗しました");
					
					yield break;
				}
				
				m_SpriteNames = m_Atlas.GetListOfSprites().ToArray();
				
				// アセットバンドルの解放
				assetRef.UnloadBundle();
			}
		} while (false);
		
		do {
			if (m_CharaAtlas == null && (load == LOADATLAS.CHARA || load == LOADATLAS.ALL || load == LOADATLAS.CARD_AND_CHARA)) {
				AssetBundlesLoader loader = new AssetBundlesLoader("units/u" + m_UnitID + "f", onError);
				yield return AssetBundlesManager.Instance.StartCoroutine(loader.Load());
				
				AssetBundleRef assetRef = loader.GetAssetBundle(0);
				if (assetRef == null) {
					if (onError != null)
						onError("アセットバンドルの読み込みに失敗しました");
					
					yield break;
				}
				
				GameObject atlasObject = assetRef.LoadAsset<GameObject>(m_UnitID + "_f_atlas.prefab");
				if (atlasObject != null)
					m_CharaAtlas = atlasObject.GetComponent<UIAtlas>();
				
				if (m_CharaAtlas == null) {
					if (onError != null)
						onError("リソースの読み込みに失敗しました");
					
					yield break;
				}
				
				m_CharaSpriteNames = m_CharaAtlas.GetListOfSprites().ToArray();
				
				// アセットバンドルの解放
				assetRef.UnloadBundle();
			}
		} while (false);
		
		do {
			// A unit that is not full-length ends with CharaSmallAtlas still null, even when
			// CHARA_SMALL was requested.
			if (IsFullLength && m_CharaSmallAtlas == null && (load == LOADATLAS.CHARA_SMALL || load == LOADATLAS.ALL)) {			// フルレングスのみ
				AssetBundlesLoader loader = new AssetBundlesLoader("units/u" + m_UnitID + "s", onError);
				yield return AssetBundlesManager.Instance.StartCoroutine(loader.Load());
				
				AssetBundleRef assetRef = loader.GetAssetBundle(0);
				if (assetRef == null) {
					if (onError != null)
						onError("アセットバンドルの読み込みに失敗しました");
					
					yield break;
				}
				
				GameObject atlasObject = assetRef.LoadAsset<GameObject>(m_UnitID + "_s_atlas.prefab");
				if (atlasObject != null)
					m_CharaSmallAtlas = atlasObject.GetComponent<UIAtlas>();
				
				if (m_CharaSmallAtlas == null) {
					if (onError != null)
						onError("リソースの読み込みに失敗しました");
					
					yield break;
				}
				
				// This writes m_CharaSpriteNames, so after an ALL load that array lists the small
				// atlas sprites rather than the full character ones.
				m_CharaSpriteNames = m_CharaSmallAtlas.GetListOfSprites().ToArray();
				
				// アセットバンドルの解放
				assetRef.UnloadBundle();
			}
		} while (false);
		
		m_IsResourceLoaded = true;
	}
}
