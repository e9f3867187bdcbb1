/*
 * Shows one unit's stats and equipment slots next to the unit list window, which it opens whenever
 * it is shown or refreshed. SetUnitData fills the header item and writes each stat as its total.
 * When equipment adds to a stat, the base and the bonus follow in brackets. It then activates one
 * equipment item per slot of the unit. Refresh reloads the same unit from play data by its unique
 * ID so the display follows changes made elsewhere. The equip tutorial opens after the window is
 * shown, unless it has already been watched.
 */
using UnityEngine;

/// <summary>
/// @brief ユニットの装備ウインドウクラス
/// </summary>

public class EquipUnitWindow : SubWindow
{
    [SerializeField]
    private UnitListItem m_UnitListItem;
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
    /// <summary>
    /// Must hold at least as many items as any unit's EquipSlotCount, because SetUnitData indexes
    /// it by slot number.
    /// </summary>
    [SerializeField]
    private EquipChangeListItem[] m_Items;
    
    //現在選択しているユニット
    private PlayData.UnitData m_UnitData;

    protected override void OnShowed ()
    {
        base.OnShowed ();

        //チュートリアル表示
        ShowTutorial();

    }

    private void ShowTutorial()
    {
        //★敢えてFirstとTryを分けない
        TutorialData.TutorialListData tutorialListData = App.Instance.PlayData.TutorialData.FindTutorialListData(TutorialData.TUTORIAL_ID.UNIT_EQUIP);
        // The tutorial window opens only while this tutorial is still unwatched.
        if(!tutorialListData.isWatch) {
            TutorialWindow instance = Window.FindWindow<TutorialWindow>();
            instance.Show();
            instance.TutorialSetup(tutorialListData);
        }
    }

    public override void Refresh ()
    {
        if(m_UnitData == null) {
            return;
        }
        // Looked up again by UniqueID instead of reusing the old object, so stats and equipment
        // come from the current play data.
        m_UnitData = App.Instance.PlayData.FindUnitData(m_UnitData.UniqueID);
        SetUnitData(m_UnitData);
        Window.FindWindow<UnitListWindow>().Show();
    }
    
    public override void Show ()
    {
        base.Show ();
        Window.FindWindow<UnitListWindow>().Show();
    }
    
    public void OnClickBackButton()
    {
        Hide ();
    }
    
    public void SetUnitData(PlayData.UnitData unitData)
    {
        m_UnitData = unitData;
        if (m_UnitData != null) 
        {
            m_UnitListItem.Atlas = App.Instance.GetUnitIconAtlasFromID (m_UnitData.BaseUnit.ID);
            m_UnitListItem.SpriteName = unitData.BaseUnit.ID + "_21";
            m_UnitListItem.SetUnitData (m_UnitData);

            // ステータス表示
            int adderPower = m_UnitData.GetEquipHP();
            // Example: HP 120, an equipment bonus of 20 and GetMaxHP(false, true, true) returning
            // 100 give "120(100+20)". With a bonus of 0 the label is just "120". The other stats
            // follow the same pattern.
            m_HPLabel.text  = m_UnitData.HP.ToString()  + ((adderPower != 0)? "(" + m_UnitData.GetMaxHP(false, true, true) + "+" + adderPower.ToString() + ")" : string.Empty);

            adderPower = m_UnitData.GetEquipDEF();
            m_DEFLabel.text = m_UnitData.DEF.ToString() + ((adderPower != 0)? "(" + m_UnitData.GetDEF(false, true) + "+" + adderPower.ToString() + ")" : string.Empty);

            adderPower = m_UnitData.GetEquipSTR();
            m_STRLabel.text = m_UnitData.STR.ToString() + ((adderPower != 0)? "(" + m_UnitData.GetSTR(false, true) + "+" + adderPower.ToString() + ")" : string.Empty);

            adderPower = m_UnitData.GetEquipDEX();
            m_DEXLabel.text = m_UnitData.DEX.ToString() + ((adderPower != 0)? "(" + m_UnitData.GetDEX(false, true) + "+" + adderPower.ToString() + ")" : string.Empty);

            adderPower = m_UnitData.GetEquipSPD();
            m_SPDLabel.text = m_UnitData.SPD.ToString() + ((adderPower != 0)? "(" + m_UnitData.GetSPD(false, true) + "+" + adderPower.ToString() + ")" : string.Empty);

            adderPower = m_UnitData.GetEquipLUC();
            m_LUCLabel.text = m_UnitData.LUC.ToString() + ((adderPower != 0)? "(" + m_UnitData.GetLUC(false, true) + "+" + adderPower.ToString() + ")" : string.Empty);


            // 装備品表示
            HideAllListItem ();
            PlayData.EquipData[] equips = m_UnitData.Equips;
            int i;

            for (i = 0; i < m_UnitData.BaseUnit.EquipSlotCount; i++)
            {
                m_Items[i].ParentWindow = Window.FindWindow<EquipUnitWindow> ();
                m_Items[i].SetActive (true);
                if(i == 0) {
                    // Slot 0 takes its equip type from the unit's Weapon value. Every other slot
                    // is an accessory slot.
                    m_Items[i].SetData (i, (Define.EQUIP_TYPE)m_UnitData.BaseUnit.Weapon, equips[i], m_UnitData);
                }else {
                    m_Items[i].SetData (i, Define.EQUIP_TYPE.ACCESSORIES, equips[i], m_UnitData);
                }
            }
        }
    }
    
    private void HideAllListItem()
    {
        for(int i=0; i<m_Items.Length; i++) 
        {
            m_Items[i].SetActive(false);
        }
    }
}
