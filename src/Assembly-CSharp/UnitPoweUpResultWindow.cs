/*
 * Shows the result of a unit power-up: Setup fills the labels from the unit's before and after
 * data, and showing the window starts an animation that counts each stat and the experience up
 * from the old values to the new. Setup must run before the window is enabled, because OnEnable
 * picks the sound from m_Result and the coroutines read the unit data and stock fields Setup
 * fills. Loop waits until the window is shown, then runs LoopPowerUp and LoopExp side by side and
 * sets the button label to OK when both end. While they run, the button's label reads as skip, and
 * OnClickOKButton calls Skip to jump every value to its final state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ユニット強化 - 結果ウィンドウ.
/// </summary>
public class UnitPoweUpResultWindow : SubWindow
{
    /// <summary>
    /// 強化結果.
    /// </summary>
    private enum RESULT
    {
        /// <summary>
        /// The numeric values double as indexes into m_ResultLabels, so Setup's int result picks
        /// which result label is shown.
        /// </summary>
        GOOD = 0,
        GRATE,
    }

    // 強化結果.
    private RESULT m_Result;

    // 前データ.
    private PlayData.UnitData m_BeforeUnitData;

    // 後データ.
    private PlayData.UnitData m_AfterUnitData;

    // ---------------------------------------

    // タイトルラベル.
    [SerializeField]
    private UILabel m_TitleLabel = null;

    // 顔アイコン.
    [SerializeField]
    private UISprite m_IconSPrite = null;

    /// <summary>
    /// パーティクルのアニメーションコンポーネント.
    /// </summary>
    [SerializeField]
    private ParticleSystem m_ParticleSystem;

    // ボタンのラベル.
    [SerializeField]
    private UILabel m_ButtonLabel = null;

    // 成功.
    [SerializeField]
    private UILabel[] m_ResultLabels = null;

    // パラメータ等.
    [SerializeField]
    private UILabel[] m_HP = null;
    /// <summary>
    /// Each stat array is filled as a whole by SetValue and SetEffectColor, but the animation, Skip
    /// and the color checks write only element 1, so every array needs at least two labels.
    /// </summary>
    [SerializeField]
    private UILabel[] m_DEF = null;
    [SerializeField]
    private UILabel[] m_STR = null;
    [SerializeField]
    private UILabel[] m_DEX = null;
    [SerializeField]
    private UILabel[] m_SPD = null;
    [SerializeField]
    private UILabel[] m_LUC = null;

    /// <summary>
    /// Each of these shows the part of its stat's gain that has not yet been counted into the
    /// displayed value, as "+n".
    /// </summary>
    [SerializeField]
    private UILabel m_UpHP = null;
    [SerializeField]
    private UILabel m_UpDEF = null;
    [SerializeField]
    private UILabel m_UpSTR = null;
    [SerializeField]
    private UILabel m_UpDEX = null;
    [SerializeField]
    private UILabel m_UpSPD = null;
    [SerializeField]
    private UILabel m_UpLUC = null;

    /// <summary>
    /// Shows m_BeforeUnitData.SameAfterExp, and m_GageBar shows its ProgressSameAfterExp; both are
    /// refreshed whenever experience is added to that unit.
    /// </summary>
    [SerializeField]
    private UILabel m_NextLvExp = null;
    [SerializeField]
    private GageBarSprite m_GageBar = null;

    /// <summary>
    /// レベルアップのラベル.
    /// </summary>
    [SerializeField]
    private UILabel m_LevelUpLabel;

    // 表示用パラメータ.
    private int m_BeforeLv;

    /// <summary>
    /// The m_Now fields hold the values on display and the m_Stock fields the gain still to count.
    /// LoopPowerUp moves the same amount from stock to now for a stat, so their sum stays at the
    /// after value that Setup set, and Skip relies on that sum.
    /// </summary>
    private int m_NowHP;
    private int m_NowDEF;
    private int m_NowSTR;
    private int m_NowDEX;
    private int m_NowSPD;
    private int m_NowLUC;
    private ulong m_NowExp;
    private int m_StockHP;
    private int m_StockDEF;
    private int m_StockSTR;
    private int m_StockDEX;
    private int m_StockSPD;
    private int m_StockLUC;
    private ulong m_StockExp;

    // 実行中のコルーチン.
    private Coroutine m_LoopCoroutine;
    /// <summary>
    /// These handles let Skip stop each running coroutine; a null handle means that coroutine was
    /// never started.
    /// </summary>
    private Coroutine m_PowerUpCoroutine;
    private Coroutine m_ExpCoroutine;

    // ---------------------------------------
    // Public.

    /// <summary>
    /// セットアップ.
    /// </summary>
    public void Setup(int result, PlayData.UnitData before, PlayData.UnitData after, PlayData.UnitData[] materialUnits)
    {
        // The int is cast to RESULT without a range check, so a value with no matching label
        // leaves every result label hidden.
        m_Result = (RESULT)result;

        // Only the label whose index equals the result stays active, for example result 1 shows
        // m_ResultLabels[1] and hides index 0.
        for (int i = 0; i < m_ResultLabels.Length; i++)
        {
            if (i == (int)m_Result)
            {
                m_ResultLabels[i].gameObject.SetActive(true);
            }
            else
            {
                m_ResultLabels[i].gameObject.SetActive(false);
            }
        }

        // ユニット前後のデータを保持.
        m_BeforeUnitData = before;
        m_AfterUnitData = after;
     
        // With null before data nothing below runs, so the stat labels keep whatever they showed
        // last.
        if (m_BeforeUnitData != null)
        {
            m_BeforeLv = before.Lv;

            m_IconSPrite.atlas = App.Instance.GetUnitIconAtlasFromID(m_BeforeUnitData.BaseUnit.ID);
            m_IconSPrite.spriteName = after.BaseUnit.ID + "_21";

            // The starting values come from the before data and the gains are the after values
            // minus these. For example, a DEF of 40 before and 46 after gives m_NowDEF 40 and
            // m_StockDEF 6.
            m_NowHP  = m_BeforeUnitData.GetMaxHP(true, false, false);
            m_NowDEF = m_BeforeUnitData.GetDEF(false, false);
            m_NowSTR = m_BeforeUnitData.GetSTR(false, false);
            m_NowDEX = m_BeforeUnitData.GetDEX(false, false);
            m_NowSPD = m_BeforeUnitData.GetSPD(false, false);
            m_NowLUC = m_BeforeUnitData.GetLUC(false, false);
            SetValue(m_HP, m_NowHP);
            SetValue(m_DEF, m_NowDEF);
            SetValue(m_STR, m_NowSTR);
            SetValue(m_DEX, m_NowDEX);
            SetValue(m_SPD, m_NowSPD);
            SetValue(m_LUC, m_NowLUC);

            m_StockHP  = m_AfterUnitData.GetMaxHP(false, false, false) - m_NowHP;
            m_StockDEF = m_AfterUnitData.GetDEF(false, false) - m_NowDEF;
            m_StockSTR = m_AfterUnitData.GetSTR(false, false) - m_NowSTR;
            m_StockDEX = m_AfterUnitData.GetDEX(false, false) - m_NowDEX;
            m_StockSPD = m_AfterUnitData.GetSPD(false, false) - m_NowSPD;
            m_StockLUC = m_AfterUnitData.GetLUC(false, false) - m_NowLUC;
            m_StockExp = m_AfterUnitData.Exp - m_BeforeUnitData.Exp;

            // パラメータ色の設定
            UnitStrengtheingTable.StrengtheingData sd = App.Instance.GetUnitStrengthNearestData(after);
            // Each stat's label outline is gray when the before unit's strengthening value is
            // below the table entry found for the after unit, and blue when it is not.
            if (sd != null)
            {
                // HP
                if(before.GetStengtheningMaxHP() < sd.HP)
                {
                    SetEffectColor(m_HP, Color.gray);
                }
                else
                {
                    SetEffectColor(m_HP, Color.blue);
                }

                // 防御力
                if (before.GetStengtheningDEF() < sd.DEF)
                {
                    SetEffectColor(m_DEF, Color.gray);
                }
                else
                {
                    SetEffectColor(m_DEF, Color.blue);
                }

                // 攻撃力
                if (before.GetStengtheningSTR() < sd.STR)
                {
                    SetEffectColor(m_STR, Color.gray);
                }
                else
                {
                    SetEffectColor(m_STR, Color.blue);
                }

                // 器用さ
                if (before.GetStengtheningDEX() < sd.DEX)
                {
                    SetEffectColor(m_DEX, Color.gray);
                }
                else
                {
                    SetEffectColor(m_DEX, Color.blue);
                }

                // 素早さ
                if (before.GetStengtheningSPD() < sd.SPD)
                {
                    SetEffectColor(m_SPD, Color.gray);
                }
                else
                {
                    SetEffectColor(m_SPD, Color.blue);
                }

                // 運
                if (before.GetStengtheningLUC() < sd.LUC)
                {
                    SetEffectColor(m_LUC, Color.gray);
                }
                else
                {
                    SetEffectColor(m_LUC, Color.blue);
                }
            }

            // ステータスアップ値は確定しているのでここでセット.
            m_UpHP.text  = "+" + m_StockHP;
            m_UpDEF.text = "+" + m_StockDEF;
            m_UpSTR.text = "+" + m_StockSTR;
            m_UpDEX.text = "+" + m_StockDEX;
            m_UpSPD.text = "+" + m_StockSPD;
            m_UpLUC.text = "+" + m_StockLUC;
            m_NextLvExp.text = string.Empty + m_BeforeUnitData.SameAfterExp;
            m_GageBar.V = m_BeforeUnitData.ProgressSameAfterExp;
        }
    }

    protected override void OnEnable()
    {
        // レベルアップのラベル.
        this.m_LevelUpLabel.gameObject.SetActive(false);

        // The level-up label is hidden before the base call so that no leftover label from an
        // earlier display is visible when the window opens.
        base.OnEnable();

        this.m_ParticleSystem.gameObject.SetActive(true);
        this.m_ParticleSystem.Play();

        if(m_Result == RESULT.GOOD)
        {
            SoundManager.PlaySE("ガチャNゲット");
        }
        else if (m_Result == RESULT.GRATE)
        {
            SoundManager.PlaySE("ガチャHRSRゲット");
        }

        // The handle is kept so that Skip can stop this coroutine.
        m_LoopCoroutine = StartCoroutine(Loop());
    }

    protected override void OnDisable()
    {
        // Clearing the before data means Setup must run again before the next display, since
        // LoopExp and Skip dereference this field.
        m_BeforeUnitData = null;

        StopCoroutine("Loop");
        base.OnDisable();
    }

    // 値をラベルにセット.
    private void SetValue(UILabel[] labels, int v)
    {
        for (int i = 0; i < labels.Length; i++)
        {
            // Concatenating with string.Empty converts the int to its decimal text.
            labels[i].text = string.Empty + v;
        }
    }

    // エフェクトカラーの設定.
    private void SetEffectColor(UILabel[] labels, Color color)
    {
        for (int i = 0; i < labels.Length; i++)
        {
            labels[i].effectColor = color;
        }
    }

    /// <summary>
    /// OKボタンが押された時.
    /// </summary>
    public void OnClickOKButton()
    {
        // The button's label text tells the animation state. Loop sets it to the skip text while
        // the counters run, so a press then skips. Once the label reads OK, a press refreshes the
        // unit list window and closes this one.
        if(m_ButtonLabel.text == "スキップ")
        {
            Skip();
            return;
        }

        // FindWindow's result is used without a null check, so a UnitListWindow must exist when OK
        // is pressed.
        UnitListWindow win = Window.FindWindow<UnitListWindow>();
        win.Refresh();

        Hide();
    }

    private IEnumerator Loop()
    {
        // ポップアップ時以外動かしておく.
        while (!this.IsShowed)
        {
            yield return null;
        }

        m_ButtonLabel.text = "スキップ";

        // The 1.5 second pause comes after the label is set to skip, so the player can already
        // skip during it.
        yield return new WaitForSeconds(1.5f);

        // Both coroutines are started before either is awaited, so stats and experience count at
        // the same time. Yielding on each in turn waits until both are done.
        Coroutine powerup = m_PowerUpCoroutine = StartCoroutine(LoopPowerUp());
        Coroutine exp = m_ExpCoroutine = StartCoroutine(LoopExp());

        yield return powerup;
        yield return exp;

        m_ButtonLabel.text = "OK";
    }

    // パワーアップの加算.
    private IEnumerator LoopPowerUp()
    {
        // v is the step that moves from stock to the displayed value per tick for each stat.
        bool loop = true;
        int v = 1; // 加算値.
        // The table entry is looked up once and used for every stat on every tick.
        UnitStrengtheingTable.StrengtheingData sd = App.Instance.GetUnitStrengthNearestData(m_AfterUnitData);

        while (loop)
        {
            bool end = true;
            // Only stats with a positive gain are counted; a zero or negative stock is left as
            // Setup showed it.
            if (0 < m_StockHP)
            {
                m_StockHP = m_StockHP - v;
                m_NowHP = m_NowHP + v;

                m_UpHP.text = "+" + m_StockHP;
                m_HP[1].text = string.Empty + m_NowHP;

                // 強化済みかチェック.
                int stV = m_AfterUnitData.BaseUnit.HP;
                // The outline turns blue once the shown value reaches the base unit's stat plus
                // the table value. With no table entry it stays gray.
                if (sd != null)
                {
                    stV += sd.HP;
                }
                if (sd != null && stV <= m_NowHP)
                {
                    m_HP[1].effectColor = Color.blue;
                }
                else
                {
                    m_HP[1].effectColor = Color.gray;
                }

                end = false;
            }

            if (0 < m_StockDEF)
            {
                m_StockDEF = m_StockDEF - v;
                m_NowDEF = m_NowDEF + v;

                m_UpDEF.text = "+" + m_StockDEF;
                m_DEF[1].text = string.Empty + m_NowDEF;

                // 強化済みかチェック.
                int stV = m_AfterUnitData.BaseUnit.DEF;
                if (sd != null)
                {
                    stV += sd.DEF;
                }
                if (sd != null && stV <= m_NowDEF)
                {
                    m_DEF[1].effectColor = Color.blue;
                }
                else
                {
                    m_DEF[1].effectColor = Color.gray;
                }

                end = false;
            }

            if (0 < m_StockSTR)
            {
                m_StockSTR = m_StockSTR - v;
                m_NowSTR = m_NowSTR + v;

                m_UpSTR.text = "+" + m_StockSTR;
                m_STR[1].text = string.Empty + m_NowSTR;

                // 強化済みかチェック.
                int stV = m_AfterUnitData.BaseUnit.STR;
                if (sd != null)
                {
                    stV += sd.STR;
                }
                if (sd != null && stV <= m_NowSTR)
                {
                    m_STR[1].effectColor = Color.blue;
                }
                else
                {
                    m_STR[1].effectColor = Color.gray;
                }

                end = false;
            }

            if (0 < m_StockDEX)
            {
                m_StockDEX = m_StockDEX - v;
                m_NowDEX = m_NowDEX + v;

                m_UpDEX.text = "+" + m_StockDEX;
                m_DEX[1].text = string.Empty + m_NowDEX;

                // 強化済みかチェック.
                int stV = m_AfterUnitData.BaseUnit.DEX;
                if (sd != null)
                {
                    stV += sd.DEX;
                }
                if (sd != null && stV <= m_NowDEX)
                {
                    m_DEX[1].effectColor = Color.blue;
                }
                else
                {
                    m_DEX[1].effectColor = Color.gray;
                }

                end = false;
            }

            if (0 < m_StockSPD)
            {
                m_StockSPD = m_StockSPD - v;
                m_NowSPD = m_NowSPD + v;

                m_UpSPD.text = "+" + m_StockSPD;
                m_SPD[1].text = string.Empty + m_NowSPD;

                // 強化済みかチェック.
                int stV = m_AfterUnitData.BaseUnit.SPD;
                if (sd != null)
                {
                    stV += sd.SPD;
                }
                if (sd != null && stV <= m_NowSPD)
                {
                    m_SPD[1].effectColor = Color.blue;
                }
                else
                {
                    m_SPD[1].effectColor = Color.gray;
                }

                end = false;
            }

            if (0 < m_StockLUC)
            {
                m_StockLUC = m_StockLUC - v;
                m_NowLUC = m_NowLUC + v;

                m_UpLUC.text = "+" + m_StockLUC;
                m_LUC[1].text = string.Empty + m_NowLUC;

                // 強化済みかチェック.
                int stV = m_AfterUnitData.BaseUnit.LUC;
                if (sd != null)
                {
                    stV += sd.LUC;
                }
                if (sd != null && stV <= m_NowLUC)
                {
                    m_LUC[1].effectColor = Color.blue;
                }
                else
                {
                    m_LUC[1].effectColor = Color.gray;
                }

                end = false;
            }

            // end stays true only on a tick where no stat had stock left. For example, a largest
            // gain of 3 takes three counting ticks plus one more to notice the end, each 0.25
            // seconds apart.
            if (end)
            {
                loop = false;
            }

            yield return new WaitForSeconds(0.25f);
        }

        yield return null;
    }

    // 経験値の加算.
    private IEnumerator LoopExp()
    {
        bool loop = true;
        // The step starts at 10 and grows by speed after each frame that adds experience, so the
        // count speeds up.
        ulong v = 10;  // 加算値.
        ulong speed = 10;

        while (loop)
        {
            bool end = true;

            if (0 < m_StockExp)
            {
                // 10に設定している入手増加値よりも経験値が少ない時の処理.
                if (m_StockExp < v)
                {
                    // 入手経験値分とする.
                    v = m_StockExp;
                }

                // 内部経験値の加算.
                m_StockExp = m_StockExp - v;
                m_NowExp = m_NowExp + v;

                // 経験値を加算.
                int lv = m_BeforeUnitData.Lv;
                // AddExpAndReturn changes the before unit itself. Its return value goes back into
                // stock, so experience is never dropped from the count, and a positive return also
                // resets m_NowExp to zero.
                ulong subExp = m_BeforeUnitData.AddExpAndReturn(v);
                m_StockExp = m_StockExp + subExp;

                // 経験値を入手した場合.
                if (0 < subExp)
                {
                    m_NowExp = 0;
                }

                // The label is switched off and on to retrigger its enable, so it plays again for
                // every level gained during the count.
                if (lv < m_BeforeUnitData.Lv)
                {
                    this.m_LevelUpLabel.gameObject.SetActive(false);
                    this.m_LevelUpLabel.gameObject.SetActive(true);
                }

                // ラベルに表示.
                m_NextLvExp.text = string.Empty + m_BeforeUnitData.SameAfterExp;
                m_GageBar.V = m_BeforeUnitData.ProgressSameAfterExp;

                v = v + speed;
                end = false;
            }

            // The end check comes after the frame yield, so the loop runs one extra frame after
            // the stock runs out.
            yield return null;

            if (end)
            {
                loop = false;
            }
        }

        yield return null;
    }

    // スキップ.
    private void Skip()
    {
        // All three coroutines are stopped first so that none of them writes to the labels after
        // the final values are set.
        if (m_LoopCoroutine != null) StopCoroutine(m_LoopCoroutine);
        if (m_PowerUpCoroutine != null) StopCoroutine(m_PowerUpCoroutine);
        if (m_ExpCoroutine != null) StopCoroutine(m_ExpCoroutine);

        // Now plus stock equals each stat's after value at any point in the count, so this holds
        // whether the count had run partly or not at all.
        int hp  = m_NowHP + m_StockHP;
        int def = m_NowDEF + m_StockDEF;
        int str = m_NowSTR + m_StockSTR;
        int dex = m_NowDEX + m_StockDEX;
        int spd = m_NowSPD + m_StockSPD;
        int luc = m_NowLUC + m_StockLUC;

        m_HP[1].text = string.Empty + hp;
        m_UpHP.text = string.Empty + 0;
        m_DEF[1].text = string.Empty + def;
        m_UpDEF.text = string.Empty + 0;
        m_STR[1].text = string.Empty + str;
        m_UpSTR.text = string.Empty + 0;
        m_DEX[1].text = string.Empty + dex;
        m_UpDEX.text = string.Empty + 0;
        m_SPD[1].text = string.Empty + spd;
        m_UpSPD.text = string.Empty + 0;
        m_LUC[1].text = string.Empty + luc;
        m_UpLUC.text = string.Empty + 0;

        UnitStrengtheingTable.StrengtheingData sd = App.Instance.GetUnitStrengthNearestData(m_AfterUnitData);
        // Only outlines that reach the threshold are set to blue here; the others keep the color
        // they had.
        if (sd != null)
        {
            Unit baseUnit = m_AfterUnitData.BaseUnit;
            if(baseUnit.HP + sd.HP <= hp)
            {
                m_HP[1].effectColor = Color.blue;
            }
            if (baseUnit.DEF + sd.DEF <= def)
            {
                m_DEF[1].effectColor = Color.blue;
            }
            if (baseUnit.STR + sd.STR <= str)
            {
                m_STR[1].effectColor = Color.blue;
            }
            if (baseUnit.DEX + sd.DEX <= dex)
            {
                m_DEX[1].effectColor = Color.blue;
            }
            if (baseUnit.SPD + sd.SPD <= spd)
            {
                m_SPD[1].effectColor = Color.blue;
            }
            if (baseUnit.LUC + sd.LUC <= luc)
            {
                m_LUC[1].effectColor = Color.blue;
            }
        }

        // The experience still in stock is added to the before unit in one call, which brings it
        // to its final level. The stock is then cleared.
        m_BeforeUnitData.AddExp(m_StockExp);
        m_StockExp = 0;

        m_NextLvExp.text = string.Empty + m_BeforeUnitData.SameAfterExp;
        m_GageBar.V = m_BeforeUnitData.ProgressSameAfterExp;

        // The level is compared with the level stored in Setup, so the label shows whether the
        // level rose during the count or in the AddExp above.
        if (m_BeforeLv < m_BeforeUnitData.Lv)
        {
            this.m_LevelUpLabel.gameObject.SetActive(true);
        }

        // Setting the label to OK makes the next press close the window, not skip again.
        m_ButtonLabel.text = "OK";
    }
}
