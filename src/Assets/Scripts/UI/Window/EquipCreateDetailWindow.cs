/*
 * Sets up equipment crafting for one equipment type. SetType resets the counters, loads the cost
 * table from the "gamedata" asset bundle and shows the type's title and icon. The level popup, the
 * count popup and the light and dark coin buttons then reprice the current EquipCost against the
 * player's item stock (ids 111 to 116), colouring shortfalls red. The create button checks every
 * stock, creates the equipment through CreateCount and CreateEquip, deducts the coins and runs the
 * mission checks. m_IsScenChange blocks a second creation until OnDisable clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EquipCreateDetailWindow : SubWindow
{

    [SerializeField]
    private UILabel m_TitleLabel;

    [SerializeField]
    private UISprite m_EquipIconSprite;

    [SerializeField]
    private UIPopupList m_LvPopupList;

    [SerializeField]
    private UIPopupList m_CountPopupList;

    [SerializeField]
    private UILabel[] m_CostLabels;

    [SerializeField]
    private UILabel[] m_StockLabels;

    /** 光のコイン必要数*/
    [SerializeField]
    private UILabel m_LightCoinLabel;

    /** 闇のコイン必要数*/
    [SerializeField]
    private UILabel m_DarkCoinLabel;

    /// <summary>
    /// m_CurrentCost is the row last priced by SetCurrentCost; m_Costs holds every row parsed from
    /// the cost text and is searched by FindCost.
    /// </summary>
    private EquipCost m_CurrentCost;
    private List<EquipCost> m_Costs = new List<EquipCost>();
    private Define.EQUIP_TYPE m_EquipType;
    /// <summary>生成数</summary>
    private int m_CreateCount;

    /// <summary>光属性コイン</summary>
    private int m_LightCointCount;
    /// <summary> 光属性コインの数値</summary>
    private int m_LightNum;

    /// <summary> 闇属性コイン</summary>
    private int m_DarkCoinCount;
    /// <summary>闇属性コインの数値</summary>
    private int m_DarkNum;

    /// <summary>
    /// Upper level bound passed to FindEquips; the level popup handler overwrites it together with
    /// m_MinLv, which starts at 0.
    /// </summary>
    private int m_MaxLv = 40;

    /// <summary>生成する装備の最低レベル</summary>
    private int m_MinLv;

    /// <summary>シーン遷移が呼ばれているか</summary>
    private bool m_IsScenChange;

    /// <summary> 装備の種類(武器タイプ) </summary>
    public Define.EQUIP_TYPE EquipType
    {
        get { return m_EquipType; }
    }

    /// <summary>光属性コインの使用数</summary>
    public int LightCoinCount
    {
        get { return m_LightCointCount; }
    }

    /// <summary>闇属性コインの使用数</summary>
    public int DarCoinCount
    {
        get { return m_DarkCoinCount; }
    }

    /// <summary>
    /// Clearing the flag here lets creation run again the next time the window is shown after
    /// CreateCount has hidden it.
    /// </summary>
    protected override void OnDisable()
    {
        m_IsScenChange = false;
        base.OnDisable();
    }

    protected override void OnShowed()
    {
        base.OnShowed();
        ShowTutorial();
    }

    private void ShowTutorial()
    {
        // The tutorial window opens only while this tutorial entry is not marked as watched.
        var tuto = App.Instance.PlayData.TutorialData.FindTutorialListData(TutorialData.TUTORIAL_ID.EQUIP_CREATE);
        if (!tuto.isWatch)
        {
            var tutorialWindow = Window.FindWindow<TutorialWindow>();
            tutorialWindow.Show();
            tutorialWindow.TutorialSetup(tuto);
        }
    }



    void SetUp()
    {
        m_CreateCount = 1;
        m_LightCointCount = 0;
        m_DarkCoinCount = 0;

        // The cost table arrives through OnCompleteGetGameData, which also prices the level 0 row;
        // OnError only logs.
        LoadingWindow.Show("読み込んでいます...");
        AssetBundlesManager.Instance.GetAssetBundleRef(new string[] { "gamedata" },
            OnCompleteGetGameData, OnError);

        // Both popups start at their first choice, a single piece at level "1".
        m_LvPopupList.value = "1";
        m_CountPopupList.value = "1";

        LoadingWindow.Hide();
    }

    /// <summary>
    /// Linear search that returns the first row with a matching type and level, or null when none
    /// matches; SetCurrentCost ignores null, so the previous prices stay on screen.
    /// </summary>
    EquipCost FindCost(Define.EQUIP_TYPE type, int lv = 0)
    {
        for (int i = 0; i < m_Costs.Count; i++)
        {
            if (m_Costs[i].Type == type && m_Costs[i].Lv == lv)
            {
                return m_Costs[i];
            }
        }
        return null;
    }

    void OnCompleteGetGameData(AssetBundleRef[] assetBundleRefs)
    {

        if (assetBundleRefs.Length != 1)
        {
            OnError("ゲームデータがありません");
        }

        var assetBundleRef = assetBundleRefs[0];

        if (assetBundleRef != null)
        {
            UnityEngine.Object m_CostText = assetBundleRef.LoadAsset<UnityEngine.Object>("base/equipcost.txt", true);
            m_Costs.Clear();
            // The text is trimmed and split on newlines with empty entries dropped; a line
            // starting with "#" is a comment and one starting with "\r" is a blank CRLF line, and
            // both are skipped before EquipCost.Create parses the rest.
            string code = m_CostText.ToString().Trim();
            string[] text = code.Split("\n".ToCharArray(),
                System.StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < text.Length; ++i)
            {
                if (text[i].IndexOf("#") == 0 || text[i].IndexOf("\r") == 0)
                {
                    continue;
                }
                var cost = EquipCost.Create(text[i]);
                m_Costs.Add(cost);
            }
        }

        // The bundle is released once the text is parsed, since m_Costs now keeps the parsed rows.
        assetBundleRef.UnloadBundle();

        // The level 0 row is the one shown before any level is picked from the popup.
        SetCurrentCost(FindCost(m_EquipType, 0));
    }

    void OnError(string error)
    {
        Define.LogError(error);
    }

    public void SetType(Define.EQUIP_TYPE type)
    {
        SetUp();

        m_EquipType = type;
        // Both arrays are indexed by the numeric value of EQUIP_TYPE, so this list and the icon
        // names from GetEquipIconNames must follow the enum's order.
        string[] textTypeNames = new string[] {
            "アクセサリー", "ソード", "グレートソード", "弓", "鎌", "槍", "杖", "ナックル", "銃",
            "マジックブック", "マイク", "キーボード", "ギター"
        };

        m_TitleLabel.text = textTypeNames[(int)m_EquipType] + "作成";
        var spriteNames = Define.GetEquipIconNames();
        m_EquipIconSprite.spriteName = spriteNames[(int)m_EquipType];
    }

    /// <summary>
    /// Shows, for each cost label, the required amount of item 111 plus the label index multiplied
    /// by count, next to the player's stock, then recomputes light and dark use for the same count.
    /// Example: CostCoins[0] = 5 and count = 3 shows 15, in red if fewer than 15 of item 111 are
    /// owned.
    /// </summary>
    void SetCurrentCost(EquipCost cost, int count = 1)
    {
        if (cost == null)
        {
            return;
        }

        m_CurrentCost = cost;

        PlayData playData = App.Instance.PlayData;
        // Cost label i maps to item id 111 + i, the same mapping OnClickCreateStartButton uses.
        uint id = 111u;
        for (int i = 0; i < m_CostLabels.Length; ++i)
        {
            int count2 = playData.GetItemCount(id++);
            int cost2 = m_CurrentCost.CostCoins[i] * count;
            m_CostLabels[i].text = string.Empty + cost2;
            if (count2 < cost2)
            {
                m_CostLabels[i].color = Color.red;
            }
            else
            {
                m_CostLabels[i].color = new Color(0.37f, 0.26f, 0.05f);
            }
            m_StockLabels[i].text = string.Empty + count2;
        }

        //光と闇属性コインの使用数を計算しなおす
        m_LightCointCount = m_LightNum * count;
        // Example: m_DarkNum 2 with count 3 gives 6 dark coins needed.
        m_DarkCoinCount = m_DarkNum * count;

        //光と闇属性コインの使用数のラベル更新
        RefreshLightCoinLabel();
        RefreshDarkCoinLabel();
    }




    /// <summary>
    /// 戻るボタンを押す
    /// </summary>
    public void OnClickBackButton()
    {
        Window.FindWindow<EquipCreateWindow>().Show();
        Hide();
    }

    /// <summary>
    /// 闇属性コインの使用数のラベルの更新
    /// </summary>
    private void RefreshDarkCoinLabel()
    {
        // Item 116 is the dark coin stock; the label turns red when it is below the planned use
        // and black otherwise.
        var coinCount = App.Instance.PlayData.GetItemCount(116u);
        if (coinCount < m_DarkCoinCount)
        {
            m_DarkCoinLabel.color = new Color(1f, 0f, 0f);
        }
        else
        {
            m_DarkCoinLabel.color = new Color(0f, 0f, 0f);
        }
        m_DarkCoinLabel.text = "" + m_DarkCoinCount;
    }

    /// <summary>
    /// 闇属性コインの＋ボタンが押されたとき
    /// </summary>
    public void OnClickDarPlusButton()
    {
        // The per-piece dark coin count is clamped to 0..9, which keeps 10 minus it positive where
        // CreateEquip divides by it. The total is that value times the creation count, for example
        // 4 per piece for 3 pieces is 12.
        m_DarkNum++;
        if (9 < m_DarkNum)
        {
            m_DarkNum = 9;
        }

        m_DarkCoinCount = m_CreateCount * m_DarkNum;
        RefreshDarkCoinLabel();

    }

    /// <summary>
    /// 闇属性コインの−ボタンが押されたとき
    /// </summary>
    public void OnClickDarkMinusButton()
    {
        m_DarkNum--;
        // Clamped at 0 so the total never goes negative.
        if (m_DarkNum < 0)
        {
            m_DarkNum = 0;
        }

        m_DarkCoinCount = m_CreateCount * m_DarkNum;
        RefreshDarkCoinLabel();
    }

    /// <summary>
    /// 光属性コインの使用数のラベルの更新
    /// </summary>
    private void RefreshLightCoinLabel()
    {
        // Item 115 is the light coin stock, checked the same way as the dark coin.
        var coinCount = App.Instance.PlayData.GetItemCount(115u);
        if (coinCount < m_LightCointCount)
        {
            m_LightCoinLabel.color = new Color(1f, 0f, 0f);
        }
        else
        {
            m_LightCoinLabel.color = new Color(0f, 0f, 0f);
        }
        m_LightCoinLabel.text = "" + m_LightCointCount;
    }

    /// <summary>
    /// 光属性コインの＋ボタンを押されているとき
    /// </summary>
    public void OnClickLightCointPlusButton()
    {
        // Same 0..9 clamp as the dark coin; CalcEquipRarelity later receives this per-piece value.
        m_LightNum++;
        if(9 < m_LightNum)
        {
            m_LightNum = 9;
        }

        m_LightCointCount = m_LightNum * m_CreateCount;
        RefreshLightCoinLabel();
    }

    /// <summary>
    /// 光属性コインの-ボタンを押されているとき
    /// </summary>
    public void OnClickLightCoinMinusButton()
    {
        m_LightNum--;
        if (m_LightNum < 0)
        {
            m_LightNum = 0;
        }

        m_LightCointCount = m_CreateCount * m_LightNum;
        RefreshLightCoinLabel();
    }

    /// <summary>
    /// 生成する装備のレベルセレクトが変わった時
    /// </summary>
    public void LvPopupListOnChange()
    {
        string selval = UIPopupList.current.value;
        Debug.Log("select:" + selval);

        string[] selValues = {
            "1",
            "10～20",
            "20～30",
            "30～40",
        };

        // Each choice picks the cost row keyed by the top level and sets the range FindEquips
        // searches. "1" uses row 1 and levels 1..1, "10～20" uses row 20 and levels 10..20, and so
        // on up to row 40 with levels 30..40. A value matching none of these leaves cost and range
        // unchanged.
        if (selval == selValues[0])
        {
            SetCurrentCost(FindCost(m_EquipType , 1), m_CreateCount);
            m_MinLv = 1;
            //装備の最低・最大レベルを選択したレベルに合わせる
            m_MaxLv = 1;
        }
        else if (selval == selValues[1])
        {
            SetCurrentCost(FindCost(m_EquipType , 20), m_CreateCount);
            m_MinLv = 10;
            //装備の最低・最大レベルを選択したレベルに合わせる
            m_MaxLv = 20;

        }
        else if (selval == selValues[2])
        {
            SetCurrentCost(FindCost(m_EquipType , 30), m_CreateCount);
            m_MinLv = 20;
            //装備の最低・最大レベルを選択したレベルに合わせる
            m_MaxLv = 30;
        }
        else if (selval == selValues[3])
        {
            SetCurrentCost(FindCost(m_EquipType, 40), m_CreateCount);
            m_MinLv = 30;
            //装備の最低・最大レベルを選択したレベルに合わせる
            m_MaxLv = 40;
        }

    }

    /// <summary>
    /// 生成する武器の個数セレクトが変わった時
    /// </summary>
    public void CountPopupListOnChange()
    {
        // Int32.Parse throws if the popup value is not a whole number; m_CreateCount is set before
        // repricing so later coin button totals use the new count.
        int selval = Int32.Parse(UIPopupList.current.value);
        Debug.Log("作成数:" + selval);

        m_CreateCount = selval;
        SetCurrentCost(m_CurrentCost, selval);
    }

    /// <summary>
    /// 生成するボタンが押されたとき
    /// </summary>
    public void OnClickCreateStartButton()
    {
        //（オーバーして売却）
        if (Window.FindWindow<InductionDialogWindow>().ShowBoxOverDialog(InductionDialogWindow.Mode.EquipBox))
        {
            // When ShowBoxOverDialog returns true, creation stops here without spending anything.
            return;
        }

        // Stocks of items 111 to 116: indices 0..3 are the cost coins, 4 the light coin (115) and
        // 5 the dark coin (116).
        int[] costs = new int[6];
        uint id = 111u;
        for (int i = 0; i < costs.Length; ++i)
        {
            costs[i] = App.Instance.PlayData.GetItemCount(id);
            id++;
        }

        bool result = true;
        // Only the first four cost coins are compared with CostCoins times the count; light and
        // dark are compared next against their planned totals.
        for (int i = 0; i < 4; i++)
        {
            if (costs[i] < m_CurrentCost.CostCoins[i] * m_CreateCount)
            {
                result = false;
                break;
            }
        }

        if (result)
        {
            //光と闇属性も上限を越えている場合
            if (costs[4] < m_LightCointCount || costs[5] < m_DarkCoinCount)
            {
                result = false;
            }
        }


        if (result)
        {
            //装備作成回数の計算
            App.Instance.PlayData.Info.EquipCreateCount++;
            App.Instance.PlayData.SaveUserInfoData();

            // From here costs[4] and costs[5] hold the planned light and dark use rather than the
            // stock; CreateCount divides them by the count to get per-piece values.
            costs[4] = m_LightCointCount;
            costs[5] = m_DarkCoinCount;

            // If CreateCount refuses, because a creation is already under way or no equipment
            // exists in range, no coins are deducted.
            if (!CreateCount(costs, m_CreateCount))
            {
                return;
            }
            id = 111u;

            //使ったコインの保存
            for (int i = 0; i < costs.Length; ++i)
            {
                //無くなるコインの計算
                if (i < m_CurrentCost.CostCoins.Length)
                {
                    // Indices covered by CostCoins become the actual spend; the remaining indices
                    // keep the light and dark use set above, so every index holds an amount to
                    // subtract.
                    costs[i] = m_CurrentCost.CostCoins[i] * m_CreateCount;
                }

                App.Instance.PlayData.ItemIncrease(id, -costs[i], false);
                id++;
            }
            App.Instance.PlayData.SaveUserItemData();

            //使ったコインの配列をアイテムid配列の＋１で保存
            List<uint> ids = new List<uint>();
            id = 111u;
            for (int i = 0; i < costs.Length; ++i)
            {
                // Only items with a positive spend are passed, together with the creation count,
                // to the coin-use mission check.
                if (0 < costs[i])
                {
                    ids.Add(id);
                }
                id++;
            }

            App.Instance.PlayData.MissoinCheck_EquipCreateUseCoin(ids.ToArray() , m_CreateCount);
        }
        else
        {
            HomeDialogWindow.Show(string.Empty, "属性コインが不足しています。",
                        HomeDialogWindow.Buttons.OK);
        }
    }

    /// <summary>
    /// Creates n pieces, saves them and switches to EquipCreateScene with the pieces and the coin
    /// amounts. Returns false without changes when a scene change is already pending or no
    /// equipment exists in the level range.
    /// </summary>
    bool CreateCount(int[] coins, int n)
    {
        if (m_IsScenChange)
        {
            return false;
        }

        int count = n;
        PlayData.EquipData[] equips = new PlayData.EquipData[count];
        PlayData playData = App.Instance.PlayData;
        Equip[] equipArray = App.Instance.FindEquips(m_EquipType, m_MinLv, m_MaxLv);

        if (equipArray == null || equipArray.Length == 0)
        {
            HomeDialogWindow.Show(string.Empty, "作成できる装備品がありません", HomeDialogWindow.Buttons.OK);
            return false;
        }

        // Set before the loop so a second press cannot start another creation before the window is
        // hidden.
        m_IsScenChange = true;

        for (; 0 < count; --count)
        {
            // Example: coins[5] = 12 with n = 3 passes 4 dark coins per piece, matching m_DarkNum.
            // When CreateEquip returns null, a uniformly random piece from the whole level range
            // is used instead.
            var e = CreateEquip(coins[4] / n,
                coins[5] / n,
                m_MinLv, m_MaxLv, m_EquipType);
            if (e == null)
            {
                e = equipArray[UnityEngine.Random.Range(0, equipArray.Length)];
            }
            PlayData.EquipData equip = new PlayData.EquipData(e);
            equip.GetDate = DateTime.Now;

            // count runs from n down to 1, so n - count fills indices 0..n-1 in order; the stored
            // entry is whatever AddEquipReturn returns.
            equips[n - count] = equip;
            equips[n - count] = playData.AddEquipReturn(equip);
        }
        playData.SaveUserEquipData();

        EquipCreateSceneParameter parameter = new EquipCreateSceneParameter();
        parameter.Equips = equips;
        parameter.CoinsCount = coins;
        SceneManager.Instance.ChangeScene<EquipCreateScene>(parameter , false);

        //装備作成回数ミッションチェック
        App.Instance.PlayData.MissionCheck_EquipCreateCount(equips , n);

        Hide();
        return true;
    }

    /// <summary>
    /// 装備を作成する
    /// </summary>
    /// <param name="lightCoinCount">光属性コインの数</param>
    /// <param name="darkCoinCount">闇属性コインの数</param>
    /// <param name="minLv">最低レベル</param>
    /// <param name="maxLv">最高レベル</param>
    /// <param name="etype">武器タイプ</param>

    private Equip CreateEquip(int lightCoinCount, int darkCoinCount, int minLv, int maxLv,
        Define.EQUIP_TYPE etype)
    {
        int i, j;

        //装備品のテーブル
        List<Equip> equipTable = new List<Equip>();
        //ドロー率の処理
        int allWeight = 0;
        List<int> weights = new List<int>();




        //装備テーブルの取得
        var rarelityKey = CalcEquipRarelity(lightCoinCount);
        // A negative rarity returns null so the caller uses its own fallback.
        if (rarelityKey < 0)
        {
            return null;
        }

        Equip[] equips = App.Instance.FindEquips(m_EquipType, minLv, maxLv);

        // Only entries of the requested type and the drawn rarity enter the table.
        for (i = 0; i < equips.Length; ++i)
        {
            Equip equip = equips[i];
            //レアリティがNRHRの区分けされたものに一致
            if (equip.Type == etype && equip.Rarity == rarelityKey)
            {
                equipTable.Add(equip);
                // Each weight gets a bonus of 50 / (10 - dark) in integer division: 5 at 0 dark
                // coins, 7 at 3, 50 at 9. The same bonus is added to every candidate, so more dark
                // coins flatten the odds toward pieces with low base weight.
                weights.Add(equip.Weight + 50 / (10 - darkCoinCount));
                allWeight += equip.Weight + (50 / (10 - darkCoinCount));
            }
        }

        // Integer Random.Range excludes the upper bound, so key is 1..allWeight-1. Candidate i
        // owns the band from the running sum plus 1 to the running sum plus its weight; for
        // weights 10 and 20, keys 1..10 give the first and 11..29 the second.
        int key = UnityEngine.Random.Range(1, allWeight);
        int temp2 = 0;
        for (j = weights.Count, i = 0; i < j; ++i)
        {
            if (key >= temp2 + 1 && key <= weights[i] + temp2)
            {
                return equipTable[i];
            }

            temp2 += weights[i];
        }

        // Reached when no candidate matched, since the weights loop is then empty.
        return null;
    }

    /// <summary>
    /// 装備のレア度を光の計算をもとに決める
    /// </summary>
    /// <param name="lightCoinCounts">光属性コインの所持数</param>
    /// <returns>装備のレア度</returns>
    public Define.RARITY CalcEquipRarelity(int lightCoinCounts)
    {
        int i, j;

        //振り分け
        int nCalc = 50 + (50 * lightCoinCounts);
        // Out of 1000 the bands are N = 1000 - (50 + 50L) - (1 + 35L), R = 50 + 50L and HR = 1 +
        // 35L, with a gem band of 0; for L = 2 they are 779, 150 and 71.
        int hrCalc = 1 + (35 * lightCoinCounts);
        int gemCalc = 0;

        int i1 = 1000 - (nCalc + hrCalc + gemCalc);

        List<int> drows = new List<int> { i1, nCalc, hrCalc, gemCalc };

        // key is 1..999; with L = 2, keys 1..779 give N, 780..929 give R and 930..999 give HR.
        int key = UnityEngine.Random.Range(1, 1000);
        int startDrow = 0;
        // The loop stops before the last entry, so the gem band is never tested; any key that
        // falls through returns N.
        for (j = drows.Count - 1, i = 0; i < j; ++i)
        {
            if (key >= startDrow + 1 && key <= drows[i] + startDrow)
            {
                if (i == 0)
                {
                    return Define.RARITY.N;
                }
                else if (i == 1)
                {
                    return Define.RARITY.R;
                }
                else if (i == 2)
                {
                    return Define.RARITY.HR;
                }
                break;
            }
            startDrow += drows[i];
        }
        return Define.RARITY.N;
    }
}
