/*
 * Fills one mission list row from a MissionData. Status picks the visible page and the order
 * button state, and the row also shows the title, a progress percentage and gauge, a new marker
 * and up to one icon per reward item. AddOrderButtoEvent wires the order button's click to a
 * method on another object and passes this row as the argument, so the handler can read Data.
 */
using UnityEngine;
using System;

/// <summary>
/// 任務リストでも使えるスクロールビュー用のアイテム
/// </summary>
public class MissionListItem : CustomScrollViewItem
{
    [SerializeField]
    private UILabel         m_TitleLabel;
    [SerializeField]
    private UISprite        m_NewSprite;
    [SerializeField]
    private SwitchButton    m_OrderButton;
    [SerializeField]
    private UISprite        m_BarSprite;
    [SerializeField]
    private UILabel         m_BarValueLabel;
    [SerializeField]
    private GageBarSprite   m_Gage;
    [SerializeField]
    private GameObject[]    m_Pages;
    [SerializeField]
    private UIGrid          m_RewardGrid;
	[SerializeField]
    private RewardIcon[]    m_RewardIcons;

    private PlayData.MissionData m_Data;

    /// <summary>
    /// プロパティ
    /// </summary>
    public PlayData.MissionData Data
    {
        get { return m_Data; }
    }

    /// <summary>
    /// データを設定する
    /// </summary>
    public void SetData(PlayData.MissionData data)
    {
        m_Data = data;
        // Null data is stored, but nothing is redrawn, so the row keeps its previous visuals.
        if (m_Data == null)
        {
            return;
        }

        // UNRECIVE and COMPLETE show page 0 and RECIVE shows page 1; any other status leaves the
        // pages as they were.
        if(m_Data.Status == PlayData.MissionData.STATUS.UNRECIVE ||
           m_Data.Status == PlayData.MissionData.STATUS.COMPLETE)
        {
            m_Pages[0].SetActive(true);
            m_Pages[1].SetActive(false);
        }
        else if(m_Data.Status == PlayData.MissionData.STATUS.RECIVE)
        {
            m_Pages[0].SetActive(false);
            m_Pages[1].SetActive(true);
        }

        // Turns the two-character text "\n" in the stored name into real line breaks.
        m_TitleLabel.text = m_Data.BaseMission.Name.Replace("\\n", "\n");
        // The cast truncates the value, so a progress of 0.999 shows "99%".
        m_BarValueLabel.text = (int)(100f * data.Progress) + "%";
        m_Gage.V = data.Progress;
        
        if(data.IsNew)
        {
            m_NewSprite.gameObject.SetActive(true);
        }
        else
        {
            m_NewSprite.gameObject.SetActive(false);
        }

        // Button index 0 means not accepted, 1 means accepted and 2 means complete.
        if(data.Status == PlayData.MissionData.STATUS.UNRECIVE)
        {
            m_OrderButton.SetIndex(0);
        }
        else if(data.Status == PlayData.MissionData.STATUS.RECIVE)
        {
            m_OrderButton.SetIndex(1);
        }
        else if(data.Status == PlayData.MissionData.STATUS.COMPLETE)
        {
            m_OrderButton.SetIndex(2);
        }

        // If the reward is not found, the icons keep their previous state.
        var reward = App.Instance.FindReward(data.BaseMission.RewardID);
        if (reward != null)
        {
            for (int i = 0; i < m_RewardIcons.Length; i++)
            {
                // An icon is shown only when a reward entry exists at that index and its item ID
                // is nonzero; surplus icons are hidden.
                if (i < reward.Items.Length && reward.Items[i].ItemID != 0)
                {
                    m_RewardIcons[i].ItemID = reward.Items[i].ItemID;
                    m_RewardIcons[i].Count = reward.Items[i].Count;
                    m_RewardIcons[i].gameObject.SetActive(true);
                }
                else
                {
                    m_RewardIcons[i].gameObject.SetActive(false);
                }
            }
        }

        m_RewardGrid.enabled = true;
        // Repositioning after the toggles packs the visible icons without gaps.
        m_RewardGrid.Reposition();
    }

    /// <summary>
    /// ボタンイベントを登録する
    /// </summary>
    public void AddOrderButtoEvent(MonoBehaviour target, string methodName, bool eventClear = true)
    {
        if (m_OrderButton == null || m_OrderButton.Button == null)
        {
            return;
        }

        EventDelegate ev = new EventDelegate(target, methodName);
        // The target method must take at least one parameter, because the first one receives this
        // row.
        ev.parameters[0].obj = this;

        // By default the new handler replaces all existing ones; passing false appends it instead.
        if (eventClear)
        {
            m_OrderButton.Button.onClick.Clear();
        }
        m_OrderButton.Button.onClick.Add(ev);
    }

    void OnDestroy()
    {
        m_Data = null;
    }
}
