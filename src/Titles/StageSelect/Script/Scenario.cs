/*
 * Holds one scenario master entry, parsed from a tab-separated line, together with the sub
 * scenarios that belong to it. Create builds a Scenario from a line and returns null if parsing
 * throws. Comma-separated fields become uint arrays, and a flag field counts as unlocked only when
 * it is 1. SubScenario parses its own line and looks up its parent through
 * App.Instance.FindScenario, so scenario lines must be loaded before sub scenario lines. Attaching
 * a sub scenario to its parent's list is left to AddItem, and FindItem and GetSubCountNonEx walk
 * that list in insertion order.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// シナリオ.
/// シナリオのカテゴリ名
/// 本編
/// ストーリーガチャキャラ
/// など
/// </summary>
public class Scenario
{
    /// <summary>
    /// メインシナリオ(0.10候補).
    /// </summary>
    private int m_ID;
    /// <summary>
    /// シナリオ名
    /// </summary>
    private string m_Name;
    /// <summary>
    /// メイン画像表示ＩＤ.
    /// </summary>
    private uint m_ShowID;
    /// <summary>
    /// 大カテゴリ.
    /// </summary>
    private LARGE_CATEGORY m_Category;
    /// <summary>
    /// プレイするために必要なユニット（キャラクター)ＩＤリスト
    /// </summary>
    private uint[] m_NeedCharaIDs;
    /// <summary>
    /// プレイできないキャラクターＩＤのリスト
    /// </summary>
    private uint[] m_ExclusionCharaIDs;
    /// <summary>
    /// デフォルト解放状態かどうか.
    /// </summary>
    private bool m_DefaultUnlock;
    /// <summary>
    /// 開催曜日.
    /// </summary>
    private Define.WEEK m_Week;
    /// <summary>
    /// 必要解放IDのリスト
    /// サブシナリオIDで指定
    /// </summary>
    private uint[] m_UnlockIDs;
    /// <summary>
    /// 必要EX解放IDのリスト
    /// サブシナリオIDで指定
    /// </summary>
    private uint[] m_UnlockExIDs;
    /// <summary>
    /// ノーマルシナリオ(0.05)
    /// </summary>
    private List<SubScenario> m_Items = new List<SubScenario>();

    /// <summary>
    /// 大カテゴリ.
    /// </summary>
    public enum LARGE_CATEGORY : int
    {
        /// <summary>
        /// Set by casting the parsed int, so an unlisted integer is kept as it is and matches
        /// neither member.
        /// </summary>
        NORMAL,//ノーマル
        SPECIAL,//スペシャル
    }

    /// <summary>
    /// シナリオ.
    /// </summary>
    public enum TYPE : int
    {
        /// <summary>
        /// ストーリー.
        /// </summary>
        STORY=0,
        /// <summary>
        /// バトルとサーチ
        /// </summary>
        BATTLE_AND_SEARCH,
        /// <summary>
        /// バトルのみ.
        /// </summary>
        BATTLE_ONLY,
        /// <summary>
        /// サーチのみ.
        /// </summary>
        SEARCH_ONLY,
        /// <summary>
        /// EXステージ.
        /// </summary>
        EX,
    }

    /// <summary>
    /// Instances are built only through Create.
    /// </summary>
    private Scenario() { }

    /// <summary>
    /// メインシナリオ(0.10候補).
    /// </summary>
    public int ID
    {
        get { return this.m_ID; }
    }

    /// <summary>
    /// シナリオ名
    /// </summary>
    public string Name
    {
        get { return this.m_Name; }
    }

    /// <summary>
    /// メイン画像表示ＩＤ.
    /// </summary>
    public uint ShowID
    {
        get { return this.m_ShowID; }
    }

    /// <summary>
    /// 大カテゴリ.
    /// </summary>
    public LARGE_CATEGORY Category
    {
        get { return this.m_Category; }
    }

    /// <summary>
    /// プレイするために必要なユニット（キャラクター)ＩＤリスト
    /// </summary>
    public uint[] NeedCharaIDs
    {
        // Returns the array itself, not a copy, so every caller shares it; the same holds for the
        // exclusion and unlock ID arrays.
        get { return this.m_NeedCharaIDs; }
    }

    /// <summary>
    /// プレイできないキャラクターＩＤのリスト
    /// </summary>
    public uint[] ExclusionCharaIDs
    {
        get { return this.m_ExclusionCharaIDs; }
    }

    /// <summary>
    /// デフォルト解放状態かどうか.
    /// </summary>
    public bool DefaultUnlock
    {
        get { return this.m_DefaultUnlock; }
    }

    /// <summary>
    /// 開催曜日.
    /// </summary>
    public Define.WEEK Week
    {
        get { return this.m_Week; }
    }

    /// <summary>
    /// 必要解放IDのリスト
    /// サブシナリオIDで指定.
    /// </summary>
    public uint[] UnlockIDs
    {
        get { return this.m_UnlockIDs; }
    }

    /// <summary>
    /// 必要EX解放IDのリスト
    /// サブシナリオIDで指定.
    /// </summary>
    public uint[] UnlockExIDs
    {
        get { return this.m_UnlockExIDs; }
    }

    /// <summary>
    /// リストデータ.
    /// </summary>
    public SubScenario[] Items
    {
        // Unlike the ID arrays, this builds a new array on each call, so changing it does not
        // reach the list; use AddItem and RemoveItem instead.
        get { return this.m_Items.ToArray(); }
    }

    /// <summary>
    /// 生成.
    /// </summary>
    public static Scenario Create(string str)
    {
        // Returns null if Init caught an exception; the error has already been logged.
        Scenario self = new Scenario();
        if (self.Init(str))
        {
            return self;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    private bool Init(string str)
    {
        try
        {
            // Field order: ID, name, show ID, category, needed IDs, excluded IDs, default unlock,
            // week, unlock IDs, EX unlock IDs. Extra trailing fields are ignored, and a missing
            // field throws IndexOutOfRangeException, which is caught below.
            string[] list = str.Split("\t".ToCharArray());

            int index = 0;
            // ID.
            this.m_ID = Define.TryInt(list[index++]);
            // シナリオ名.
            this.m_Name = list[index++];
            // メイン画像表示ＩＤ.
            this.m_ShowID = Define.TryUint(list[index++]);
            // 大カテゴリ.
            this.m_Category = (LARGE_CATEGORY)Define.TryInt(list[index++]);
            // プレイするために必要なユニット（キャラクター)ＩＤリスト.
            string[] sub_list = list[index++].Split(",".ToCharArray());
            // String.Split always yields at least one piece, so an empty field still gives a
            // one-element array holding whatever Define.TryUint returns for an empty string.
            this.m_NeedCharaIDs = new uint[sub_list.Length];
            for (int sub_index = 0; sub_index < sub_list.Length; ++sub_index)
            {
                this.m_NeedCharaIDs[sub_index] = Define.TryUint(sub_list[sub_index]);
            }
            // プレイできないキャラクターＩＤのリスト.
            sub_list = list[index++].Split(",".ToCharArray());
            this.m_ExclusionCharaIDs = new uint[sub_list.Length];
            for (int sub_index = 0; sub_index < sub_list.Length; ++sub_index)
            {
                this.m_ExclusionCharaIDs[sub_index] = Define.TryUint(sub_list[sub_index]);
            }
            // デフォルト解放状態かどうか.
            this.m_DefaultUnlock = (Define.TryInt(list[index++]) == 1) ? true : false;
            // 開催曜日.
            this.m_Week = (Define.WEEK)Define.TryInt(list[index++]);
            // 必要解放IDのリスト.
            sub_list = list[index++].Split(",".ToCharArray());
            this.m_UnlockIDs = new uint[sub_list.Length];
            for (int sub_index = 0; sub_index < this.m_UnlockIDs.Length; ++sub_index)
            {
                this.m_UnlockIDs[sub_index] = Define.TryUint(sub_list[sub_index]);
            }
            // 必要EX解放IDのリスト.
            sub_list = list[index++].Split(",".ToCharArray());
            this.m_UnlockExIDs = new uint[sub_list.Length];
            for (int sub_index = 0; sub_index < this.m_UnlockExIDs.Length; ++sub_index)
            {
                this.m_UnlockExIDs[sub_index] = Define.TryUint(sub_list[sub_index]);
            }
        }
        catch (Exception e)
        {
            // Any parse failure lands here, and Create then returns null.
            Define.LogError(e);
            return false;
        }

        return true;
    }

    /// <summary>
    /// サブシナリオ追加.
    /// </summary>
    public void AddItem(SubScenario list)
    {
        // No check is made for duplicates or for a ScenarioID that differs from this ID.
        this.m_Items.Add(list);
    }

    /// <summary>
    /// サブシナリオ削除.
    /// </summary>
    public void RemoveItem(SubScenario list)
    {
        // Removes only the first entry equal to the argument; SubScenario does not override
        // Equals, so this means the same instance.
        this.m_Items.Remove(list);
    }

    /// <summary>
    /// サブシナリオ検索.
    /// </summary>
    public SubScenario FindItem(uint id)
    {
        for (int index = 0; index < this.m_Items.Count; ++index)
        {
            // ID is an int and id is a uint, so both are compared as long and a negative ID never
            // matches. The first match in insertion order wins, and null is returned when none
            // match.
            if (this.m_Items[index].ID == id)
            {
                return this.m_Items[index];
            }
        }
        return null;
    }

    /// <summary>
    /// サブシナリオの数を取得(EX以外をカウント)
    /// </summary>
    public int GetSubCountNonEx()
    {
        int num = 0;
        for (int index = 0; index < this.m_Items.Count; ++index)
        {
            // Counts every sub scenario whose ViewType is not EX; for the types STORY, EX and
            // BATTLE_ONLY it returns 2.
            num += (this.m_Items[index].ViewType != TYPE.EX) ? 1 : 0;
        }
        return num;
    }

    /// <summary>
    /// サブシナリオクラス.
    /// </summary>
    public class SubScenario
    {
        /// <summary>
        /// ノーマルシナリオ(0.05)
        /// </summary>
        private int m_ID;
        /// <summary>
        /// メインシナリオID
        /// </summary>
        private int m_ScenarioID;
        /// <summary>
        /// シナリオ名
        /// </summary>
        private string m_Name;
        /// <summary>
        /// シナリオの種類
        /// </summary>
        private TYPE m_ViewType;
        /// <summary>
        /// シナリオのシーン開始列挙子
        /// </summary>
        private TYPE m_SceneStartType;
        /// <summary>
        /// デフォルト解放状態かどうか.
        /// </summary>
        private bool m_DefaultUnlock;
        /// <summary>
        /// シナリオファイル名.
        /// </summary>
        private string m_ScenarioFiliName;
        /// <summary>
        /// スタミナ消費量
        /// </summary>
        private int m_Stamina;
        /// <summary>
        /// 解放されるIDリスト
        /// </summary>
        private uint[] m_UnlockSubScenarioIDs;

        /// <summary>
        /// シナリオクラス.
        /// </summary>
        private Scenario m_Scenario;

        /// <summary>
        /// Built only through Create.
        /// </summary>
        private SubScenario() { }

        /// <summary>
        /// 詳細が入ったファイルのＩＤと参照用ＩＤ
        /// </summary>
        public int ID
        {
            get { return this.m_ID; }
        }
        /// <summary>
        /// 親シナリオID.
        /// </summary>
        public int ScenarioID
        {
            get { return this.m_ScenarioID; }
        }
        /// <summary>
        /// シナリオ名
        /// </summary>
        public string Name
        {
            get { return this.m_Name; }
        }
        /// <summary>
        /// シナリオの種類
        /// </summary>
        public TYPE ViewType
        {
            get { return this.m_ViewType; }
        }
        /// <summary>
        /// シナリオシーンの開始
        /// タイプを判定する
        /// </summary>
        public TYPE SceneStartType
        {
            // ViewType and SceneStartType are parsed from separate fields, both as TYPE, so they
            // can differ.
            get { return this.m_SceneStartType; }
        }
        /// <summary>
        /// デフォルト解放状態かどうか.
        /// </summary>
        public bool DefaultUnlock
        {
            get { return this.m_DefaultUnlock; }
        }
        /// <summary>
        /// シナリオファイル名.
        /// </summary>
        public string ScenarioFiliName
        {
            // ScenarioFiliName, Stamina and UnlockSubScenarioIDs have setters, so they can be
            // replaced after parsing; Init fixes the other values.
            get { return this.m_ScenarioFiliName; }
            set { this.m_ScenarioFiliName = value; }
        }
        /// <summary>
        /// スタミナ消費量.
        /// </summary>
        public int Stamina
        {
            get { return this.m_Stamina; }
            set { this.m_Stamina = value; }
        }
        /// <summary>
        /// 解放されるIDリスト.
        /// </summary>
        public uint[] UnlockSubScenarioIDs
        {
            get { return this.m_UnlockSubScenarioIDs; }
            set { this.m_UnlockSubScenarioIDs = value; }
        }
        /// <summary>
        ///  シナリオクラス.
        /// </summary>
        public Scenario Scenario
        {
            // Looked up by ScenarioID during Init; Init does not add this sub scenario to that
            // parent's list.
            get { return this.m_Scenario; }
        }


        /// <summary>
        /// 生成.
        /// </summary>
        public static SubScenario Create(string str)
        {
            // Returns the instance in both branches. Init always returns true, and a malformed
            // line throws out of Create instead of giving null.
            SubScenario self = new SubScenario();
            if (self.Init(str))
            {
                return self;
            }
            else
            {
                return self;
            }
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        public bool Init(string str)
        {
            // Field order: ID, scenario ID, name, view type, scene start type, default unlock,
            // file name, stamina, unlocked IDs. There is no try here, so a missing field throws
            // IndexOutOfRangeException to the caller.
            string[] list = str.Split("\t".ToCharArray());

            int index = 0;
            // ID.
            this.m_ID = Define.TryInt(list[index++]);
            // シナリオID.
            this.m_ScenarioID = Define.TryInt(list[index++]);
            // マスター時点にてシナリオマスタの情報が読み込まれているので参照可能.
            this.m_Scenario = App.Instance.FindScenario(this.m_ScenarioID);
            // シナリオ名.
            this.m_Name = list[index++];
            // シナリオタイプ.
            this.m_ViewType = (TYPE)Define.TryInt(list[index++]);
            // シナリオのゲーム起動タイプ.
            this.m_SceneStartType = (TYPE)Define.TryInt(list[index++]);
            // デフォルト解放状態かどうか.
            this.m_DefaultUnlock = (Define.TryInt(list[index++]) == 1) ? true : false;
            // シナリオファイル名.
            this.m_ScenarioFiliName = list[index++];
            // スタミナ消費量.
            this.m_Stamina = Define.TryInt(list[index++]);
            // 解放されるIDリスト.
            string[] sub_list = list[index++].Split(",".ToCharArray());
            // As in Scenario.Init, an empty last field still gives a one-element array.
            this.m_UnlockSubScenarioIDs = new uint[sub_list.Length];
            for (int sub_index = 0; sub_index < sub_list.Length; ++sub_index)
            {
                this.m_UnlockSubScenarioIDs[sub_index] = Define.TryUint(sub_list[sub_index]);
            }

            return true;
        }
    }
}
