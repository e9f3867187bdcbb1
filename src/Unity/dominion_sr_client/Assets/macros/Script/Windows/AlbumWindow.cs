/*
 * Shows the unit album as a list. On enable it fetches the album units, sorts them by album number
 * and fills the visible list items; on disable it drops the data and clears the list. The list
 * view calls back into OnSwapListItem with the index of the first unit to show, so the same pooled
 * items are refilled whenever it asks. Unlocked entries show the unit icon and open the unit
 * detail window on tap, while locked ones show a placeholder.
 */
using UnityEngine;
using System;

/// <summary>
/// @brief ユニット図鑑ウインドウクラス
/// </summary>
public class AlbumWindow : SubWindow 
{
    [SerializeField]
    private UIAtlas m_DefaultAtlas;
    [SerializeField]
    private UnitListView m_UnitListView;

    /// <summary>
    /// Album units in ascending AlbumID order. Indexes passed to OnSwapListItem point into this
    /// array, and it is null while the window is disabled.
    /// </summary>
    private Unit[] m_Units;

    protected override void OnEnable ()
    {
        Setup();
        base.OnEnable();
    }
    
    protected override void OnDisable ()
    {
        m_Units = null;
        m_UnitListView.ClearListItems();
        base.OnDisable();
    }
    
    private void Setup()
    {
        // ユニット図鑑データの取得
        Unit[] units = App.Instance.GetUnitUseAlbumData();
        // Sorts ascending by AlbumID using subtraction. AlbumIDs 3 and 7 give -4, so 3 comes
        // first.
        Array.Sort<Unit>(units, (a, b) => { return (int)a.AlbumID - (int)b.AlbumID; });
        
        m_Units = units;
        
        if (m_Units == null) {
            Define.LogError("ユニット情報が取得できませんでした");
            return;
        }
        
        // The delegate is set before Reposition and the first fill, so refills the view asks for
        // later go to OnSwapListItem.
        m_UnitListView.swapListItemsDelegate = new UnitListView.SwapListItemsDelegate(this.OnSwapListItem);
        
        m_UnitListView.Reposition(m_Units.Length);
        
        UnitListItem[] items = m_UnitListView.Items;
        // Fills the visible items for the first time, starting at unit 0.
        OnSwapListItem(0, items);
    }

    /// <summary>
    /// Maps items[i] to m_Units[index + i]. An item is hidden when that position is past the end of
    /// the array or the unit has no album entry.
    /// </summary>
    private void OnSwapListItem(int index, UnitListItem[] items)
    {
        int frontIndex = index;
        
        for(int i=0; i<items.Length; i++) {
            if(frontIndex+i < m_Units.Length) {
                // 発見済みであるか確認
                AlbumData.AlbumListData albumListData = App.Instance.PlayData.AlbumData.FindAlbumListData(m_Units[frontIndex+i].ID);
                if(albumListData == null) {
                    items[i].SetActive(false);
                    continue;
                }
                
                if(albumListData.IsUnlock) {	// 発見済みだったら通常表示
                    items[i].Atlas = App.Instance.GetUnitIconAtlasFromID (m_Units[frontIndex+i].ID);
                    // The icon sprite name is the numeric unit ID plus "_21", so ID 105 gives
                    // "105_21".
                    items[i].SpriteName = (int)m_Units[frontIndex+i].ID + "_21";
                    // D4 pads the album number to four digits, so AlbumID 12 shows as 0012.
                    items[i].IDLabelText = m_Units[frontIndex+i].AlbumID.ToString("D4");
                    items[i].SetActive(true);
                    // Copied into a local declared inside the loop so each click handler captures
                    // its own unit. The for variable i is shared across iterations and would only
                    // be read at click time.
                    Unit unit = m_Units[frontIndex + i];
                    if (unit.ProfileData != null) {
                        items[i].SetName(unit.ProfileData.NicName);
                    } else {
                        items[i].SetName(null);
                    }
                    // Handlers are cleared before one is added because items are reused; without
                    // this, each refill would stack the handlers of earlier units.
                    items[i].Button.onClick.Clear();
                    items[i].Button.onClick.Add(new EventDelegate(() => {
                        HomePagePool pagePool = PagePool.FindPagePool<HomePagePool>();
                        if(pagePool != null) { pagePool.LoadUnitPage(); }
                        UnitDetailWindow window = Window.FindWindow<UnitDetailWindow>();
                        window.NextWindow = this;
                        // The detail window gets a new UnitData built from the album unit, opens
                        // in STATUS mode and has NextWindow pointing back at this window.
                        window.SetUnitData(new PlayData.UnitData(unit), UnitDetailWindow.MODE.STATUS);
                        window.Show();
                        Hide();
                    }));
                }else{// 未発見ならは表示が異なる
                    items[i].Atlas = m_DefaultAtlas;
                    items[i].SpriteName = "albam_unknow";
                    // Clearing the click list stops a reused item from keeping the handler of an
                    // unlocked unit it showed before.
                    items[i].Button.onClick.Clear();
                    items[i].SetName("????");
                    items[i].IDLabelText = m_Units[frontIndex+i].AlbumID.ToString("D4");
                    items[i].SetActive(true);
                }
            }else {
                items[i].SetActive(false); 
            }
        }
    }
    
    public void OnClickBackButton()
    {
        Window.FindWindow<EtcWindow>().Show();
		Hide ();
    }
    
}
