/*
 * Shows the player's profile: the leader unit's picture, name, level and experience, counts of
 * units, equipment, potions and teams against their limits, and the user ID. Each enable takes the
 * first unit of the current team as the leader. It then starts a coroutine that waits for that
 * unit's atlas, reloads player data, fills every label and hides the loading window. Submitting a
 * new name stores and saves it, counts it toward missions and refreshes the header.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// @brief ユーザー情報ウインドウクラス
/// </summary>
public class UserInfoWindow : SubWindow {
    [SerializeField]
    private UIInput UserNameInputFieald;
    [SerializeField]
    private UILabel UserNameLabel;

    [SerializeField]
    private UIInput m_UserNameInput;
    [SerializeField]
    private UISprite LeaderUnitSprite;

//	Lv
    [SerializeField]
    private UILabel UserLevelLabel;
//	経験値
    [SerializeField]
    private UILabel UserExpLabel;
//	所有ユニット数
    [SerializeField]
    private UILabel UnitCountLabel;
//	所有アイテム数
    [SerializeField]
    private UILabel EquipCountLabel;
//	アイテム☆HP回復数
    [SerializeField]
    private UILabel HPHealingPortionCountLabel;
//	アイテム☆ST回復数
    [SerializeField]
    private UILabel STHealingPortionCountLabel;
//	所属チーム数
    [SerializeField]
    private UILabel TeamCountLabel;
//	探索チーム数
    [SerializeField]
    private UILabel ExpeditionTeamCountLabel;
//	プレイヤーID
    [SerializeField]
    private UILabel UserIDLabel;

    //リーダーユニット
    private Unit m_Unit;
    
    protected override void Start()
    {
        
        base.Start();
    }

    protected override void OnEnable()
    {
    	base.OnEnable();
        PlayData.UnitData firstUnit = App.Instance.PlayData.CurrentTeam.FirestUnit;
        Unit unit = firstUnit != null ? firstUnit.BaseUnit : null;

        if (unit != null) 
        {
            // The leader comes from a new UnitData built on the base unit, not from the team's own
            // UnitData.
            PlayData.UnitData unitData = new PlayData.UnitData(unit);
            m_Unit = unitData.BaseUnit;
        }
        StartCoroutine(SetUserDatas());
    }
    
    public override void Show ()
    {
        base.Show ();
    }

    private IEnumerator SetUserDatas()
    {
        if (m_Unit != null)
        {
            StartCoroutine(m_Unit.LoadResourceCoroutine(Unit.LOADATLAS.ALL, null));
            // Waits a frame at a time until the resource load has set the atlas. The labels below
            // are filled only after that.
            while (m_Unit.Atlas == null) { yield return null; }
        }
        App.Instance.PlayData.LoadPlayerData();

        if (m_Unit != null)
        {
            LeaderUnitSprite.atlas = m_Unit.Atlas;
            // The leader picture uses sprite "<ID>_20", so ID 105 gives "105_20".
            LeaderUnitSprite.spriteName = m_Unit.ID + "_20";
        }
            
        m_UserNameInput.text = App.Instance.PlayData.Name;
        UserNameLabel.text = App.Instance.PlayData.Name;
        
        UserLevelLabel.text = string.Empty + App.Instance.PlayData.Lv;
        UserExpLabel.text =  string.Empty + App.Instance.PlayData.Exp;
        // Counts are shown as owned over capacity, so 12 units with 50 slots gives "12/50".
        UnitCountLabel.text = string.Empty + App.Instance.PlayData.Units.Length + "/" + App.Instance.PlayData.UnitListSlot;
        EquipCountLabel.text = string.Empty + App.Instance.PlayData.Equips.Length + "/" + App.Instance.PlayData.EquipListSlot;
        HPHealingPortionCountLabel.text = string.Empty + App.Instance.PlayData.GetItemCount(Define.LIFE_MEDICINE_ID);
        STHealingPortionCountLabel.text = string.Empty + App.Instance.PlayData.GetItemCount(Define.STAMINA_MEDICINE_ID);
		
        TeamCountLabel.text = string.Empty + App.Instance.PlayData.Team.Length + "/" + Define.OP_TEAM_MAX_COUNT;
		
        ExpeditionTeamCountLabel.text = string.Empty + App.Instance.PlayData.ExpeditionTeams.Length + "/" + Define.EX_TEAM_MAX_COUNT;
        UserIDLabel.text = string.Empty + App.Instance.PlayData.Info.UserID;
		
		LoadingWindow.Hide();
        yield return null;

        // Stops every coroutine started on this window, including the leader's resource load if it
        // is still running.
        StopAllCoroutines();
    }
    
    public void ChangeUserNameSubmitButton()
    {
        // UIInput.current is the input whose submit triggered this call, so the new name is read
        // from that field.
        App.Instance.PlayData.SetUserName(UIInput.current.value);
        App.Instance.PlayData.SavePlayerData();
        // Each rename adds 1 to the name-change mission counter.
        App.Instance.PlayData.MissionCheck_ChangeNameCount(1);
        Panel.FindPanel<MainHeaderPanel>().Refresh();
    }
    
    public void OnClickBackButton()
    {
        Window.FindWindow<EtcWindow>().Show();
        Hide();
    }
}
