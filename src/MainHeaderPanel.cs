/*
 * Shows the player's level, name, count of item 101, experience and stamina in a header, and runs
 * a timer that grants stamina as time passes. OnEnable calls Refresh, which copies
 * App.Instance.PlayData into the labels and gauges and then calls StartStaminaCounter.
 * StartStaminaCounter starts the StaminaCheckLoop coroutine while stamina is below maximum. The
 * loop grants stamina, saves, updates the countdown label and calls Refresh every 0.1 s until
 * stamina reaches maximum. m_IsShowCountDown and m_StaminaCroutine are set and cleared together,
 * which keeps at most one loop running.
 */
using System;
using System.Collections;
using UnityEngine;

public class MainHeaderPanel : Panel
{
    // ========================================================================
    // member variables.

    //--------------------------------------------------------------------------
    // serialize.

    [SerializeField]
    UILabel m_LevelLabel;

    [SerializeField]
    UILabel m_UserNameLabel;

    [SerializeField]
    UILabel m_CoinLabel;

    [SerializeField]
    UILabel m_ExpLabel;

    [SerializeField]
    UISprite m_ExpBarSprite;

    [SerializeField]
    GageBarSprite m_ExpGage;

    [SerializeField]
    UILabel m_StaminaLabel;

    [SerializeField]
    UISprite m_StaminaBarSprite;

    [SerializeField]
    GageBarSprite m_StaminaGage;

    [SerializeField]
    GageBarSprite m_StaminaOverGage;

    /// <summary>
    /// Shown only while the countdown runs; Awake hides it, and it is hidden again once stamina is
    /// at or above maximum.
    /// </summary>
    [SerializeField]
    UILabel m_StaminaRecoveryTimeLabel;

    //--------------------------------------------------------------------------
    private bool m_IsShowCountDown = false;
    /// <summary>
    /// Handle of the running StaminaCheckLoop, or null; together with m_IsShowCountDown it blocks a
    /// second loop from starting.
    /// </summary>
    private Coroutine m_StaminaCroutine;

    // ========================================================================
    // public or protected method.

    protected override void Awake()
    {
        base.Awake();
        this.m_StaminaRecoveryTimeLabel.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        this.Refresh();
    }
    void OnDisable()
    {
        // Clearing both guards lets the Refresh from the next OnEnable start a new loop; a
        // leftover handle would keep StartStaminaCounter from starting one.
        this.m_IsShowCountDown = false;
        if (this.m_StaminaCroutine != null)
        {
            this.StopCoroutine(this.m_StaminaCroutine);
            this.m_StaminaCroutine = null;
        }
    }

    public void Refresh()
    {
        // Without App or player data nothing changes, and the labels keep their old text.
        if (App.Instance != null && null != App.Instance.PlayData)
        {
            PlayData data = App.Instance.PlayData;
            this.m_CoinLabel.text = "" + data.GetItemCount(101u);
            this.m_UserNameLabel.text = data.Name;
            this.m_LevelLabel.text = data.Lv.ToString();

            long baseExp = 0;
            long nextExp = 0;
            {
                // The gauge fills from this level's threshold to the next one: thresholds 100 and
                // 250 with Exp 160 give 60 / 150 = 0.4.
                PlayerExp baseData = App.Instance.FindPlayerExp(App.Instance.PlayData.Lv);
                PlayerExp nextData = App.Instance.FindPlayerExp(App.Instance.PlayData.Lv + 1);
                nextExp = nextData.NextLvExp - baseData.NextLvExp;
                baseExp = (long)App.Instance.PlayData.Exp - baseData.NextLvExp;
            }

            this.m_ExpLabel.text = data.Exp + "/" + data.NextLvExp;
            this.m_ExpGage.V = (float)((double)baseExp / (double)nextExp);
            this.m_StaminaLabel.text = data.GetPlayerStamina(true) + "/" + data.MaxStamina;
            this.m_StaminaGage.V = (float)data.GetPlayerStamina(false) / (float)data.MaxStamina;
            this.m_StaminaOverGage.V = (float)data.OverStamina / (float)data.MaxStamina;

            // Also reached from the loop's own Refresh calls; while a loop runs, the guards make
            // this call do nothing.
            this.StartStaminaCounter();
        }
    }

    private void StartStaminaCounter()
    {
        if (App.Instance == null)
        {
            return;
        }
        if (App.Instance.PlayData == null)
        {
            return;
        }

        // Below maximum a loop starts only if the object is active and no loop is already running.
        if (App.Instance.PlayData.GetPlayerStamina(true) < App.Instance.PlayData.MaxStamina)
        {
            if (this.gameObject.activeSelf && !this.m_IsShowCountDown && this.m_StaminaCroutine == null)
            {
                // スタミナMaxまでの時間を表示するのでＯＮ.
                this.m_StaminaRecoveryTimeLabel.gameObject.SetActive(true);

                this.m_IsShowCountDown = true;
                this.m_StaminaCroutine = StartCoroutine(this.StaminaCheckLoop());
            }
        }
        else
        {
            this.m_StaminaRecoveryTimeLabel.gameObject.SetActive(false);
        }
    }

    private IEnumerator StaminaCheckLoop()
    {
        while (true)
        {
            if (App.Instance.PlayData.GetPlayerStamina(true) < App.Instance.PlayData.MaxStamina)
            {
                // Each full 180 s since the last recovery adds one point: 400 s gives rv = 2, then
                // the recovery time is reset to now and the data is saved.
                TimeSpan time = DateTime.Now - App.Instance.PlayData.LastStaminaRecoveryDate;

                double t = time.TotalSeconds;
                double rt = 180; // 回復時間.
                int rv = (int)(t / rt);
                if (0 < rv)
                {
                    // スタミナ回復されたので処理.
                    App.Instance.PlayData.SetPlayerStamina(App.Instance.PlayData.GetPlayerStamina(false) + rv);
                    App.Instance.PlayData.LastStaminaRecoveryDate = System.DateTime.Now;

                    // プレイヤーデータ保存.
                    App.Instance.PlayData.SavePlayerData();
                }
                // Seconds to the next point: 50 s elapsed gives 130, shown as 2:10; a negative
                // result is clamped to 0.
                t = (rt - t);
                t = t < 0 ? 0 : t;

                this.m_StaminaRecoveryTimeLabel.text = new System.DateTime(0).Add(new System.TimeSpan(0, 0, (int)Mathf.Abs((float)t))).ToString("m:ss");
                this.m_StaminaRecoveryTimeLabel.gameObject.SetActive(true);

                // 表示更新.
                Panel.FindPanel<MainHeaderPanel>().Refresh();
            }
            else
            {
                // Clearing the guards before leaving lets a later StartStaminaCounter start a
                // fresh loop.
                this.m_IsShowCountDown = false;
                this.m_StaminaCroutine = null;
                this.m_StaminaRecoveryTimeLabel.gameObject.SetActive(false);
                break;
            }

            yield return new WaitForSeconds(0.1f);
        }
    }
}
