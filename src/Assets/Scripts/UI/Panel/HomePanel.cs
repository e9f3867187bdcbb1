/*
 * Drives the home screen. Each time the panel is enabled, Refresh asks HomeScene to update its
 * character panel and shows the number of presents, hiding the badge when there are none. It then
 * chooses the unit to display: the current team's first unit, or a random owned unit when the team
 * has none. SetHomeUnit fills in that unit's attribute icon, name and rarity stars.
 */
using UnityEngine;

/// <summary>
/// ホーム画面のパネル
/// </summary>
public class HomePanel : Panel
{
    [SerializeField]
    private UISprite        m_AttributeSprite;
    [SerializeField]
    private UILabel         m_CharaNameLabel;
    [SerializeField]
    private UIGrid          m_StarGrid;
    [SerializeField]
    private GameObject[]    m_Stars;
    [SerializeField]
    private UILabel         m_PresentCountLabel;
    [SerializeField]
    private GameObject      m_PresentBatObj;

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// 表示
    /// </summary>
    public override void Show()
    {
        base.Show();
    }

    /// <summary>
    /// オンになった
    /// </summary>
    void OnEnable()
    {
        Refresh();
    }

    /// <summary>
    /// 描画更新
    /// </summary>
    public void Refresh()
    {
        if(App.Instance == null)
        {
            // This lets the panel be enabled before the app object exists without failing.
            return;
        }

        // The result is used without a null check, so a HomeScene must exist when Refresh runs.
        var scene = Scene.FindScene<HomeScene>();
        scene.UpdateHomeCharaPanel();

        // プレゼントBOX
        int count = App.Instance.PlayData.Presents.Length;
        m_PresentCountLabel.text = string.Empty + count;
        if(count == 0)
        {
            m_PresentBatObj.SetActive(false);
        }
        else
        {
            m_PresentBatObj.SetActive(true);
        }

        // キャラクターの表示を更新
        if (App.Instance.PlayData.CurrentTeam.FirestUnit != null)
        {
            SetHomeUnit(App.Instance.PlayData.CurrentTeam.FirestUnit.BaseUnit);
        }
        else
        {
            PlayData.UnitData[] units = App.Instance.PlayData.Units;
            // The random value is scaled to an index; with 4 units, 0.6 gives index 2.
            PlayData.UnitData unit = units[(int)(Random.value * (float)units.Length)];
            SetHomeUnit(unit.BaseUnit);
        }
    }

    /// <summary>
    /// 表示するキャラを変更する
    /// </summary>
    public void SetHomeUnit(Unit unit)
    {
        // The attribute's numeric value indexes the icon name table.
        m_AttributeSprite.spriteName = Define.AttributeIconNames[(uint)unit.Attribute];
        m_CharaNameLabel.text = unit.Name;

        // The rarity's numeric value looks up how many stars to show. For example, a count of 3
        // shows stars 0 to 2 and hides the rest.
        int count = Define.RarityStarCount[(uint)unit.Rarity];
        for (int i = 0; i < m_Stars.Length; i++)
        {
            if (i < count)
            {
                m_Stars[i].gameObject.SetActive(true);
            }
            else
            {
                m_Stars[i].gameObject.SetActive(false);
            }
        }
    }
}
