/*
 * Result popup that shows newly created equipment one item at a time. SetEquips loads a list, each
 * Show takes the last remaining entry and displays it, and OnHided calls Show again while entries
 * remain, so closing one result opens the next. For [A, B, C], the order shown is C, B, A. The OK
 * button's collider is off while hidden and turns on only after the show finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class EquipCreateResultWindow : SubWindow
{
    [SerializeField]
    private UISprite m_EquipIconSprite;
    [SerializeField]
    private UILabel m_NameLabel;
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
    private UILabel m_EquipSkillDescriptionLabel;
    [SerializeField]
    private UILabel m_SpecialSkillDescriptionLabel;
    [SerializeField]
    private SwitchButton m_LockSwitchButton;
    [SerializeField]
    private UISprite[] m_AttributeIcons;
    [SerializeField]
    private ParticleSystem m_Effect;
    PlayData.EquipData m_EquipData;

    private List<PlayData.EquipData> m_Equips = new List<PlayData.EquipData>();

    [SerializeField]
    private BoxCollider2D m_OKButtonCollider;

    protected override void Awake()
    {
        base.Awake();
    }

    private void SetEquip(PlayData.EquipData equipData)
    {
        if (equipData == null)
        {
            return;
        }

        // The stored item is the one the lock button toggles.
        m_EquipData = equipData;

        var iconNames = Define.GetEquipIconNames();
        // The equipment type's numeric value is the index into the icon name array.
        m_EquipIconSprite.spriteName = iconNames[(int)equipData.BaseEquip.Type];
        m_NameLabel.text = equipData.BaseEquip.Name;
        m_LvLabel.text = string.Empty + equipData.BaseEquip.Lv;
        // Stats come from the created item itself, unlike the detail window, which shows the base
        // equipment's values.
        m_HPLabel.text = string.Empty + equipData.HP;
        m_DEFLabel.text = string.Empty + equipData.DEF;
        m_STRLabel.text = string.Empty + equipData.STR;
        m_DEXLabel.text = string.Empty + equipData.DEX;
        m_SPDLabel.text = string.Empty + equipData.SPD;
        m_LUCLabel.text = string.Empty + equipData.LUC;


        // ロック表示変更
        equipData.IsLock = false;
        m_LockSwitchButton.AddButtonEvent(this, "OnClickLockButton", false);
        m_LockSwitchButton.SetIndex(0);

        // 属性アイコン設定
        var atributeIconNames = Define.AttributeIconNames;
        var attributes = equipData.BaseEquip.Attributes;
        // Icons beyond the attribute count are hidden; with 3 icons and 2 attributes, icons 0 and
        // 1 are shown and icon 2 is hidden.
        for (int i = 0; i < m_AttributeIcons.Length; i++)
        {
            if (i < attributes.Length)
            {
                m_AttributeIcons[i].gameObject.SetActive(true);
                m_AttributeIcons[i].spriteName = atributeIconNames[(int)attributes[i]];
            }
            else
            {
                m_AttributeIcons[i].gameObject.SetActive(false);
            }
        }

        // スキル情報設定
        var skill = equipData.BaseEquip.Skill;
        if (skill != null)
        {
            m_EquipSkillDescriptionLabel.text = skill.Description;
        }
        else
        {
            m_EquipSkillDescriptionLabel.text = "-";
        }
        var specialSkill = equipData.BaseEquip.SpecialSkill;
        if (specialSkill != null)
        {
            m_SpecialSkillDescriptionLabel.text = specialSkill.Description;
        }
        else
        {
            m_SpecialSkillDescriptionLabel.text = "-";
        }
    }

    public void SetEquips(PlayData.EquipData[] equipDatas)
    {
        m_Equips.Clear();
        // Replaces any queued entries; a null array makes AddRange throw.
        m_Equips.AddRange(equipDatas);
    }

    public void OnClickOKButton()
    {
        Hide();
    }

    public void OnClickLockButton(SwitchButton btn)
    {
        if (m_EquipData != null)
        {
            m_EquipData.IsLock = !m_EquipData.IsLock;
            App.Instance.PlayData.UpdateUserEquipData(m_EquipData, true);
        }
    }

    public override void Show()
    {
        // With an empty queue, nothing happens and the window stays hidden.
        if (0 < m_Equips.Count)
        {
            SetEquip(m_Equips[m_Equips.Count - 1]);
            m_Equips.RemoveAt(m_Equips.Count - 1);
            base.Show();
        }
    }

    public override void Hide()
    {
        if (m_OKButtonCollider != null)
        {
            // Turning off the OK collider while hiding stops repeated clicks during the hide
            // transition.
            m_OKButtonCollider.enabled = false;
        }
        base.Hide();
    }

    protected override void OnShowed()
    {
        base.OnShowed();
        SoundManager.PlaySE("探索宝箱Open");
        if (!m_Effect.isPlaying)
        {
            // The effect is started only when it is not already running, so a back-to-back result
            // does not restart it.
            m_Effect.Play();
        }
        if (m_OKButtonCollider != null)
        {
            m_OKButtonCollider.enabled = true;
        }
    }

    protected override void OnHided()
    {
        base.OnHided();
        if (0 < m_Equips.Count)
        {
            Show();
        }
    }
}
