/*
 * Lists help topics, and each button opens the tutorial window with its own setup key. Every
 * button follows the same steps. It loads the home page pool's other page if a pool exists and
 * records the topic's tutorial entry. It then shows the tutorial window with NextWindow set to
 * this help window and sets it up with the key. Finally it hides the help window and the home
 * panel. The parent reference is set in Start, so the buttons depend on Start having run.
 */
using System.Collections;

using UnityEngine;

/// <summary>
/// @brief ヘルプウィンドウクラス
/// </summary>
public class HelpWindow : SubWindow
{
    /// <summary>
    /// The HelpWindow found by Window.FindWindow in Start. Tutorial windows are pointed back at it,
    /// and the buttons hide it.
    /// </summary>
    private Window ParentWindow = null;

    /// <summary>
    /// Starts as an empty entry and is replaced by the topic's tutorial entry on each help button
    /// press.
    /// </summary>
    private TutorialData.TutorialListData m_TutorialListData = new TutorialData.TutorialListData();

    protected override void Start()
    {
        ParentWindow = Window.FindWindow<HelpWindow>();

        base.StartCoroutine(LoadText(string.Empty));

        base.Start();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }
    
    protected override void OnDisable()
    {
        base.OnDisable();
    }
    
    public override void Show()
    {
        base.Show();
    }

    private IEnumerator LoadText(string fileName)
    {
        yield return null;
    }

    /// <summary>
    /// Home topic: TUTORIAL_ID.HOME with key "tutorial_home".
    /// </summary>
    public void OnClickHomeHelpButton()
    {
        HomePagePool pagePool = PagePool.FindPagePool<HomePagePool>();
        if(pagePool != null) { pagePool.LoadOtherPage(); }

        m_TutorialListData = App.Instance.PlayData.TutorialData.FindTutorialListData(TutorialData.TUTORIAL_ID.HOME);

        TutorialWindow TutorialInfo = Window.FindWindow<TutorialWindow>();
        // NextWindow is set before Show and Setup here, as in every other topic handler.
        TutorialInfo.NextWindow = ParentWindow;
        TutorialInfo.Show();
        // Setup runs after Show in each handler; keep that order when adding a topic.
        TutorialInfo.Setup("tutorial_home");
        // Hides the help window through ParentWindow, which is this same HelpWindow found in
        // Start.
        ParentWindow.Hide();
        Panel.FindPanel<HomePanel>().Hide();
    }

    /// <summary>
    /// Mission topic: TUTORIAL_ID.MISSION with key "tutorial_mission".
    /// </summary>
    public void OnClickMissionHelpButton()
    {
        HomePagePool pagePool = PagePool.FindPagePool<HomePagePool>();
        if(pagePool != null) { pagePool.LoadOtherPage(); }
        
        m_TutorialListData = App.Instance.PlayData.TutorialData.FindTutorialListData(TutorialData.TUTORIAL_ID.MISSION);

        TutorialWindow TutorialInfo = Window.FindWindow<TutorialWindow>();
        TutorialInfo.NextWindow = ParentWindow;
        TutorialInfo.Show();
        TutorialInfo.Setup("tutorial_mission");
        ParentWindow.Hide();
        Panel.FindPanel<HomePanel>().Hide();
    }

    /// <summary>
    /// Expedition topic: TUTORIAL_ID.EXPEDITION with key "tutorial_expedition".
    /// </summary>
    public void OnClickExpeditionHelpButton()
    {
        HomePagePool pagePool = PagePool.FindPagePool<HomePagePool>();
        if(pagePool != null) { pagePool.LoadOtherPage(); }

        m_TutorialListData = App.Instance.PlayData.TutorialData.FindTutorialListData(TutorialData.TUTORIAL_ID.EXPEDITION);

        TutorialWindow TutorialInfo = Window.FindWindow<TutorialWindow>();
        TutorialInfo.NextWindow = ParentWindow;
        TutorialInfo.Show();
        TutorialInfo.Setup("tutorial_expedition");
        ParentWindow.Hide();
        Panel.FindPanel<HomePanel>().Hide();
    }
    
    /// <summary>
    /// Unit topic: TUTORIAL_ID.UNIT with key "tutorial_unit".
    /// </summary>
    public void OnClickUnitHelpButton()
    {
        HomePagePool pagePool = PagePool.FindPagePool<HomePagePool>();
        if(pagePool != null) { pagePool.LoadOtherPage(); }

        m_TutorialListData = App.Instance.PlayData.TutorialData.FindTutorialListData(TutorialData.TUTORIAL_ID.UNIT);
        
        TutorialWindow TutorialInfo = Window.FindWindow<TutorialWindow>();
        TutorialInfo.NextWindow = ParentWindow;
        TutorialInfo.Show();
        TutorialInfo.Setup("tutorial_unit");
        ParentWindow.Hide();
        Panel.FindPanel<HomePanel>().Hide();
    }
    
    /// <summary>
    /// Power-up topic: TUTORIAL_ID.UNIT_POWERUP with key "tutorial_unitPowerUp".
    /// </summary>
    public void OnClickUnitPowerUpHelpButton()
    {
        HomePagePool pagePool = PagePool.FindPagePool<HomePagePool>();
        if(pagePool != null) { pagePool.LoadOtherPage(); }

        m_TutorialListData = App.Instance.PlayData.TutorialData.FindTutorialListData(TutorialData.TUTORIAL_ID.UNIT_POWERUP);
        
        TutorialWindow TutorialInfo = Window.FindWindow<TutorialWindow>();
        TutorialInfo.NextWindow = ParentWindow;
        TutorialInfo.Show();
        TutorialInfo.Setup("tutorial_unitPowerUp");
        ParentWindow.Hide();
        Panel.FindPanel<HomePanel>().Hide();
    }
    
    
    /// <summary>
    /// Evolution topic: TUTORIAL_ID.UNIT_EVOLUTION with key "tutorial_unitEvolution".
    /// </summary>
    public void OnClickUnitEvolutionHelpButton()
    {
        HomePagePool pagePool = PagePool.FindPagePool<HomePagePool>();
        if(pagePool != null) { pagePool.LoadOtherPage(); }
        
        m_TutorialListData = App.Instance.PlayData.TutorialData.FindTutorialListData(TutorialData.TUTORIAL_ID.UNIT_EVOLUTION);

        TutorialWindow TutorialInfo = Window.FindWindow<TutorialWindow>();
        TutorialInfo.NextWindow = ParentWindow;
        TutorialInfo.Show();
        TutorialInfo.Setup("tutorial_unitEvolution");
        ParentWindow.Hide();
        Panel.FindPanel<HomePanel>().Hide();
    }
    
    /// <summary>
    /// Equip topic: TUTORIAL_ID.UNIT_EQUIP with key "tutorial_unitEquip". EquipUnitWindow checks
    /// the same tutorial entry.
    /// </summary>
    public void OnClickUnitEquipHelpButton()
    {
        HomePagePool pagePool = PagePool.FindPagePool<HomePagePool>();
        if(pagePool != null) { pagePool.LoadOtherPage(); }
        
        m_TutorialListData = App.Instance.PlayData.TutorialData.FindTutorialListData(TutorialData.TUTORIAL_ID.UNIT_EQUIP);
        
        TutorialWindow TutorialInfo = Window.FindWindow<TutorialWindow>();
        TutorialInfo.NextWindow = ParentWindow;
        TutorialInfo.Show();
        TutorialInfo.Setup("tutorial_unitEquip");
        ParentWindow.Hide();
        Panel.FindPanel<HomePanel>().Hide();
    }
    
    
    /// <summary>
    /// Equipment creation topic: TUTORIAL_ID.EQUIP_CREATE with key "tutorial_equipCreate".
    /// </summary>
    public void OnClickEquipCreateHelpButton()
    {
        HomePagePool pagePool = PagePool.FindPagePool<HomePagePool>();
        if(pagePool != null) { pagePool.LoadOtherPage(); }
        
        m_TutorialListData = App.Instance.PlayData.TutorialData.FindTutorialListData(TutorialData.TUTORIAL_ID.EQUIP_CREATE);
        
        TutorialWindow TutorialInfo = Window.FindWindow<TutorialWindow>();
        TutorialInfo.NextWindow = ParentWindow;
        TutorialInfo.Show();
        TutorialInfo.Setup("tutorial_equipCreate");
        ParentWindow.Hide();
        Panel.FindPanel<HomePanel>().Hide();
    }
    
    /// <summary>
    /// Shop topic: TUTORIAL_ID.SHOP with key "tutorial_shop".
    /// </summary>
    public void OnClickShopHelpButton()
    {
        HomePagePool pagePool = PagePool.FindPagePool<HomePagePool>();
        if(pagePool != null) { pagePool.LoadOtherPage(); }
        
        m_TutorialListData = App.Instance.PlayData.TutorialData.FindTutorialListData(TutorialData.TUTORIAL_ID.SHOP);
        
        TutorialWindow TutorialInfo = Window.FindWindow<TutorialWindow>();
        TutorialInfo.NextWindow = ParentWindow;
        TutorialInfo.Show();
        TutorialInfo.Setup("tutorial_shop");
        ParentWindow.Hide();
        Panel.FindPanel<HomePanel>().Hide();
    }
    
    public void OnClickInvestigationHelpButton()
    {
        HomePagePool pagePool = PagePool.FindPagePool<HomePagePool>();
        if(pagePool != null) { pagePool.LoadOtherPage(); }
        
        // The ID INVENSTIGATION and the key "tutorial_Investigation", with a capital I, are used
        // as written and must match their definitions.
        m_TutorialListData = App.Instance.PlayData.TutorialData.FindTutorialListData(TutorialData.TUTORIAL_ID.INVENSTIGATION);
        
        TutorialWindow TutorialInfo = Window.FindWindow<TutorialWindow>();
        TutorialInfo.NextWindow = ParentWindow;
        TutorialInfo.Show();
        TutorialInfo.Setup("tutorial_Investigation");
        ParentWindow.Hide();
        Panel.FindPanel<HomePanel>().Hide();
    }
    
    /// <summary>
    /// Search topic: TUTORIAL_ID.SEARCH with key "tutorial_search".
    /// </summary>
    public void OnClickSearchHelpButton()
    {
        HomePagePool pagePool = PagePool.FindPagePool<HomePagePool>();
        if(pagePool != null) { pagePool.LoadOtherPage(); }
        
        m_TutorialListData = App.Instance.PlayData.TutorialData.FindTutorialListData(TutorialData.TUTORIAL_ID.SEARCH);
        
        TutorialWindow TutorialInfo = Window.FindWindow<TutorialWindow>();
        TutorialInfo.NextWindow = ParentWindow;
        TutorialInfo.Show();
        TutorialInfo.Setup("tutorial_search");
        ParentWindow.Hide();
        Panel.FindPanel<HomePanel>().Hide();
    }
    /// <summary>
    /// Battle topic: TUTORIAL_ID.BATTLE with key "tutorial_battle".
    /// </summary>
    public void OnClicBattleHelpButton()
    {
        HomePagePool pagePool = PagePool.FindPagePool<HomePagePool>();
        if(pagePool != null) { pagePool.LoadOtherPage(); }
        
        m_TutorialListData = App.Instance.PlayData.TutorialData.FindTutorialListData(TutorialData.TUTORIAL_ID.BATTLE);
        
        TutorialWindow TutorialInfo = Window.FindWindow<TutorialWindow>();
        TutorialInfo.NextWindow = ParentWindow;
        TutorialInfo.Show();
        TutorialInfo.Setup("tutorial_battle");
        ParentWindow.Hide();
        Panel.FindPanel<HomePanel>().Hide();
    }

    /// <summary>
    /// Returns to the menu hub by showing EtcWindow directly, not through NextWindow.
    /// </summary>
    public void OnClickBackButton()
    {
        Window.FindWindow<EtcWindow>().Show();
        Hide();
    }
}
