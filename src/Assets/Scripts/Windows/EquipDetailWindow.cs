/*
 * Shows one piece of equipment, including its base stats, skill names and lock state. The lock
 * switch flips the item's lock flag and saves it at once, and passing null hides the window
 * instead.
 */
using System;
using UnityEngine;

public class EquipDetailWindow : SubWindow
{
    [SerializeField]
    private UILabel m_NameLabel;
    [SerializeField]
    private UISprite m_IconSprite;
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
    private UILabel m_LUCLabel;
    [SerializeField]
    private UILabel m_PaasiveSkillLabel;
    [SerializeField]
    private UILabel m_SkillLabel;
    [SerializeField]
    private SwitchButton m_LockButton;

    PlayData.EquipData m_EquipData;

    public void SetEquipData(PlayData.EquipData equipData)
    {
        if (equipData == null)
        {
            Hide();
            return;
        }
        // OnClickLockButton uses this field without a null check, so it depends on a prior
        // non-null SetEquipData.
        m_EquipData = equipData;


        var iconNames = Define.GetEquipIconNames();
        m_IconSprite.spriteName = iconNames[(int)m_EquipData.BaseEquip.Type];
        m_NameLabel.text = m_EquipData.BaseEquip.Name;
        m_LvLabel.text = string.Empty + m_EquipData.BaseEquip.Lv;
        // Stats are the base equipment's values, not per-item values.
        m_HPLabel.text = string.Empty + m_EquipData.BaseEquip.HP;
        m_DEFLabel.text = string.Empty + m_EquipData.BaseEquip.DEF;
        m_STRLabel.text = string.Empty + m_EquipData.BaseEquip.STR;
        m_DEXLabel.text = string.Empty + m_EquipData.BaseEquip.DEX;
        m_SPDLabel.text = string.Empty + m_EquipData.BaseEquip.SPD;
        m_LUCLabel.text = string.Empty + m_EquipData.BaseEquip.LUC;
        if (m_EquipData.BaseEquip.Skill != null)
        {
            m_PaasiveSkillLabel.text = m_EquipData.BaseEquip.Skill.Name;
        }
        else
        {
            // A missing skill shows the text "なし" instead of a name.
            m_PaasiveSkillLabel.text = "なし";
        }

        if (m_EquipData.BaseEquip.SpecialSkill != null)
        {
            m_SkillLabel.text = m_EquipData.BaseEquip.SpecialSkill.Name;
        }
        else
        {
            m_SkillLabel.text = "なし";
        }

        // The switch is set to the saved lock state before the click handler is registered.
        m_LockButton.SetIndex(m_EquipData.IsLock ? 1 : 0);
        m_LockButton.AddButtonEvent(this, "OnClickLockButton", false);
    }

    public void OnClickLockButton(SwitchButton btn)
    {
        m_EquipData.IsLock = !m_EquipData.IsLock;
        // Each toggle is written to play data right away.
        App.Instance.PlayData.UpdateUserEquipData(m_EquipData, true);
    }

    public void OnClickOKButton()
    {
        Hide();
    }
}
