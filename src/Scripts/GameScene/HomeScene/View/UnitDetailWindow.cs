/*
 * Shows the details of one unit: name, attribute and weapon icons, a rarity sprite and stars, an
 * attribute particle effect, and tabbed status and equipment views with paging arrows. SetUnitData
 * chooses a MODE that decides which tabs, lock toggle and equip icon appear. Setup then fills
 * everything through Refresh and opens the status tab. The lock toggle writes IsLock back to
 * PlayData and saves it. On enable, the star grid is repositioned and the effect is replayed after
 * a short delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnitDetailWindow : SubWindow
{
    /// <summary>
    /// STATUS hides the tabs and the lock; STATUS_AND_LOCK hides the tabs and the equip icon but
    /// keeps the lock; ALL shows everything.
    /// </summary>
    public enum MODE
    {
        STATUS, STATUS_AND_LOCK, ALL,
    }

    public enum TABMODE
    {
        STATUS, EQUIP,
    }

    [SerializeField]
    UILabel m_NameLabel;

    [SerializeField]
    SwitchButton m_LockButton;

    [SerializeField]
    UnitCharacterPanel m_UnitCharaPanel;

    [SerializeField]
    UISprite m_LightSprite;

    [SerializeField]
    UISprite m_AttributeIconSprite;

    [SerializeField]
    GameObject m_EquipIconObj;

    [SerializeField]
    UISprite m_EquipIconSprite;

    [SerializeField]
    UISprite m_RarSprite;

    [SerializeField]
    UIGrid m_StarGrid;

    [SerializeField]
    GameObject[] m_Stars;

    [SerializeField]
    UIButton m_TabButtonStatus;
    [SerializeField]
    UIButton m_TabButtonEquip;

    [SerializeField]
    UIButton m_LeftArrowButton, m_RightArrowButton;

    [SerializeField]
    ParticleSystem[] m_Effects;


    // 表示させるユニットのデータ
    PlayData.UnitData m_UnitData;

    MODE m_Mode = MODE.ALL;

    TABMODE m_TabMode;

    /// <summary>
    /// Original tab colour, captured in Awake so that the selected tab can get it back after being
    /// greyed.
    /// </summary>
    Color m_ButtonNormalColor;

    [SerializeField]
    UnitDetailStatusView m_StatusView;
    [SerializeField]
    UnitDetailEquipView m_EquipView;

    protected override void Awake()
    {
        base.Awake();
        m_ButtonNormalColor = m_TabButtonStatus.defaultColor;
    }

    /// <summary>
    /// A unit whose base has IsUseTeam false is forced to STATUS_AND_LOCK, whatever mode was
    /// requested.
    /// </summary>
    public void SetUnitData(PlayData.UnitData data, MODE mode = MODE.ALL)
    {
        m_Mode = mode;
        m_UnitData = data;

        if (m_UnitData != null)
        {
            if (!m_UnitData.BaseUnit.IsUseTeam)
            {
                m_Mode = MODE.STATUS_AND_LOCK;
            }
        }
        Setup();
    }

    public override void Refresh()
    {
        if (m_UnitData != null)
        {
            m_UnitCharaPanel.Setup(m_UnitData.BaseUnit);

            // 名前
            m_NameLabel.text = (m_UnitData.BaseUnit.JobName == "none") ? m_UnitData.BaseUnit.Name : m_UnitData.BaseUnit.JobName;

            
            // The attribute and weapon enum values are used directly as indices into the icon-name
            // arrays.
            string[] attrNames = Define.GetAttributeIconNames();
            m_AttributeIconSprite.spriteName = attrNames[(int)m_UnitData.BaseUnit.Attribute];
            attrNames = Define.GetEquipIconNoBgNames();
            m_EquipIconSprite.spriteName = attrNames[(int)m_UnitData.BaseUnit.Weapon];

            m_StatusView.SetUnitData(m_UnitData);

            // レアリティ
            SetRarUI(m_UnitData.BaseUnit.Rarity);

            m_EquipView.SetUnitData(m_UnitData);
            m_EquipView.SetPanelIndex(0, true);

            // ロック状態
            m_LockButton.SetIndex(m_UnitData.IsLock ? 1 : 0);
        }
    }

    public void Setup()
    {
        // Refresh runs first, so SetTabMode counts panels only after the views have this unit's
        // data.
        Refresh();

        m_StatusView.SetPanelIndex(0, false);

        SetTabMode(TABMODE.STATUS);
        m_StatusView.SetPanelIndex(0, false);
        m_EquipView.SetPanelIndex(0, false);

        if (m_Mode == MODE.STATUS)
        {
            m_TabButtonStatus.gameObject.SetActive(false);
            m_TabButtonEquip.gameObject.SetActive(false);
            m_LockButton.gameObject.SetActive(false);
            m_EquipIconObj.SetActive(true);
        }
        else if (m_Mode == MODE.STATUS_AND_LOCK)
        {
            m_TabButtonStatus.gameObject.SetActive(false);
            m_TabButtonEquip.gameObject.SetActive(false);
            m_LockButton.gameObject.SetActive(true);
            m_EquipIconObj.SetActive(false);
        }
        else if (m_Mode == MODE.ALL)
        {
            m_TabButtonStatus.gameObject.SetActive(true);
            m_TabButtonEquip.gameObject.SetActive(true);
            m_LockButton.gameObject.SetActive(true);
            m_EquipIconObj.SetActive(true);
        }

        // Registers OnClickLockButton by name as the handler of the lock toggle.
        m_LockButton.AddButtonEvent(this, "OnClickLockButton", false);
    }

    /// <summary>
    /// Greys out the inactive tab and shows the arrows only when the active view has more than one
    /// panel; a view with 1 panel hides both arrows.
    /// </summary>
    public void SetTabMode(TABMODE mode)
    {
        m_TabMode = mode;

        if (m_TabMode == TABMODE.STATUS)
        {
            m_TabButtonStatus.defaultColor = m_ButtonNormalColor;
            m_TabButtonEquip.defaultColor = Color.gray;

            m_StatusView.SetActive(true);
            m_EquipView.SetActive(false);

            int count = m_StatusView.GetPanelCount();
            if (count <= 1)
            {
                m_LeftArrowButton.gameObject.SetActive(false);
                m_RightArrowButton.gameObject.SetActive(false);
            }
            else
            {
                m_LeftArrowButton.gameObject.SetActive(true);
                m_RightArrowButton.gameObject.SetActive(true);
            }
        }
        else if (m_TabMode == TABMODE.EQUIP)
        {
            m_TabButtonStatus.defaultColor = Color.gray;
            m_TabButtonEquip.defaultColor = m_ButtonNormalColor;

            m_StatusView.SetActive(false);
            m_EquipView.SetActive(true);

            int count = m_EquipView.GetPanelCount();
            if (count <= 1)
            {
                m_LeftArrowButton.gameObject.SetActive(false);
                m_RightArrowButton.gameObject.SetActive(false);
            }
            else
            {
                m_LeftArrowButton.gameObject.SetActive(true);
                m_RightArrowButton.gameObject.SetActive(true);
            }
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        StartGridReposition();

        StartCoroutine(ShowEffect());
    }

    /// <summary>
    /// Hides every effect, waits 0.1 s, then shows the effect for the unit's attribute.
    /// </summary>
    IEnumerator ShowEffect()
    {
        HideEffect();
        yield return new WaitForSeconds(0.1f);

        if (m_UnitData != null)
        {
            SetEffect(m_UnitData.BaseUnit.Attribute);
        }

        yield return null;
    }

    public void SetEffect(Define.ATTRIBUTE attribute)
    {
        HideEffect();

        int index = (int)attribute;

        // An attribute with no matching effect leaves all effects hidden.
        if (index < 0 || m_Effects.Length <= index)
        {
            return;
        }

        m_Effects[index].gameObject.SetActive(true);
    }

    void HideEffect()
    {
        for (int i = 0; i < m_Effects.Length; ++i)
        {
            m_Effects[i].gameObject.SetActive(false);
        }
    }

    public void OnClickTabStatus()
    {
        SetTabMode(TABMODE.STATUS);
    }

    public void OnClickTabEquip()
    {
        SetTabMode(TABMODE.EQUIP);
    }

    public override void OnClickCloseButton()
    {
        base.OnClickCloseButton();

        // Unlike TeamSettingWindow's Back, this leaves NextWindow set after showing it.
        if (NextWindow != null)
        {
            NextWindow.Refresh();
            NextWindow.Show();
        }
    }

    /// <summary>
    /// Index 0 means unlocked and 1 means locked, matching Refresh's SetIndex(IsLock ? 1 : 0); any
    /// other index changes nothing.
    /// </summary>
    public void OnClickLockButton(SwitchButton btn)
    {
        if (m_LockButton.Index == 0)
        {
            m_UnitData.IsLock = false;
            App.Instance.PlayData.UpdateUnitData(m_UnitData);
            App.Instance.PlayData.SaveUserUnitData();
        }
        else if (m_LockButton.Index == 1)
        {
            m_UnitData.IsLock = true;
            App.Instance.PlayData.UpdateUnitData(m_UnitData);
            App.Instance.PlayData.SaveUserUnitData();
        }
    }

    private void SetRarUI(Define.RARITY rarity)
    {
        int rarityIndex = (int)rarity;
        if (m_RarSprite != null)
        {
            string[] rarityNames = new string[] { "N", "R", "HR", "SR", "UR" };
            // Rarity values past the list fall back to the last name. For example, index 7 uses
            // "UR".
            if (rarityIndex < rarityNames.Length)
            {
                m_RarSprite.spriteName = "unit_syosai_" + rarityNames[rarityIndex];
            }
            else
            {
                m_RarSprite.spriteName = "unit_syosai_" + rarityNames[rarityNames.Length - 1];
            }
        }

        if (m_StarGrid != null)
        {
            // Shows stars 0 through rarityIndex, so rarity 2 lights three stars.
            for (int i = 0; i < m_Stars.Length; ++i)
            {
                if (i <= rarityIndex)
                {
                    m_Stars[i].SetActive(true);
                }
                else
                {
                    m_Stars[i].SetActive(false);
                }
            }
        }
    }

    private void StartGridReposition()
    {
        StartCoroutine(StarGridReset());
    }
    /// <summary>
    /// Waits 0.1 s before repositioning the star grid.
    /// </summary>
    IEnumerator StarGridReset()
    {
        yield return new WaitForSeconds(0.1f);
        m_StarGrid.Reposition();
    }

    /// <summary>
    /// Passes the active view's PanelIndex minus one to it, so from 0 it passes -1.
    /// </summary>
    public void OnClickScrollBack()
    {
        if (m_TabMode == TABMODE.STATUS)
        {
            int index = m_StatusView.PanelIndex;
            m_StatusView.SetPanelIndex(--index, false);
        }
        else if (m_TabMode == TABMODE.EQUIP)
        {
            int index = m_EquipView.PanelIndex;
            m_EquipView.SetPanelIndex(--index, false);
        }
    }

    public void OnClickScrollNext()
    {
        if (m_TabMode == TABMODE.STATUS)
        {
            int index = m_StatusView.PanelIndex;
            m_StatusView.SetPanelIndex(++index, false);
        }
        else if (m_TabMode == TABMODE.EQUIP)
        {
            int index = m_EquipView.PanelIndex;
            m_EquipView.SetPanelIndex(++index, false);
        }
    }
}
