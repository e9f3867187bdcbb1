/*
 * Colors a unit-restriction badge by scenario category, and sets its text to show whether a
 * restriction applies (f true) or not.
 */
using UnityEngine;

public class UnitLimitLabel : MonoBehaviour
{
    [SerializeField]
    private UISprite m_BorderSprite;
    [SerializeField]
    private UISprite m_BGSPrite;
    [SerializeField]
    private UILabel m_Label;

    private Scenario.LARGE_CATEGORY m_Category;

    public void SetLimit(bool f, Scenario.LARGE_CATEGORY category)
    {
        m_Category = category;
        // Only NORMAL and SPECIAL have colors; any other category value keeps the previous colors
        // and changes only the text.
        if (m_Category == Scenario.LARGE_CATEGORY.NORMAL)
        {
            m_BorderSprite.color = Color.black;
            m_BGSPrite.color = new Color(1f, 0.91f, 0.16f);
            m_Label.color = Color.black;
        }
        else if (m_Category == Scenario.LARGE_CATEGORY.SPECIAL)
        {
            m_BorderSprite.color = new Color(1f, 0.28f, 0.47f);
            m_BGSPrite.color = new Color(0.28f, 0.28f, 0.28f);
            m_Label.color = new Color(1f, 0.28f, 0.47f);
        }

        if (f)
        {
            m_Label.text = "ユニット制限:あり";
        }
        else
        {
            m_Label.text = "ユニット制限:なし";
        }
    }
}
