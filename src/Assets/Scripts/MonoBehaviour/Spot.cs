/*
 * Fades the attached UISprite from transparent to opaque over m_ShowSec seconds every time the
 * object is enabled, then holds its alpha at 1.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スポットエフェクトのスクリプト
/// </summary>
public class Spot : MonoBehaviour
{
    [SerializeField]
    private float   m_ShowSec;

    /// <summary>
    /// オンにされた
    /// </summary>
    void OnEnable()
    {
        StartCoroutine(ShowCoroutine(m_ShowSec));
    }

    /// <summary>
    /// 演出コルーチン
    /// </summary>
    IEnumerator ShowCoroutine(float sec)
    {
        UISprite sp = GetComponent<UISprite>();
        sp.alpha = 0.0f;

        float t = 0.0f;
        while (true)
        {
            t += Time.deltaTime;
            // If sec is 0 or less, the first frame breaks out before any division and the alpha
            // jumps straight to 1.
            if (t > sec)
            {
                break;
            }
            float ratio = t / sec;

            sp.alpha = ratio;
            yield return null;
        }

        sp.alpha = 1.0f;
    }

}
