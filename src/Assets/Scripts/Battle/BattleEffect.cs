using UnityEngine;

/// <summary>
/// 戦闘で使うエフェクトを管理するクラス
/// </summary>
public class BattleEffect : MonoBehaviour {

    /// <summary>
    /// 攻撃範囲
    /// </summary>
    public enum AttackRange{

        /// <summary>
        /// 近距離
        /// </summary>
        ShortRange,

        /// <summary>
        /// 遠距離
        /// </summary>
        LongRange,
    }

    /// <summary>
    /// 攻撃エフェクトパラメータ
    /// </summary>
    [System.Serializable]
    public struct AttackEffectParam
    {
        /// <summary>
        /// エフェクトの名前
        /// </summary>
        public string name;

        /// <summary>
        /// エフェクト
        /// </summary>
        public GameObject effect;

        /// <summary>
        /// 弾道の飛行時間
        /// </summary>
        public float attackTime;

        /// <summary>
        /// SE
        /// </summary>
        public string se;

        /// <summary>
        /// ダメージを与える時間
        /// </summary>
        public float damageTime;

        /// <summary>
        /// 攻撃範囲
        /// </summary>
        public AttackRange range;
    }

    /// <summary>
    /// ダメージを受けた時のエフェクトのパラメータ
    /// </summary>
    [System.Serializable]
    public struct DamageEffectParam
    {
        /// <summary>
        /// エフェクトの名前
        /// </summary>
        public string name;

        /// <summary>
        /// エフェクト
        /// </summary>
        public GameObject effect;
    }

    /// <summary>
    /// スペシャルレイドの動きを決めるパラメータ
    /// </summary>
    public enum SpecialRotation
    {
        /// <summary>
        /// 向きは変更しない
        /// </summary>
        Identity,
        /// <summary>
        /// ターゲットの方を向く
        /// </summary>
        LookAt,
    }

    /// <summary>
    /// スペシャルレイドの範囲を決めるパラメータ
    /// </summary>
    public enum SpecialTargetArea
    {
        /// <summary>
        /// 一体
        /// </summary>
        Single,
        /// <summary>
        /// チーム
        /// </summary>
        Team,
        /// <summary>
        /// 戦場全体
        /// </summary>
        All
    }

    /// <summary>
    /// スペシャルレイドのエフェクトのパラメータ
    /// </summary>
    [System.Serializable]
    public struct SpecialEffectParam
    {
        /// <summary>
        /// エフェクトの名前
        /// </summary>
        public string name;

        /// <summary>
        /// 使うボーカロイドのIDの配列
        /// </summary>
        public int[] ids;

        /// <summary>
        /// エフェクト
        /// </summary>
        public GameObject effect;

        /// <summary>
        /// 処理範囲
        /// </summary>
        public SpecialTargetArea area;

        /// <summary>
        /// 回転方法
        /// </summary>
        public SpecialRotation rotation;

        /// <summary>
        /// SE
        /// </summary>
        public string se;
    }

    /// <summary>
    /// 色変えをするエフェクト
    /// </summary>
    [SerializeField]
    ParticleSystem[] m_ColorChangeParticles;

    /// <summary>
    /// 開始地点
    /// </summary>
    [HideInInspector]
    public Vector3 HomePos;

    /// <summary>
    /// ターゲット地点
    /// </summary>
    [HideInInspector]
    public Vector3 TargetPos;

    /// <summary>
    /// エフェクトパラメータ
    /// </summary>
    [HideInInspector]
    public AttackEffectParam AttackParam;

    /// <summary>
    /// 経過時間
    /// </summary>
    float m_Time;

    /// <summary>
    /// エフェクトの持続時間
    /// </summary>
    public float m_EffectTime = 5.0f;

    /// <summary>
    /// 到着時間（0の場合は範囲攻撃）
    /// </summary>
    [HideInInspector]
    public float MoveTime = 0.2f;

    /// <summary>
    /// 色変えをするエフェクトの配列
    /// </summary>
    public ParticleSystem[] ColorChangeParticles
    {
        get { return m_ColorChangeParticles; }
    }

    // Use this for initialization
    void Start () {
        m_Time = 0f;
	}
	
	// Update is called once per frame
	void Update () {
        // Progress from HomePos to TargetPos. With attackTime 0.4, after 0.1 seconds div is 0.25,
        // a quarter of the way.
        m_Time += Time.deltaTime;
        float div = 1f;
        // With an attack effect set, its attackTime replaces MoveTime every frame; otherwise
        // MoveTime keeps its own value.
        if (AttackParam.effect != null)
            MoveTime = AttackParam.attackTime;
        // A MoveTime of 0 or less leaves div at 1, so the effect sits on TargetPos from the first
        // frame.
        if (MoveTime > 0f)
            div = m_Time / MoveTime;
        if (div > 1f)
            div = 1f;
        transform.position = Vector3.Lerp(HomePos, TargetPos, div);
        // Skipped when both points match, because the look direction would be zero. Local up is
        // aimed along the flight line, then turned -90 degrees about Z.
        if(HomePos != TargetPos)
            transform.rotation = Quaternion.LookRotation(Vector3.forward, TargetPos - HomePos) * Quaternion.AngleAxis(-90f, Vector3.forward);
        // An m_EffectTime of 0 or less means the effect never destroys itself.
        if(m_EffectTime > 0f && m_Time >= m_EffectTime)
        {
            Destroy(this.gameObject);
        }
	}

    /// <summary>
    /// Runs before Start and on every re-enable, so a reused instance restarts its flight. The SE
    /// plays only for attack effects with an SE name set.
    /// </summary>
    void OnEnable()
    {
        m_Time = 0f;
        if (AttackParam.effect != null && !string.IsNullOrEmpty(AttackParam.se))
            SoundManager.PlaySE(AttackParam.se);
    }

    void PlayDamageSE()
    {
    }

    void OnDisable()
    {
        // Cancels any Invoke pending on this component so none fires while it is disabled or after
        // a later re-enable.
        CancelInvoke();
    }
}
