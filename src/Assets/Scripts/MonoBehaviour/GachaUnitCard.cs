/*
 * Shows one gacha result card. Setup stores the unit, sets its portrait, shifts the sprite depths
 * and uses the rarity to pick the badge sprite, the glow alpha and which glow objects are shown.
 * OnEnable reads the stored unit to set the portrait again and restarts the Animation from its
 * beginning. Setup must therefore run before the card is enabled, or OnEnable dereferences a null
 * unit.
 */
using UnityEngine;

/// <summary>
/// ガチャ結果を表示するカード
/// </summary>
public class GachaUnitCard : MonoBehaviour
{
    [SerializeField]
    private UISprite            m_UnitSprite;
    [SerializeField]
    private UISprite            m_RareSprite;

    private PlayData.UnitData   m_UnitData;

    [SerializeField]
    private GameObject[]        m_BrilianceObjcts;

    /// <summary>
    /// アクティブ化時のイベント
    /// </summary>
    void OnEnable()
    {
        m_UnitSprite.atlas  = m_UnitData.BaseUnit.Atlas;
        // The sprite name is the unit ID plus "_20"; for example, ID 10005 gives "10005_20".
        m_UnitSprite.spriteName = m_UnitData.BaseUnit.ID + "_20";

        var animation = GetComponent<Animation>();
        animation.Rewind();
        animation.Play();
    }

    /// <summary>
    /// データを設定する
    /// </summary>
    public void Setup(PlayData.UnitData unit, int depth)
    {
        m_UnitData = unit;
        m_UnitSprite.atlas = m_UnitData.BaseUnit.Atlas;
        m_UnitSprite.spriteName = m_UnitData.BaseUnit.ID + "_20";
        
        // The depth is added to the current value, so calling Setup again on the same card raises
        // the depths further.
        m_UnitSprite.depth += depth;
        m_RareSprite.depth += depth;
        // All elements except element 0 are hidden first, so only the ranges enabled below show
        // up.
        for (int i = 1; i < m_BrilianceObjcts.Length; i++)
        {
            m_BrilianceObjcts[i].SetActive(false);
        }

        // The glow alpha rises with rarity: N 0.3, R 0.4, HR 0.5, SR 0.6, UR 0.7. Any other rarity
        // keeps this 0.7.
        float alpha = 0.7f;

        if (m_UnitData.BaseUnit.Rarity == Define.RARITY.N)
        {
            m_RareSprite.gameObject.SetActive(false);
            alpha = 0.3f;
        }
        else
        {
            m_RareSprite.gameObject.SetActive(true);

            if (m_UnitData.BaseUnit.Rarity == Define.RARITY.R)
            {
                m_RareSprite.spriteName = "Rare";
                alpha = 0.4f;
                for (int i = 2; i < 2; i++)
                {
                    m_BrilianceObjcts[i].SetActive(true);
                }
            }
            else if (m_UnitData.BaseUnit.Rarity == Define.RARITY.HR)
            {
                m_RareSprite.spriteName = "HighRare";
                alpha = 0.5f;
                // HR enables element 2 only, SR enables elements 2 and 3, and UR enables elements
                // 2 to 4.
                for (int i = 2; i < 3; i++)
                {
                    m_BrilianceObjcts[i].SetActive(true);
                }
            }
            else if (m_UnitData.BaseUnit.Rarity == Define.RARITY.SR)
            {
                m_RareSprite.spriteName = "SuperRare";
                alpha = 0.6f;
                for (int i = 2; i < 4; i++)
                {
                    m_BrilianceObjcts[i].SetActive(true);
                }
            }
            else if (m_UnitData.BaseUnit.Rarity == Define.RARITY.UR)
            {
                m_RareSprite.spriteName = "UltraRare";
                alpha = 0.7f;
                for (int i = 2; i < 5; i++)
                {
                    m_BrilianceObjcts[i].SetActive(true);
                }
            }
        }

        m_BrilianceObjcts[0].GetComponent<UISprite>().alpha = alpha;
    }

}
