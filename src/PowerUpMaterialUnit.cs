/*
 * Animates a unit icon that flies outward, pauses, shows an effect and then spirals back into the
 * centre. Setup sets the icon, and also the direction and delay that the Effect coroutine reads as
 * it runs; OnEnable starts that coroutine.
 */
using System.Collections;
using UnityEngine;

public class PowerUpMaterialUnit : MonoBehaviour
{
    [SerializeField]
    private UISprite m_Sprite;
    [SerializeField]
    private GameObject m_Effect;

    private Vector3 m_Dir;
    private float m_Delay;

    /// <summary>
    /// Effect reads m_Dir on its first frame, so call Setup before the object is enabled.
    /// </summary>
    public void Setup(uint id, Vector3 dir, float delay)
    {
        this.m_Sprite.atlas = App.Instance.GetUnitIconAtlasFromID(id);
        this.m_Sprite.spriteName = id + "_21";
        m_Dir = dir;
        m_Delay = delay;
    }

    void OnEnable()
    {
        StartCoroutine(Effect());
    }

    IEnumerator Effect()
    {
        //　画面外に消す.
        float distance = 500;
        float tim = 0.5f;
        float t = 0;
        while (true)
        {
            if (tim <= t)
            {
                t = tim;
            }

            // Ease-out cubic: at t = 0.25 s, a = 1 − 0.5³ = 0.875, so the icon sits 437.5 units
            // along m_Dir.
            float a = t / tim;
            a = 1 - a;
            a = a * a * a;
            a = (1 - a);

            this.transform.localPosition = m_Dir * a * distance;

            if (tim <= t)
            {
                break;
            }
            t += Time.deltaTime;
            yield return null;
        }

        yield return new WaitForSeconds(1f);

        this.m_Effect.gameObject.SetActive(true);

        yield return new WaitForSeconds(m_Delay);

        //　旋回する.
        SoundManager.PlaySE("武器生成素材IN");

        tim = 1.0f;
        t = 0;
        while (true)
        {
            if (tim <= t)
            {
                t = tim;
            }

            float a = t / tim;
            a = 1 - a;
            a = a * a;
            a = (1 - a);

            // Makes two full turns in one second while the radius shrinks as (1 − t)²·500; at t =
            // 0.5 the icon has turned 360° and sits 125 units from the centre.
            float rot = t * 720;
            Vector3 dir = Quaternion.AngleAxis(-rot, Vector3.forward) * m_Dir;

            this.transform.localPosition = dir * (1 - a) * distance;

            if (tim <= t)
            {
                break;
            }
            t += Time.deltaTime;
            yield return null;
        }
    }
}
