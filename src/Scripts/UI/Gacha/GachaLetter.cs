/*
 * Animates one gacha result as a letter that flies in, opens, and reveals a unit card. Setup
 * places the letter at a random spot and tilt, picks a random fly-in origin, chooses a sprite by
 * rarity, raises draw depths by the index, and prepares the hidden card. Enabling the object runs
 * the fly-in. OpenLetterEffect then centres the letter, shows the card, and fades the letter out.
 * Disabling stops whichever animation is running.
 */
using UnityEngine;
using System.Collections;

public class GachaLetter : MonoBehaviour
{
    [SerializeField]
    private UISprite m_LetterSprite;
    [SerializeField]
    private UISprite m_LetterShadowSprite;
    [SerializeField]
    private GameObject m_LightParticle;
    [SerializeField]
    private GachaUnitCard m_UnitCard;
    
    /// <summary>
    /// Offset the letter sprite starts from when flying in, set by Setup. If the object is enabled
    /// before Setup runs, this is zero and the letter does not move.
    /// </summary>
    Vector3 m_StartPos;
    int m_No;
    PlayData.UnitData m_UnitData;

    public void Setup(PlayData.UnitData unitData, int n)
    {
        m_UnitData = unitData;
        // Places the letter within about ±250 horizontally and ±400 vertically of its parent's
        // origin.
        this.gameObject.transform.localPosition = new Vector3((Random.value-0.5f) * 500, (Random.value - 0.5f) * 800, 0);
        Vector3 r = this.gameObject.transform.position;
        // Tilts the letter by a random angle between -90 and 90 degrees about the view axis.
        this.gameObject.transform.localRotation = Quaternion.AngleAxis(180*(Random.value-0.5f), Vector3.forward);
        this.gameObject.transform.position = r;
        // Random direction on the unit circle, scaled to 2000. For example, an angle of 90 turns
        // up (0,1,0) into (-1,0,0), which gives (-2000,0,0).
        m_StartPos = Quaternion.AngleAxis(360 * Random.value, Vector3.forward) * Vector3.up;
        m_StartPos = m_StartPos * 2000;

        // A rarity outside these five leaves the sprite name unchanged.
        if (unitData.BaseUnit.Rarity == Define.RARITY.N)
        {
            m_LetterSprite.spriteName = "N";
        }
        else if (unitData.BaseUnit.Rarity == Define.RARITY.R)
        {
            m_LetterSprite.spriteName = "R";
        }
        else if (unitData.BaseUnit.Rarity == Define.RARITY.HR)
        {
            m_LetterSprite.spriteName = "HR";
        }
        else if (unitData.BaseUnit.Rarity == Define.RARITY.SR)
        {
            m_LetterSprite.spriteName = "SR";
        }
        else if (unitData.BaseUnit.Rarity == Define.RARITY.UR)
        {
            m_LetterSprite.spriteName = "UR";
        }
        // Adds 2n to the depths, so letter 3 draws 6 above its prefab depth and later letters draw
        // over earlier ones. The card gets the same offset.
        m_LetterSprite.depth += n * 2;
        m_LetterShadowSprite.depth += n * 2;

        m_UnitCard.Setup(m_UnitData, n * 2);
        m_UnitCard.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        // Resets the letter to its start offset on every enable, so the fly-in replays after
        // re-enabling.
        m_LetterSprite.transform.localPosition = m_StartPos;
        m_LightParticle.gameObject.SetActive(false);
        m_LetterShadowSprite.alpha = 0;
        StartCoroutine(LetterStartCoroutine());
    }

    void OnDisable()
    {
        // Stops the animation midway, and the transforms keep their partly animated values.
        StopAllCoroutines();
    }

    IEnumerator LetterStartCoroutine()
    {
        float tim = 0.3f;
        float t = 0;
        while (true)
        {
            t += Time.deltaTime;
            if (t >= tim)
            {
                break;
            }
            // Quadratic ease-in: at t=0.15, r is 0.25, so the motion speeds up toward the centre.
            float r = t / tim;
            r = r * r;
            m_LetterSprite.transform.localPosition = Vector3.Slerp(m_StartPos, Vector3.zero, r);
            m_LetterShadowSprite.transform.localPosition = Vector3.Slerp(m_StartPos * 0.5f, Vector3.zero, r);
            m_LetterShadowSprite.alpha = r * 0.2f;
            yield return null;
        }
        // The loop exits before r reaches 1, so the final pose is set explicitly.
        m_LetterSprite.transform.localPosition = Vector3.zero;
        m_LetterShadowSprite.transform.localPosition = Vector3.zero;
        m_LetterShadowSprite.alpha = 0.2f;
    }

    public void OpenLetterEffect()
    {
        StartCoroutine(LetterOpenEffectCoroutine());
    }

    IEnumerator LetterOpenEffectCoroutine()
    {
        Quaternion startQ = this.gameObject.transform.localRotation;
        Vector3 startP = this.gameObject.transform.localPosition;
        m_LightParticle.gameObject.SetActive(true);
        float tim = 0.3f;
        float t = 0;
        while (true)
        {
            t += Time.deltaTime;
            if (t >= tim)
            {
                break;
            }
            float r = t / tim;
            // These three steps make the curve 1-(1-x)², an ease-out: x=0.5 gives r=0.75.
            r = 1 - r;
            r = r * r;
            r = 1 - r;
            this.gameObject.transform.localPosition = Vector3.Slerp(startP, Vector3.zero, r);
            this.gameObject.transform.localRotation = Quaternion.Slerp(startQ, Quaternion.identity, r);
            // The letter doubles in size while the whole object returns to the centre, untilts,
            // and its shadow fades.
            m_LetterSprite.transform.localScale = Vector3.Slerp(Vector3.one, new Vector3(2, 2, 2), r);
            m_LetterShadowSprite.alpha = (1 - r) * 0.2f;
            yield return null;
        }
        this.gameObject.transform.localPosition = Vector3.zero;
        this.gameObject.transform.localRotation = Quaternion.identity;
        m_LetterShadowSprite.alpha = 0;

        tim = 0.2f;
        t = 0;
        while (true)
        {
            t += Time.deltaTime;
            if (t >= tim)
            {
                break;
            }
            float r = t / tim;
            // Adds up to 0.1 of jitter. Vector3.Slerp clamps t to [0,1], so overshooting r holds
            // the end scale of 1.5.
            r += Random.value * 0.1f;
            m_LetterSprite.transform.localScale = Vector3.Slerp(new Vector3(2, 2, 2), new Vector3(1.5f, 1.5f, 1.5f), r);
            yield return null;
        }
        // The card appears only after the letter has shrunk back to 1.5.
        m_UnitCard.gameObject.SetActive(true);

        tim = 0.4f;
        t = 0;
        while (true)
        {
            t += Time.deltaTime;
            if (t >= tim)
            {
                break;
            }
            // Jitters the scale within 1.45–1.55 for 0.4 seconds.
            float scale = 1.5f + (Random.value - 0.5f) * 0.1f;
            m_LetterSprite.transform.localScale = new Vector3(scale, scale, scale);
            yield return null;
        }
        tim = 0.3f;
        t = 0;
        while (true)
        {
            t += Time.deltaTime;
            if (t >= tim)
            {
                break;
            }
            float r = t / tim;
            r = 1 - r;
            r = r * r;
            r = 1 - r;
            // Ease-out growth from 2 to 3 while the letter's alpha falls toward zero.
            m_LetterSprite.transform.localScale = Vector3.Slerp(new Vector3(2, 2, 2), new Vector3(3, 3, 3), r);
            m_LetterSprite.alpha = (1 - r);
            yield return null;
        }
        m_LightParticle.gameObject.SetActive(false);
    }
}
