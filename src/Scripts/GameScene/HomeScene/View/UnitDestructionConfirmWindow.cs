/*
 * Confirms the deletion of a set of units. SetUnitDatas shows their icons and hands them to the
 * coin conversion view. The OK handler removes each unit, credits the coins they convert into,
 * saves, refreshes the unit list, closes the window and reports the count to the mission check.
 */
using UnityEngine;

public class UnitDestructionConfirmWindow : SubWindow
{
    [SerializeField]
    UIAtlas m_DefaultAtlas;

    [SerializeField]
    UIGrid m_Grid;

    [SerializeField]
    UISprite[] m_Icons;

    int m_LoadCount;

    PlayData.UnitData[] m_Units;

    [SerializeField]
    ConvertCoinView m_ConvertCoinView;

    protected override void OnEnable()
    {
        Setup();

        base.OnEnable();
    }

    void Setup()
    {
        m_LoadCount = 0;
    }

    /// <summary>
    /// Icon slots beyond the unit count get the default placeholder; units beyond the icon count
    /// are not shown but still go to m_ConvertCoinView.
    /// </summary>
    public void SetUnitDatas(PlayData.UnitData[] units)
    {
        m_Units = units;

        if (m_Units != null)
        {
            int[] itemSum = new int[6];

            for (int i = 0; i < m_Icons.Length; ++i)
            {
                if (i < m_Units.Length)
                {
                    m_Icons[i].atlas = App.Instance.GetUnitIconAtlasFromID(m_Units[i].BaseUnit.ID);
                    m_Icons[i].spriteName = m_Units[i].BaseUnit.ID + "_21";
                }
                else
                {
                    m_Icons[i].atlas = m_DefaultAtlas;
                    m_Icons[i].spriteName = "none_icon";
                }
            }

            m_ConvertCoinView.Setup(m_Units);
        }
    }

    public void OnClickOKButtonEvent()
    {
        if (m_Units == null)
        {
            return;
        }

        Debug.Log("削除ボタン「はい」が押されました");

        PlayData playdata = App.Instance.PlayData;

        // Totals each coin type across all units from their BuyCoints arrays, reading six entries
        // from each.
        int[] itemSum = new int[6];

        for (int i = 0; i < m_Units.Length; ++i)
        {
            for (int j = 0; j < itemSum.Length; ++j)
            {
                itemSum[j] += m_Units[i].BaseUnit.BuyCoints[j];
            }
            playdata.RemoveUnitData(m_Units[i]);
        }

        // Coin IDs are consecutive from Define.COIN_FIRE_ID, so itemSum[i] is credited to
        // COIN_FIRE_ID + i.
        uint coinID = Define.COIN_FIRE_ID;

        for (int i = 0; i < itemSum.Length; ++i)
        {
            App.Instance.PlayData.ItemIncrease(coinID, itemSum[i], false);
            ++coinID;
        }

        App.Instance.PlayData.SaveUserItemData();

        UnitListWindow win = FindWindow<UnitListWindow>();
        win.UnSelectCharaIconAll();
        win.Refresh();

        App.Instance.SavePlayData();

        SoundManager.PlaySE("装備破棄");

        // ウィンドウを消す
        Hide();

        App.Instance.PlayData.SaveUserUnitData();

        App.Instance.PlayData.MissionCheck_UnitRemoveCount(m_Units.Length);
    }

    
}
