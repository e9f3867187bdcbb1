using UnityEngine;

/// <summary>
/// 攻撃遅延時に出すテキストが書いてあるエフェクト
/// </summary>
public class BattleDelayEffectObject : MonoBehaviour {

    /// <summary>
    /// ラベル
    /// </summary>
    [SerializeField]
    private UILabel m_Label;

    /// <summary>
    /// 円のテクスチャ
    /// </summary>
    [SerializeField]
    private UITexture m_CircleTexture;

    /// <summary>
    /// テキスト
    /// </summary>
    public string Text
    {
        get { return m_Label.text; }
        set { m_Label.text = value; }
    }
    
    void Start () {
	}
	
	void Update () {
        // Scaled by deltaTime, so the circle turns 90 degrees per second, a full turn every 4
        // seconds.
        m_CircleTexture.transform.Rotate(Vector3.forward, 90 * Time.deltaTime);
	}
}
