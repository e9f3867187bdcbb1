/*
 * Colours the mesh, stores the glow sprite's authored alpha as its maximum, hides the glow and
 * records the home position, all in Start. The instance marked m_IsFirst fades its glow in once
 * after a delay and skips Update. Every other instance, in each frame, fades its glow by its
 * ground distance from the camera and pushes itself sideways away from the camera as the camera
 * nears its depth.
 */
using UnityEngine;
using System.Collections;

public class ScoutGirls : MonoBehaviour
{
    [SerializeField]
    private Color       m_Color;
    [SerializeField]
    private bool        m_IsFirst;
    [SerializeField]
    private float       m_StartSecond = 3.0f;
    [SerializeField]
    private Camera      m_TargetCamera;

    private UISprite    m_GlowSprite;
    private Vector3     m_HomePos;
    /// <summary>
    /// This is the glow sprite's alpha from the scene, read before it is hidden and used as the
    /// peak value.
    /// </summary>
    private float       m_Alpha;

    /// <summary>
    /// 開始時処理
    /// </summary>
    void Start()
    {
        // マテリアルの色をセットし、光スプライトを準備する
        MeshRenderer renderer = GetComponent<MeshRenderer>();
        Material mat = renderer.material;
        mat.color = m_Color;
        m_GlowSprite = GetComponentInChildren<UISprite>();
        m_Alpha = m_GlowSprite.alpha;
        m_GlowSprite.alpha = 0.0f;
        m_HomePos = transform.position;

        StartCoroutine(EffectCoroutine());
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    void Update()
    {
        if (m_IsFirst)
        {
            return;
        }

        // カメラとの距離に応じて光スプライトのα値変更
        Vector3 camPos = m_TargetCamera.transform.position;
        Vector3 objPos = transform.position;
        // Zeroing y measures the distance on the ground plane only.
        camPos.y = objPos.y = 0.0f;
        float distance = Vector3.Distance(camPos, objPos);
        // Up to 2 units away the glow is at full m_Alpha, and it fades out linearly by 7 units.
        // For example, 4.5 gives la_a 0.5, so the glow is at half alpha.
        float la_a = (distance - 2.0f) / 5.0f;
        if (la_a < 1.0f)
        {
            if (la_a < 0.0f)
            {
                la_a = 0.0f;
            }
            m_GlowSprite.alpha = (1.0f - la_a) * m_Alpha;
        }
        else
        {
            m_GlowSprite.alpha = 0.0f;
        }

        // With x also zeroed, this distance is along z only.
        camPos.x = objPos.x = 0.0f;
        distance = Vector3.Distance(camPos, objPos);
        float ea = distance / 2.0f;
        if (ea < 1.0f)
        {
            // Within 2 units on z, the object moves up to 0.2 units on x toward the side away from
            // the camera. At a z distance of 1, ea is 0.5, so it moves half of that, 0.1.
            Vector3 target = m_HomePos + ((transform.position.x < m_TargetCamera.transform.position.x) ? new Vector3(-0.2f, 0.0f, 0.0f) : new Vector3(0.2f, 0.0f, 0.0f));
            transform.position = Vector3.Lerp(m_HomePos, target, 1.0f - ea);
        }
        else
        {
            transform.position = m_HomePos;
        }
    }

    /// <summary>
    /// 光演出
    /// </summary>
    IEnumerator EffectCoroutine()
    {
        if (m_IsFirst)
        {
            yield return new WaitForSeconds(m_StartSecond);

            float t = 0.0f;
            float et = 0.2f;
            while (true)
            {
                t += Time.deltaTime;
                if (t > et)
                {
                    break;
                }
                m_GlowSprite.alpha = (t / et) * m_Alpha;
                yield return null;
            }

            // After the 0.2-second ramp the alpha is set to a fixed 0.8, not to m_Alpha.
            m_GlowSprite.alpha = 0.8f;
        }
        else
        {
            yield return null;
        }
    }
}
