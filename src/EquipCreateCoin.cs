/*
 * Animates a coin in two phases once its object is enabled. It eases out along a direction, waits,
 * shows an effect object, waits the set delay and plays a sound. It then spirals back to the local
 * origin, with Setup supplying the sprite, direction and delay.
 */
using UnityEngine;
using System.Collections;

public class EquipCreateCoin : MonoBehaviour
{
    [SerializeField]
    private UISprite m_Sprite = null;
    [SerializeField]
    private GameObject m_Effect = null;

    private Vector3 m_Dir = Vector3.zero;

    private float m_Delay = 0.0f;

    public void Setup(Define.ATTRIBUTE attr, Vector3 dir, float delay)
    {
        string[] na = new string[] { "home_chara_zoku_fire", "home_chara_zoku_green",
        "home_chara_zoku_tuti", "home_chara_zoku_mizu", "home_chara_zoku_hikari", "home_chara_zoku_yami" };

        // The index is the attribute's integer value, so the six entries must follow the enum
        // order, and a value outside 0 to 5 throws.
        m_Sprite.spriteName = na[(int)attr];
        m_Dir = dir;
        m_Delay = delay;
    }

    private void OnEnable()
    {
        StartCoroutine(Effect());
    }

    private IEnumerator Effect()
    {
        float distance = 500.0f;

        float tim = 0.5f;
        float t = 0;
        while (true)
        {
            if (t >= tim)
            {
                t = tim;
            }

            // This is a cubic ease-out, 1-(1-t/0.5)^3: at t=0.25 par is 0.875, which places the
            // coin 437.5 units out. Clamping t makes the last frame land exactly at 500 before the
            // break.
            float par = t / tim;
            par = 1 - par;
            par = par * par * par;
            par = 1.0f - par;

            transform.localPosition = m_Dir * par * distance;

            if (t >= tim)
            {
                break;
            }

            t += Time.deltaTime;

            yield return null;
        }

        yield return new WaitForSeconds(1.0f);

        m_Effect.gameObject.SetActive(true);

        yield return new WaitForSeconds(m_Delay);

        SoundManager.PlaySE("武器生成素材IN");

        tim = 1.0f;
        t = 0;
        while (true)
        {
            if (t >= tim)
            {
                t = tim;
            }

            float par = t / tim;
            par = 1 - par;
            par = par * par;
            par = 1.0f - par;

            // The coin makes two full turns in one second while its radius shrinks as (1-t)^2*500,
            // so at t=0.5 it is 125 units out after 360 degrees.
            float rot = t * 360 * 2;
            Vector3 dir = Quaternion.AngleAxis(-rot, Vector3.forward) * m_Dir;

            transform.localPosition = dir * (1 - par) * distance;

            if (t >= tim)
            {
                break;
            }

            t += Time.deltaTime;

            yield return null;
        }
    }
}
