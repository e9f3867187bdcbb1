/*
 * Shows the player's operation or expedition teams as swipeable panels. From there the player can
 * edit members and names, pick the active operation team, or pick a team to start an expedition.
 * SetMode chooses which headers and buttons are shown, then calls ChangeTeamType, which points
 * m_Teams at the matching PlayData array and chooses the selected index. Setup then runs
 * LoadTeamPanels, which rebuilds one panel per team and centres the swipe view. Swipe and arrow
 * callbacks keep m_SelectTeamIndex current for the name, start and team-setting handlers, and
 * m_PrevMode records where Back returns after a switch into an edit mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TeamSettingWindow : SubWindow
{
    /// <summary>
    /// EDIT and EDIT_EXPEDITION unlock member and name editing, OPERATION and EXPEDITION show the
    /// start and cancel buttons, and NONE marks that no return mode is stored.
    /// </summary>
    public enum MODE
    {
        EDIT,
        EDIT_EXPEDITION,
        OPERATION,
        EXPEDITION,

        NONE,
    }

    MODE m_Mode;

    Define.TEAM_TYPE m_TeamType;

    /// <summary>
    /// Inactive template that LoadTeamPanels clones once per team.
    /// </summary>
    [SerializeField]
    UnitTeamPanel m_MasterPanel;

    PlayData.UnitTeam[] m_Teams;
    PlayData.UnitData[] m_Units;

    [SerializeField]
    UIAtlas m_DefaultAtlas;

    /// <summary>
    /// Index 0 is the operation-team header and index 1 the expedition-team header; ChangeTeamType
    /// shows only the one for the current type.
    /// </summary>
    [SerializeField]
    HomeWindowHeader[] m_Headers;

    [SerializeField]
    SwipeView m_SwipeView;

    [SerializeField]
    GameObject m_StartButton;

    [SerializeField]
    GameObject m_TeamEditButton;

    [SerializeField]
    GameObject m_CancleButton;

    [SerializeField]
    GameObject m_ActiveTeamObject, m_TeamSettingButton;

    [SerializeField]
    private GameObject m_Content;

    /// <summary>
    /// Set by OnClickTeamEditButton so that Back returns to the start or select mode; NONE makes
    /// Back leave the window instead.
    /// </summary>
    MODE m_PrevMode = MODE.NONE;

    [SerializeField]
    private UIInput m_NameInput;

    protected override void Start()
    {
        base.Start();

        // Falls back to the first UIInput among the children when none is assigned in the
        // inspector.
        if (m_NameInput == null)
        {
            m_NameInput = GetComponentInChildren<UIInput>();
        }
        // The swipe view reports the centred panel here, which drives the name field and the
        // buttons.
        m_SwipeView.OnChangeIndexDelegate = OnChangeIndex;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Rebuilds the panels from m_Teams, so SetMode must have run before the window is enabled.
        Setup();

        Panel.FindPanel<HomePanel>().Hide();


    }

    protected override void OnDisable()
    {
        // Clearing the return mode here means the window always reopens without a pending return
        // to an earlier mode.
        m_PrevMode = MODE.NONE;

        base.OnDisable();
    }

    /// <summary>
    /// Also toggles a BoxCollider2D on the same object when there is one, so the field cannot be
    /// tapped while it is disabled.
    /// </summary>
    void SetEnableNameInput(bool enable)
    {
        m_NameInput.enabled = enable;
        var back = m_NameInput.gameObject.GetComponent<BoxCollider2D>();
        if (back != null)
        {
            back.enabled = enable;
        }
    }

    public void SetMode(MODE mode)
    {
        // Drops any pending "just edited" team so that the next rebuild centres on the remembered
        // selection.
        m_SetTeamIndex = -1;
        m_Mode = mode;

        // These start hidden; OnChangeIndex and OnCenterCallback show them again for the centred
        // team.
        m_TeamSettingButton.SetActive(false);
        m_TeamEditButton.SetActive(false);
        // Name editing is off by default, and only the two edit modes turn it back on.
        SetEnableNameInput(false);

        switch (m_Mode)
        {
            case MODE.EDIT:
            {
                m_Headers[0].HeaderTitle = "捜査チーム編集";
                m_Headers[1].HeaderTitle = "遠征チーム編集";

                // Both right buttons are shown only in EDIT, which lets OnClickSwitchButton toggle
                // between the two team types.
                m_Headers[0].SetActiveRightButton(true);
                m_Headers[1].SetActiveRightButton(true);

                ChangeTeamType(Define.TEAM_TYPE.OPERATION);

                m_CancleButton.SetActive(false);
                m_StartButton.SetActive(false);

                SetEnableNameInput(true);
                break;
            }
            case MODE.EDIT_EXPEDITION:
            {
                m_Headers[1].HeaderTitle = "遠征チーム編集";
                m_Headers[0].SetActiveRightButton(false);
                m_Headers[1].SetActiveRightButton(true);

                ChangeTeamType(Define.TEAM_TYPE.EXPEDITION);

                m_CancleButton.SetActive(false);
                m_StartButton.SetActive(false);

                SetEnableNameInput(true);
                break;
            }
            case MODE.OPERATION:
            {
                m_Headers[0].HeaderTitle = "捜査チーム選択";

                m_Headers[0].SetActiveRightButton(false);
                m_Headers[1].SetActiveRightButton(false);

                ChangeTeamType(Define.TEAM_TYPE.OPERATION);

                // Only the selection modes offer start and cancel; the edit modes leave through
                // Back.
                m_CancleButton.SetActive(true);
                m_StartButton.SetActive(true);
                break;
            }
            case MODE.EXPEDITION:
            {
                m_Headers[1].HeaderTitle = "遠征出発";

                m_Headers[0].SetActiveRightButton(false);
                m_Headers[1].SetActiveRightButton(false);
                
                ChangeTeamType(Define.TEAM_TYPE.EXPEDITION);
                m_CancleButton.SetActive(true);
                m_StartButton.SetActive(true);
                break;
            }
        }
    }

    public void ChangeTeamType(Define.TEAM_TYPE type)
    {
        m_TeamType = type;

        PlayData playdata = App.Instance.PlayData;

        if (m_TeamType == Define.TEAM_TYPE.OPERATION)
        {
            m_Headers[0].SetActive(true);
            m_Headers[1].SetActive(false);

            m_Teams = playdata.Team;
            // The selection is reloaded from PlayData on a real mode change or when nothing is
            // selected yet. When Back restores m_PrevMode, SetMode has already set m_Mode equal to
            // it, so the current team stays selected.
            if (m_PrevMode != m_Mode || m_SelectTeamIndex == -1)
            {
                m_SelectTeamIndex = playdata.SelectOperationTeamIndex;
            }

        }
        else if (m_TeamType == Define.TEAM_TYPE.EXPEDITION)
        {
            m_Headers[0].SetActive(false);
            m_Headers[1].SetActive(true);

            m_Teams = playdata.ExpeditionTeams;

            if (m_PrevMode != m_Mode || m_SelectTeamIndex == -1)
            {
                m_SelectTeamIndex = playdata.SelectExpeditionTeamIndex;
            }
        }

        // When the window is inactive, OnEnable calls Setup later instead, because Unity cannot
        // start a coroutine on an inactive object.
        if (gameObject.activeSelf)
        {
            Setup();
        }
    }

    public void Setup()
    {
        // Cleared here and filled again once the swipe view reports the centred team.
        m_NameInput.text = string.Empty;
        m_NameInput.label.text = string.Empty;

        StartCoroutine(LoadTeamPanels());
    }


    /// <summary>
    /// Empties the swipe view and the list together, so that m_TeamPanels[i] stays aligned with
    /// m_Teams[i] for OnCenterCallback and SetUnitData.
    /// </summary>
    void CelarTeamPanels()
    {
        m_SwipeView.RemoveAll();
        m_TeamPanels.Clear();
    }

    List<UnitTeamPanel> m_TeamPanels = new List<UnitTeamPanel>();

    /// <summary>
    /// Rebuilds every team panel behind a loading window, fills them twice with a 0.1 s wait
    /// between passes, then centres the view on the chosen team.
    /// </summary>
    IEnumerator LoadTeamPanels()
    {
        LoadingWindow.Show("読み込んでいます...");

        CelarTeamPanels();

        for (int i = 0; i < m_Teams.Length; ++i)
        {
            // Keeps the template inactive, so each clone stays hidden until it has been filled.
            if (m_MasterPanel.gameObject.activeSelf)
            {
                m_MasterPanel.SetActive(false);
            }

            UnitTeamPanel panel = Instantiate(m_MasterPanel);
            panel.Index = i;

            panel.SetActiveLoadingFilters(true);

            m_TeamPanels.Add(panel);
            m_SwipeView.AddPanel(panel.gameObject);

            panel.SetUnitDatas(m_Teams[i].Units);
            panel.TeamType = m_TeamType;
            panel.SetActiveExpeditionFilter(m_Teams[i].Status == Define.JOB_STATE.EXPEDITION);
            panel.SetActive(true);

            // Member changes are unlocked only in the two edit modes.
            if (m_Mode == MODE.EDIT || m_Mode == MODE.EDIT_EXPEDITION)
            {
                panel.IsLockTeamEdit = false;
            }
            else
            {
                panel.IsLockTeamEdit = true;
            }
        }

        yield return new WaitForSeconds(0.1f);

        // Applies the same team data to each panel a second time after the wait, indexing
        // m_TeamPanels by team position.
        for (int i = 0; i < m_Teams.Length; ++i)
        {
            var panel = m_TeamPanels[i];

            panel.SetUnitDatas(m_Teams[i].Units);
            panel.TeamType = m_TeamType;
            panel.SetActiveExpeditionFilter(m_Teams[i].Status == Define.JOB_STATE.EXPEDITION);
            panel.SetActive(true);
        }

        yield return new WaitForSeconds(0.1f);
        LoadingWindow.Hide();

        // A team that was just edited through SetUnitData wins over the remembered selection. For
        // example, after a change to team 2, the rebuild centres on 2.
        int index = (m_SetTeamIndex == -1) ? m_SelectTeamIndex : m_SetTeamIndex;
        if (m_Mode == MODE.EXPEDITION)
        {
            // In EXPEDITION mode, the first team that PlayData reports as not out on expedition
            // takes priority; a result of -1 keeps the index chosen above.
            int firstTeamIndex = App.Instance.PlayData.GetUnDuringExpeditionFirstTeamIndex();
            index = (firstTeamIndex != -1) ? firstTeamIndex : index;
        }
        m_SwipeView.SetPanelIndex(index, true);

        // The "just edited" index is used only once.
        m_SetTeamIndex = -1;
        yield return null;
    }

    /// <summary>
    /// The expedition chosen by the caller through SetExpeditionData; OnClickStartButton updates
    /// and saves it.
    /// </summary>
    PlayData.ExpeditionData m_ExpeditionData;


    bool m_IsLoading = false;


    public void SetExpeditionData(PlayData.ExpeditionData expeditionData)
    {
        m_ExpeditionData = expeditionData;
    }


    /// <summary>
    /// Swipe-view callback that syncs the selection, the active-team marker, the name field and the
    /// start and edit buttons with the centred team.
    /// </summary>
    void OnChangeIndex(int index)
    {
        m_SelectTeamIndex = index;
        // In EDIT, the button that makes a team active appears only for teams other than the
        // current operation team; the current team shows the marker instead.
        if (m_Mode == MODE.EDIT)
        {
            if (App.Instance.PlayData.SelectOperationTeamIndex == m_SelectTeamIndex)
            {
                m_TeamSettingButton.SetActive(false);
                m_ActiveTeamObject.SetActive(true);
            }
            else
            {
                m_TeamSettingButton.SetActive(true);
                m_ActiveTeamObject.SetActive(false);
            }
        }
        else
        {
            m_TeamSettingButton.SetActive(false);
            m_ActiveTeamObject.SetActive(false);
        }

        if (m_TeamType == Define.TEAM_TYPE.OPERATION)
        {
            m_NameInput.text = App.Instance.PlayData.Team[m_SelectTeamIndex].Name;
        }
        else if (m_TeamType == Define.TEAM_TYPE.EXPEDITION)
        {
            m_NameInput.text = App.Instance.PlayData.ExpeditionTeams[m_SelectTeamIndex].Name;

            if (m_Mode == MODE.EXPEDITION)
            {
                // An expedition team with no units cannot start, so the edit button is offered in
                // place of start.
                if (App.Instance.PlayData.ExpeditionTeams[m_SelectTeamIndex].ExistUnitCount == 0)
                {
                    m_StartButton.SetActive(false);
                    m_TeamEditButton.SetActive(true);
                }
                else
                {
                    m_StartButton.SetActive(true);
                    m_TeamEditButton.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Does the same update as OnChangeIndex, but takes the index from the centred panel object; a
    /// null object selects team 0.
    /// </summary>
    public void OnCenterCallback(GameObject go)
    {
        if (go == null)
        {
            m_SelectTeamIndex = 0;
        }
        else
        {
            m_SelectTeamIndex = m_TeamPanels.IndexOf(go.GetComponent<UnitTeamPanel>());
        }

        if (m_Mode == MODE.EDIT)
        {
            if (App.Instance.PlayData.SelectOperationTeamIndex == m_SelectTeamIndex)
            {
                m_TeamSettingButton.SetActive(false);
                m_ActiveTeamObject.SetActive(true);
            }
            else
            {
                m_TeamSettingButton.SetActive(true);
                m_ActiveTeamObject.SetActive(false);
            }
        }
        else
        {
            m_TeamSettingButton.SetActive(false);
            m_ActiveTeamObject.SetActive(false);
        }


        if (m_TeamType == Define.TEAM_TYPE.OPERATION)
        {
            m_NameInput.text = App.Instance.PlayData.Team[m_SelectTeamIndex].Name;
        }
        else if (m_TeamType == Define.TEAM_TYPE.EXPEDITION)
        {
            m_NameInput.text = App.Instance.PlayData.ExpeditionTeams[m_SelectTeamIndex].Name;

            if (m_Mode == MODE.EXPEDITION)
            {
                if (App.Instance.PlayData.ExpeditionTeams[m_SelectTeamIndex].ExistUnitCount == 0)
                {
                    m_StartButton.SetActive(false);
                    m_TeamEditButton.SetActive(true);
                }
                else
                {
                    m_StartButton.SetActive(true);
                    m_TeamEditButton.SetActive(false);
                }
            }
        }
    }

    void SetSelectTeamPanelIndex(int index)
    {
        // Ignores indices outside the built panels.
        if (index < 0 || m_TeamPanels.Count <= index)
        {
            return;
        }

        m_SwipeView.SetPanelIndex(index, false);

        // Refreshes the marker from m_SelectTeamIndex, which the arrow handlers have already
        // changed.
        if (m_Mode == MODE.EDIT)
        {
            if (App.Instance.PlayData.SelectOperationTeamIndex == m_SelectTeamIndex)
            {
                m_TeamSettingButton.SetActive(false);
                m_ActiveTeamObject.SetActive(true);
            }
            else
            {
                m_TeamSettingButton.SetActive(true);
                m_ActiveTeamObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Clamps at the first team. From index 0 the index goes to -1, is reset to 0, and the view
    /// does not move.
    /// </summary>
    public void OnClickLeftArrowButton()
    {
        --m_SelectTeamIndex;
        if (m_SelectTeamIndex < 0)
        {
            m_SelectTeamIndex = 0;
        }
        else
        {
            SetSelectTeamPanelIndex(m_SelectTeamIndex);
        }
    }

    /// <summary>
    /// Clamps at the last team. With 3 teams, index 2 goes to 3, is put back to 2, and the view
    /// does not move.
    /// </summary>
    public void OnClickRightArrowButton()
    {
        ++m_SelectTeamIndex;
        if (m_Teams.Length <= m_SelectTeamIndex)
        {
            m_SelectTeamIndex = m_Teams.Length - 1;
        }
        else
        {
            SetSelectTeamPanelIndex(m_SelectTeamIndex);
        }
    }

    /// <summary>
    /// Back checks three things in order: a stored previous mode, then a pending NextWindow, then a
    /// default window chosen by the current mode.
    /// </summary>
    public void OnClickBackButton()
    {
        if (m_PrevMode != MODE.NONE)
        {
            SetMode(m_PrevMode);
            Setup();

            m_PrevMode = MODE.NONE;
            return;
        }

        // NextWindow is used once and then cleared.
        if (NextWindow != null)
        {
            NextWindow.Show();
            NextWindow = null;
            Hide();
            return;
        }

        // OPERATION has no case here; that mode leaves through OnClickCancleButton.
        switch (m_Mode)
        {
            case MODE.EDIT:
                {
                    var win = FindWindow<UnitWindow>();
                    win.Show();

                    Hide();

                    break;
                }
            case MODE.EXPEDITION:
                {
                    var win = FindWindow<ExpeditionWindow>();
                    win.Show();

                    Hide();
                    break;
                }
            case MODE.EDIT_EXPEDITION:
                {
                    var win = FindWindow<UnitWindow>();
                    win.Show();

                    Hide();
                    break;
                }
        }
    }

    /// <summary>
    /// Makes the selected team the active operation team, saves it, swaps the button for the marker
    /// and refreshes the home panel.
    /// </summary>
    public void OnClickTeamSettingButton()
    {
        if (m_Mode == MODE.EDIT)
        {
            App.Instance.PlayData.SetCurrentTeam(m_SelectTeamIndex);
            App.Instance.PlayData.SavePlayerData();

            m_TeamSettingButton.SetActive(false);
            m_ActiveTeamObject.SetActive(true);

            Panel.FindPanel<HomePanel>().Refresh();
        }
    }

    public void OnClickStartButton()
    {
        // Refuses teams that are already out or empty. Otherwise it records the expedition against
        // the team, marks the team as out, spends stamina and saves, then returns to
        // ExpeditionWindow.
        if (m_Mode == MODE.EXPEDITION)
        {
            PlayData.UnitTeam team = App.Instance.PlayData.ExpeditionTeams[m_SelectTeamIndex];

            if (team.Status == Define.JOB_STATE.EXPEDITION)
            {
                return;
            }

            if (team.ExistUnitCount == 0)
            {
                return;
            }

            if (m_ExpeditionData != null)
            {
                m_ExpeditionData.Status = PlayData.ExpeditionData.STATUS.RECIVE;
                m_ExpeditionData.SetTimer();
                m_ExpeditionData.IsNew = false;

                // Links the expedition to the team through the team's ID.
                m_ExpeditionData.UnitTeamID = m_Teams[m_SelectTeamIndex].ID;

                App.Instance.PlayData.ExpeditionTeams[m_SelectTeamIndex].Status = Define.JOB_STATE.EXPEDITION;

                App.Instance.PlayData.UpdateExpeditionData(m_ExpeditionData, true);
                App.Instance.PlayData.SaveUserExpeditionTeamData();
                App.Instance.PlayData.UsePlayerStamina(m_ExpeditionData.BaseExpedition.Stamina);
                App.Instance.PlayData.SavePlayerData();
                App.Instance.PlayData.SaveUserExpeditionData();

                Panel.FindPanel<MainHeaderPanel>().Refresh();
            }
            var win = FindWindow<ExpeditionWindow>();
            win.Show();

            Hide();
        }
        else if (m_Mode == MODE.OPERATION)
        {
            
        }
    }

    /// <summary>
    /// Returns to the window that belongs to the selection mode.
    /// </summary>
    public void OnClickCancleButton()
    {
        if (m_Mode == MODE.EXPEDITION)
        {
            var win = FindWindow<ExpeditionWindow>();
            win.Show();

            Hide();
        }
        else if (m_Mode == MODE.OPERATION)
        {
            var win = FindWindow<OperationSubsectiosWindow>();
            win.Show();

            Hide();
        }
    }

    /// <summary>
    /// Toggles the team type; ChangeTeamType rebuilds the panels when the window is active.
    /// </summary>
    public void OnClickSwitchButton()
    {
        if (m_TeamType == Define.TEAM_TYPE.OPERATION)
        {
            ChangeTeamType(Define.TEAM_TYPE.EXPEDITION);
        }
        else if (m_TeamType == Define.TEAM_TYPE.EXPEDITION)
        {
            ChangeTeamType(Define.TEAM_TYPE.OPERATION);
        }
    }

    /// <summary>
    /// Position of the selected team in m_Teams. It stays -1 until set, which makes ChangeTeamType
    /// load the selection saved in PlayData.
    /// </summary>
    int m_SelectTeamIndex = -1;

    /// <summary>
    /// Team changed by SetUnitData; LoadTeamPanels centres on it once and then resets it to -1.
    /// </summary>
    int m_SetTeamIndex = -1;

    /// <summary>
    /// Writes unit d into a slot of a team of the current type in PlayData and updates that panel's
    /// slot in place. It also remembers the team, so the next rebuild centres on it. A null d only
    /// skips the Refresh call.
    /// </summary>
    public void SetUnitData(PlayData.UnitData d, int teamIndex, int teamSlotIndex)
    {
        var teamPanel = m_TeamPanels[teamIndex];

        var playdata = App.Instance.PlayData;

        if (m_TeamType == Define.TEAM_TYPE.OPERATION)
        {
            App.Instance.PlayData.SetOperationTeamUnit(teamIndex, teamSlotIndex, d, true);
        }
        else if (m_TeamType == Define.TEAM_TYPE.EXPEDITION)
        {
            App.Instance.PlayData.SetExpeditionTeamUnit(teamIndex, teamSlotIndex, d, true);
        }

        if (d != null)
        {
            d.Refresh();  
        }

        teamPanel.SetUnitDataAt(teamSlotIndex, d);

        m_SelectTeamIndex = teamIndex;

        m_SetTeamIndex = teamIndex;

        Panel.FindPanel<HomePanel>().Refresh();
    }

    /// <summary>
    /// Copies the name field into the selected team of the current type and saves that team data.
    /// </summary>
    public void OnChangeTeamName()
    {
        if (m_TeamType == Define.TEAM_TYPE.OPERATION)
        {
            App.Instance.PlayData.Team[m_SelectTeamIndex].Name = m_NameInput.text;
            App.Instance.PlayData.SaveUserTeamData();
        }
        else if (m_TeamType == Define.TEAM_TYPE.EXPEDITION)
        {
            App.Instance.PlayData.ExpeditionTeams[m_SelectTeamIndex].Name = m_NameInput.text;
            App.Instance.PlayData.SaveUserExpeditionTeamData();
        }
    }

    public void OnClickTeamEditButton()
    {
        // Remembers the current mode so that Back can restore it.
        m_PrevMode = m_Mode;

        if (m_Mode == MODE.EXPEDITION)
        {
            // Captured before SetMode, because ChangeTeamType resets m_SelectTeamIndex to
            // PlayData's saved expedition team on the mode change; this keeps the view on the team
            // the player was looking at.
            var index = m_SelectTeamIndex;
            SetMode(MODE.EDIT_EXPEDITION);

            m_SwipeView.SetPanelIndex(index, true);
        }
        else if (m_Mode == MODE.OPERATION)
        {
            SetMode(MODE.EDIT);
        }

        Setup();
    }
}
