/*
 * Shows one unit's level and stats on team-panel labels and loads its card icon in the background.
 * SetUnitData fills the labels. OnEnable hides the leader frame, and StartLoadIcon runs
 * LoadIconCoroutine when data is set, no atlas is held and auto-loading is on. That coroutine
 * waits for the unit's atlas, picks the sprite, hides the loading filter and shows the leader
 * frame if the unit heads a normal or expedition team. OnDisable and OnDestroy stop the load and
 * release the atlas, so the next enable loads again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitTeamIcon : UnitListItem  {

    [Header("[ UnitTeamIcon ]")]
    [SerializeField]
    private bool m_IsAutoLoading = true;

    /// <summary>
    /// UnitTeamPanelのモード
    /// </summary>
    private UnitTeamPanel.MODE m_Mode;

    [SerializeField]
    private LoadingFilter m_LoadingFilter;

    [SerializeField]
    private UILabel m_LvLabel;

    [SerializeField]
    private UILabel m_HPLabel;

    [SerializeField]
    private UILabel m_DEFLabel;

    [SerializeField]
    private UILabel m_STRLabel;

    [SerializeField]
    private UILabel m_DEXLabel;

    [SerializeField]
    private UILabel m_SPDLabel;

    [SerializeField]
    private GameObject m_LeaderObj;



    /// <summary>
    /// Handle of the running LoadIconCoroutine, or null when none runs; StartLoadIcon checks it so
    /// only one load runs at a time.
    /// </summary>
    private Coroutine m_LoadCoroutine;


    public void SetMode(UnitTeamPanel.MODE mode)
    {
        m_Mode = mode;
    }

    /// <summary>
    /// Each label is null-checked, so a prefab may leave any of them unassigned. A null unit shows
    /// "-" on every label; otherwise each number becomes text by concatenation, e.g. Lv 12 gives
    /// "12".
    /// </summary>
    public override void SetUnitData(PlayData.UnitData unitData)
    {
        base.SetUnitData(unitData);

		if (unitData == null) {

			if (m_LvLabel != null) {
				m_LvLabel.text = "-";
			}

			if (m_HPLabel != null) {
				m_HPLabel.text = "-";
			}

			if (m_DEFLabel != null) {

				m_DEFLabel.text = "-";
			}

			if (m_STRLabel != null) {
				m_STRLabel.text = "-";
			}

			if (m_DEXLabel != null) {

				m_DEXLabel.text = "-";
			}

			if (m_SPDLabel != null) {

				m_SPDLabel.text = "-";
			}


		} else {
			if (m_LvLabel != null) {
				m_LvLabel.text = string.Empty + unitData.Lv;
			}

			if (m_HPLabel != null) {
				m_HPLabel.text = string.Empty + unitData.MaxHP;
			}

			if (m_DEFLabel != null) {

				m_DEFLabel.text = string.Empty + unitData.DEF;
			}

			if (m_STRLabel != null) {
				m_STRLabel.text = string.Empty + unitData.STR;
			}

			if (m_DEXLabel != null) {

				m_DEXLabel.text = string.Empty + unitData.DEX;
			}

			if (m_SPDLabel != null) {

				m_SPDLabel.text = string.Empty + unitData.SPD;
			}
		}
    }

    /// <summary>
    /// The leader frame is hidden first and shown again only after a load finishes. With no unit
    /// data, the filter is simply hidden. With data, an existing atlas or disabled auto-loading
    /// returns before base.OnEnable is reached.
    /// </summary>
    protected override void OnEnable()
    {
        SetActiveLeaderFrame(false);

        if (UnitData == null)
        {
            SetActiveLoadingFilter(false);
        }
        else
        {
            if (Atlas != null || m_IsAutoLoading == false)
            {
                return;
            }
            StartLoadIcon();
            
        }

        base.OnEnable();
    }

    /// <summary>
    /// The load is stopped before the atlas is released, so a pending load cannot assign Atlas
    /// afterwards.
    /// </summary>
    protected override void OnDisable()
    {
        StopLoadIcon();
        ReleaseAtlas();
        base.OnDisable();
    }

    private void OnDestroy()
    {
        ReleaseAtlas();
        StopLoadIcon();
    }

    /// <summary>
    /// The loading filter stays visible for the whole load.
    /// </summary>
    private void StartLoadIcon()
    {
        if (m_LoadCoroutine == null)
        {
            // ロード中フィルタを有効化する
            SetActiveLoadingFilter(true);

            // ロード開始
            m_LoadCoroutine = StartCoroutine(LoadIconCoroutine());
        }
    }

    /// <summary>
    /// Clearing the handle lets StartLoadIcon begin a fresh load; the filter is hidden only when a
    /// load was actually running.
    /// </summary>
    private void StopLoadIcon()
    {
        if (m_LoadCoroutine != null)
        {
            // 停止
            StopCoroutine(m_LoadCoroutine);
            m_LoadCoroutine = null;

            // ロード中フィルタを無効化する
            SetActiveLoadingFilter(false);
        }
    }

    /// <summary>
    /// m_LoadCoroutine tracks only this outer wait; the resource load started inside is a separate
    /// coroutine that StopLoadIcon does not halt.
    /// </summary>
    private IEnumerator LoadIconCoroutine()
    {
        // ユニットのアトラスを保持していない場合
        if (UnitData.BaseUnit.Atlas == null)
        {
            // ロード
            StartCoroutine(UnitData.BaseUnit.LoadResourceCoroutine(Unit.LOADATLAS.CARD, null));



            // ロードが完了するまで待機する
            while (UnitData.BaseUnit.Atlas == null)
            {
                yield return null;
            }
        }

        // The wait loop ends only once the base unit's atlas is non-null, and the icon then shares
        // that atlas.
        Atlas = UnitData.BaseUnit.Atlas;

        if (Atlas != null)
        {
            // The sprite name is the unit ID plus "_22", e.g. ID 105 gives "105_22".
            SpriteName = UnitData.BaseUnit.ID.ToString() + "_22";
        }
        else
        {
            OnError("チームパネル読込失敗");

            Atlas = null;
        }

        // The filter stays visible for another 0.1 s after the sprite is set.
        yield return new WaitForSeconds(0.1f);

        // ロード中フィルタを無効化する
        SetActiveLoadingFilter(false);


        // 先頭ユニットに設定されているか
        bool isLeader = false;


        {
            // 通常クエストのチーム
            PlayData.UnitTeam[] teams = App.Instance.PlayData.Team;
            // A unit counts as leader when it sits in slot 0 of any team, and the loop stops at
            // the first match. Every team's Units array must have at least one slot.
            for (int i = 0; i < teams.Length; i++)
            {
                PlayData.UnitData[] units = teams[i].Units;

                if (units[0] == UnitData)
                {
                    isLeader = true;
                    break;
                }
            }
        }


        // Expedition teams are searched only when no normal team is led by this unit.
        if (!isLeader)
        {
            // 遠征
            PlayData.UnitTeam[] teams = App.Instance.PlayData.ExpeditionTeams;
            for (int i = 0; i < teams.Length; i++)
            {
                PlayData.UnitData[] units = teams[i].Units;

                if (units[0] == UnitData)
                {
                    isLeader = true;
                    break;
                }
            }
        }


        SetActiveLeaderFrame(isLeader);

        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Bundle-based completion path: it takes the UIAtlas from "&lt;ID&gt;_atlas.prefab" only when
    /// exactly one non-null bundle arrives, then unloads every bundle. It sets the sprite and
    /// leader frame as LoadIconCoroutine does, but checks normal teams only.
    /// </summary>
    private void OnComplete(AssetBundleRef[] assetRefs)
    {
        if (assetRefs.Length == 1 && assetRefs[0] != null)
        {
            GameObject atlasRef = assetRefs[0].LoadAsset<GameObject>(UnitData.BaseUnit.ID.ToString() + "_atlas.prefab", true);

            if (atlasRef != null)
            {
                Atlas = atlasRef.GetComponent<UIAtlas>();
            }
        }

        // アセットの解放
        for (int i = 0; i < assetRefs.Length; i++)
        {
            if (assetRefs[i] != null)
            {
                assetRefs[i].UnloadBundle();
            }
        }

        // アトラスの確認
        if (Atlas != null)
        {
            SpriteName = UnitData.BaseUnit.ID.ToString() + "_22";
        }
        else
        {
            OnError("チームパネル読込失敗");
            Atlas = null;
        }

        // ロード中フィルタを無効化する
        SetActiveLoadingFilter(false);



        // 先頭ユニットに設定されているか
        bool isLeader = false;

        PlayData.UnitTeam[] teams = App.Instance.PlayData.Team;

        for (int i = 0; i < teams.Length; i++ ) 
        {
            PlayData.UnitData[] units = teams[i].Units;

            if (units[0] == UnitData)
            {
                isLeader = true;
                break;
            }

        }


        SetActiveLeaderFrame(isLeader);
    }

    /// <summary>
    /// On failure this only hides the loading filter; the message is not used here.
    /// </summary>
    private void OnError(string error)
    {
        // ロード中フィルタを無効化する
        SetActiveLoadingFilter(false);
    }

    public void SetActiveLoadingFilter(bool active)
    {
        if (m_LoadingFilter != null)
        {
            if (active)
            {
                m_LoadingFilter.gameObject.SetActive(true);
            }
            else
            {
                m_LoadingFilter.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Does nothing when no leader object is assigned.
    /// </summary>
    public void SetActiveLeaderFrame(bool active)
    {
        if (m_LeaderObj != null)
        {
            m_LeaderObj.SetActive(active);
        }
    }
}
