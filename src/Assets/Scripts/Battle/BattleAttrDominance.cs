/*
 * Draws the attribute matchup display between a player team and an enemy team. Each living unit
 * gets an attribute icon, and each attack pairing gets a colored line quad with arrowheads whose
 * texture, color split and direction show which side has the attribute advantage. Show builds the
 * icons and activates the object, Hide destroys every instantiated icon, quad and arrowhead and
 * deactivates it, and Update runs in between. Each frame Update re-tracks icon positions, rebuilds
 * the list of Battle pairings from the teams' targets, and reuses pooled quads and arrowheads by
 * index, growing the pools as needed and hiding surplus entries.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 属性優劣システム
/// </summary>
public class BattleAttrDominance : MonoBehaviour {

    /// <summary>
    /// 攻撃を表すスプライト
    /// </summary>
    [SerializeField]
    UISprite m_AttrSprite;

    /// <summary>
    /// 攻撃表示用テクスチャー
    /// </summary>
    [SerializeField]
    Texture2D[] m_BaseArrowTextures;

    /// <summary>
    /// 線描画用クアッド
    /// </summary>
    [SerializeField]
    MeshRenderer m_ArrowQuad;

    /// <summary>
    /// プレイヤーのチーム情報
    /// </summary>
    BattleTeam m_PlayerTeam;

    /// <summary>
    /// 敵のチーム情報
    /// </summary>
    BattleTeam m_EnemyTeam;

    /// <summary>
    /// プレイヤーの属性アイコンのリスト
    /// </summary>
    UISprite[] m_PlayerAttrSprites;

    /// <summary>
    /// 敵の属性アイコンのリスト
    /// </summary>
    UISprite[] m_EnemyAttrSprites;

    /// <summary>
    /// 線描画用クアッドのリスト
    /// </summary>
    List<MeshRenderer> m_ArrowQuads = new List<MeshRenderer>();

    /// <summary>
    /// 矢印のリスト
    /// </summary>
    List<BattleAttackArrow> m_Arrows = new List<BattleAttackArrow>();

    /// <summary>
    /// 矢印
    /// </summary>
    [SerializeField]
    BattleAttackArrow m_AttackArrow;

    /// <summary>
    /// Deactivating the templates means every Instantiate copy starts inactive, and deactivating
    /// this object keeps Update from running before Show has set the teams and icon arrays.
    /// </summary>
    void Awake()
    {
        m_AttrSprite.gameObject.SetActive(false);
        m_ArrowQuad.gameObject.SetActive(false);
        m_AttackArrow.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }    

    /// <summary>
    /// Calling this again first tears down the previous display through Hide, so icons, quads and
    /// arrowheads are never duplicated.
    /// </summary>
    public void Show(BattleTeam playerTeam, BattleTeam enemyTeam)
    {
        Hide();
        // Indexed by the numeric value of the unit's attribute, so the entries must stay in the
        // same order as Define.ATTRIBUTE.
        string[] attrSprites =
        {
            "home_chara_zoku_fire",
            "home_chara_zoku_green",
            "home_chara_zoku_tuti",
            "home_chara_zoku_mizu",
            "home_chara_zoku_hikari",
            "home_chara_zoku_yami",
        };
        float targetHeight = 215f;
        // プレイヤーの情報をセット
        m_PlayerTeam = playerTeam;
        // The icon array is sized to the team's slot count and left null at empty or dead slots,
        // which Update and Hide rely on to skip them.
        m_PlayerAttrSprites = new UISprite[playerTeam.Units.Length];
        for (int i = 0; i < playerTeam.Units.Length; i++)
        {
            if (playerTeam.Units[i] == null || playerTeam.Units[i].UnitData.HP == 0)
                continue;
            if (m_AttrSprite.gameObject.activeSelf)
                m_AttrSprite.gameObject.SetActive(false);
            // The template was just made inactive, so the copy is created inactive and is only
            // enabled after it has been parented and positioned.
            UISprite spr = (UISprite)Instantiate(m_AttrSprite);
            spr.transform.SetParent(transform, false);
            spr.spriteName = attrSprites[(uint)playerTeam.Units[i].UnitData.BaseUnit.Attribute];
            // Takes the unit's x so the icon sits under it, and the template's y and z for the row
            // height.
            spr.transform.localPosition = new Vector3(playerTeam.Units[i].transform.localPosition.x, m_AttrSprite.transform.localPosition.y, m_AttrSprite.transform.localPosition.z);
            spr.gameObject.SetActive(true);
            m_PlayerAttrSprites[i] = spr;
        }

        // 敵の情報をセット
        m_EnemyTeam = enemyTeam;
        m_EnemyAttrSprites = new UISprite[enemyTeam.Units.Length];
        for (int i = 0; i < enemyTeam.Units.Length; i++)
        {
            if (enemyTeam.Units[i] == null || enemyTeam.Units[i].UnitData.HP == 0)
                continue;
            if (m_AttrSprite.gameObject.activeSelf)
                m_AttrSprite.gameObject.SetActive(false);
            UISprite spr = (UISprite)Instantiate(m_AttrSprite);
            spr.transform.SetParent(transform, false);
            spr.spriteName = attrSprites[(uint)enemyTeam.Units[i].UnitData.BaseUnit.Attribute];
            // Enemy icons use the negated template y, mirroring the player row across this
            // object's origin.
            spr.transform.localPosition = new Vector3(enemyTeam.Units[i].transform.localPosition.x, -m_AttrSprite.transform.localPosition.y, m_AttrSprite.transform.localPosition.z);
            spr.gameObject.SetActive(true);
            m_EnemyAttrSprites[i] = spr;
        }
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 表示を隠す
    /// </summary>
    public void Hide()
    {
        // Each array is nulled after its objects are destroyed, so a second Hide does nothing for
        // it; the pooled quads and arrowheads are destroyed too, so the first Update after Show
        // rebuilds them from scratch.
        if (m_PlayerAttrSprites != null)
        {
            for (int i = 0; i < m_PlayerAttrSprites.Length; i++)
            {
                if (m_PlayerAttrSprites[i] == null)
                    continue;
                Destroy(m_PlayerAttrSprites[i].gameObject);
            }
            m_PlayerAttrSprites = null;
        }

        if (m_EnemyAttrSprites != null)
        {
            for (int i = 0; i < m_EnemyAttrSprites.Length; i++)
            {
                if (m_EnemyAttrSprites[i] == null)
                    continue;
                Destroy(m_EnemyAttrSprites[i].gameObject);
            }
            m_EnemyAttrSprites = null;
        }

        for (int i = 0; i < m_ArrowQuads.Count; i++)
        {
            Destroy(m_ArrowQuads[i].gameObject);
        }
        m_ArrowQuads.Clear();

        for (int i = 0; i < m_Arrows.Count; i++)
        {
            Destroy(m_Arrows[i].gameObject);
        }
        m_Arrows.Clear();

        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update () {

        // 攻撃アイコンの位置合わせ
        for(int i = 0; i < m_PlayerTeam.Units.Length; i++)
        {
            // Icons exist only for units that were alive when Show ran. A unit that drops to zero
            // HP has its icon hidden but kept, and every remaining icon keeps following its unit's
            // current x.
            if (m_PlayerTeam.Units[i] == null || m_PlayerAttrSprites[i] == null)
                continue;
            if (m_PlayerTeam.Units[i].UnitData.HP == 0 &&
                m_PlayerAttrSprites[i].gameObject.activeSelf)
                m_PlayerAttrSprites[i].gameObject.SetActive(false);
            m_PlayerAttrSprites[i].transform.localPosition = new Vector3(
                m_PlayerTeam.Units[i].transform.localPosition.x,
                m_PlayerAttrSprites[i].transform.localPosition.y,
                m_PlayerAttrSprites[i].transform.localPosition.z);
        }

        for(int i = 0; i < m_EnemyTeam.Units.Length; i++)
        {
            if (m_EnemyTeam.Units[i] == null || m_EnemyAttrSprites[i] == null)
                continue;
            if (m_EnemyTeam.Units[i].UnitData.HP == 0 &&
                m_EnemyAttrSprites[i].gameObject.activeSelf)
                m_EnemyAttrSprites[i].gameObject.SetActive(false);
            m_EnemyAttrSprites[i].transform.localPosition = new Vector3(
                m_EnemyTeam.Units[i].transform.localPosition.x,
                m_EnemyAttrSprites[i].transform.localPosition.y,
                m_EnemyAttrSprites[i].transform.localPosition.z);
        }

        // 矢印の表示位置の計算
        List<Battle> battles = new List<Battle>();
        // Player attacks are collected first: one Battle for each living player unit that has an
        // icon and whose FindTarget result is not null.
        for (int i = 0; i < m_PlayerTeam.Units.Length; i++)
        {
            if (m_PlayerTeam.Units[i] == null || m_PlayerAttrSprites[i] == null)
                continue;
            if (m_PlayerTeam.Units[i].UnitData.HP <= 0)
                continue;
            BattleUnit enemy = m_PlayerTeam.FindTarget(m_PlayerTeam.Units[i], m_EnemyTeam);
            if (enemy == null)
                continue;
            battles.Add(new Battle(m_PlayerTeam.Units[i], enemy));
        }

        for (int i = 0; i < m_EnemyTeam.Units.Length; i++)
        {
            if (m_EnemyTeam.Units[i] == null || m_EnemyTeam.Units[i].UnitData.HP <= 0)
                continue;
            BattleUnit enemy = m_EnemyTeam.FindTarget(m_EnemyTeam.Units[i], m_PlayerTeam);
            if (enemy == null)
                continue;
            // An enemy attack on a player unit that is already attacking that same enemy is merged
            // into the existing Battle by setting both. A mutual pair then draws one line with
            // arrowheads at both ends instead of two lines.
            bool both = false;
            for(int j = 0; j < battles.Count; j++)
            {
                if(battles[j].offenceUnit == enemy &&
                    battles[j].diffenceUnit == m_EnemyTeam.Units[i])
                {
                    both = true;
                    battles[j].both = true;
                    break;
                }
            }
            if(!both)
                battles.Add(new Battle(m_EnemyTeam.Units[i], enemy));
        }

        for(int i = 0; i < battles.Count; i++)
        {
            Battle battle = battles[i];
            // Battle i uses quad i and arrowheads 2i and 2i+1. The pools only grow here, in step,
            // so those indexes stay valid.
            if(i >= m_ArrowQuads.Count)
            {
                // 矢印の線データの表示オブジェクトの追加処理
                if (m_ArrowQuad.gameObject.activeSelf)
                    m_ArrowQuad.gameObject.SetActive(false);
                MeshRenderer quad = (MeshRenderer)Instantiate(m_ArrowQuad);
                quad.transform.SetParent(transform, false);
                quad.gameObject.SetActive(true);
                // Reading material gives this renderer its own material instance, so the
                // per-battle texture and colors set below do not leak to other quads.
                quad.material.shader = Shader.Find("VOCADOL/AttrArrow");
                m_ArrowQuads.Add(quad);

                // 矢印の表示オブジェクトの追加処理（攻撃側用）
                if (m_AttackArrow.gameObject.activeSelf)
                    m_AttackArrow.gameObject.SetActive(false);
                BattleAttackArrow arrow = (BattleAttackArrow)Instantiate(m_AttackArrow);
                arrow.transform.SetParent(transform, false);
                arrow.gameObject.SetActive(true);
                m_Arrows.Add(arrow);

                // 矢印の表示オブジェクトの追加処理（防御側用）
                if (m_AttackArrow.gameObject.activeSelf)
                    m_AttackArrow.gameObject.SetActive(false);
                arrow = (BattleAttackArrow)Instantiate(m_AttackArrow);
                arrow.transform.SetParent(transform, false);
                arrow.gameObject.SetActive(true);
                m_Arrows.Add(arrow);
            }

            // After this swap, offence always holds the player unit's attribute and diffence the
            // enemy unit's, whichever side is attacking.
            Define.ATTRIBUTE offence = battle.offenceUnit.UnitData.BaseUnit.Attribute;
            Define.ATTRIBUTE diffence = battle.diffenceUnit.UnitData.BaseUnit.Attribute;
            if (battle.offenceUnit.IsEnemy)
            {
                diffence = battle.offenceUnit.UnitData.BaseUnit.Attribute;
                offence = battle.diffenceUnit.UnitData.BaseUnit.Attribute;
            }

            // div is the border between the two colors along the line; reverse marks the case
            // where the enemy's attribute has the advantage.
            bool reverse = false;
            Texture texture = null;
            float div = 0.5f;
            // Player advantage is when fire meets wind, wind meets soil, soil meets water, water
            // meets fire, or light or dark meets any of those four. It uses texture 1 with the
            // border at 0.8.
            if (offence == Define.ATTRIBUTE.FIRE && diffence == Define.ATTRIBUTE.WIND ||
                offence == Define.ATTRIBUTE.WIND && diffence == Define.ATTRIBUTE.SOIL ||
                offence == Define.ATTRIBUTE.SOIL && diffence == Define.ATTRIBUTE.WATER ||
                offence == Define.ATTRIBUTE.WATER && diffence == Define.ATTRIBUTE.FIRE ||
                (offence == Define.ATTRIBUTE.DARK || offence == Define.ATTRIBUTE.LIGHT) &&
                (diffence == Define.ATTRIBUTE.FIRE || diffence == Define.ATTRIBUTE.WIND || diffence == Define.ATTRIBUTE.SOIL || diffence == Define.ATTRIBUTE.WATER))
            {
                texture = m_BaseArrowTextures[1];
                div = 0.8f;
            }
            else if (offence == Define.ATTRIBUTE.DARK && diffence == Define.ATTRIBUTE.LIGHT)
            {
                texture = m_BaseArrowTextures[2];
            }
            else if (diffence == Define.ATTRIBUTE.FIRE && offence == Define.ATTRIBUTE.WIND ||
                    diffence == Define.ATTRIBUTE.WIND && offence == Define.ATTRIBUTE.SOIL ||
                    diffence == Define.ATTRIBUTE.SOIL && offence == Define.ATTRIBUTE.WATER ||
                    diffence == Define.ATTRIBUTE.WATER && offence == Define.ATTRIBUTE.FIRE ||
                    (diffence == Define.ATTRIBUTE.DARK || diffence == Define.ATTRIBUTE.LIGHT) &&
                    (offence == Define.ATTRIBUTE.FIRE || offence == Define.ATTRIBUTE.WIND || offence == Define.ATTRIBUTE.SOIL || offence == Define.ATTRIBUTE.WATER))
            {
                texture = m_BaseArrowTextures[1];
                div = 0.2f;
                reverse = true;
            }
            else
            {
                // Equal attributes and every other pairing use texture 0 with the 0.5 border.
                texture = m_BaseArrowTextures[0];
            }

            // An empty texture slot hides this battle's quad and both arrowheads instead of
            // drawing it.
            if(texture == null)
            {
                if (m_ArrowQuads[i].gameObject.activeSelf)
                    m_ArrowQuads[i].gameObject.SetActive(false);
                if (m_Arrows[i * 2].gameObject.activeSelf)
                    m_Arrows[i * 2].gameObject.SetActive(false);
                if (m_Arrows[i * 2 + 1].gameObject.activeSelf)
                    m_Arrows[i * 2 + 1].gameObject.SetActive(false);
            }
            else
            {
                // マテリアルのテクスチャと色を変更
                m_ArrowQuads[i].material.mainTexture = texture;
                // Positions get the same swap as the attributes, so offencePos is always the
                // player unit's side.
                Vector3 offencePos = battle.offenceUnit.transform.position;
                Vector3 diffencePos = battle.diffenceUnit.transform.position;
                if (battle.offenceUnit.IsEnemy)
                {
                    diffencePos = battle.offenceUnit.transform.position;
                    offencePos = battle.diffenceUnit.transform.position;
                }
                // Pins the ends to the icon rows: the player end at the template icon's world y,
                // the enemy end at that height mirrored about this object's y.
                offencePos.y = m_AttrSprite.transform.position.y;
                diffencePos.y = transform.position.y + (transform.position.y - m_AttrSprite.transform.position.y);
                // Line length is relative to the vertical gap between the rows, minus a small
                // margin. For example, a distance of 2.05 over a gap of 1 gives 2, so the quad's y
                // scale is 512.
                float length = (Vector3.Distance(offencePos, diffencePos) - 0.05f) / Mathf.Abs(offencePos.y - diffencePos.y);
                m_ArrowQuads[i].transform.localScale = new Vector3(128, length * 256, 1f);
                m_ArrowQuads[i].transform.position = Vector3.Lerp(offencePos, diffencePos, 0.5f);
                // Points the quad's up axis from the player end to the enemy end, with the quad
                // centered between them. A reversed battle turns it half a turn so the texture
                // runs from the enemy end.
                m_ArrowQuads[i].transform.rotation = Quaternion.LookRotation(Vector3.forward, diffencePos - offencePos);
                if (reverse)
                    m_ArrowQuads[i].transform.Rotate(Vector3.forward, 180);

                // c is the player attribute's color and d the enemy's; the arrowheads keep those
                // colors, while the line's colors are adjusted below.
                Color c = GetAttrColor(offence);
                Color d = GetAttrColor(diffence);
                m_Arrows[i * 2].Color = c;
                m_Arrows[i * 2 + 1].Color = d;
                // A one-way attack paints the whole line in the attacker's color, while a mutual
                // one keeps both colors, swapped when reversed. For example, player fire attacking
                // enemy wind alone gives red on both sides of the 0.8 border.
                if (battle.both)
                {
                    if (reverse)
                    {
                        Color t = c;
                        c = d;
                        d = t;
                    }
                }
                else if (!battle.offenceUnit.IsEnemy)
                {
                    d = c;
                }
                else
                {
                    c = d;
                }
                // For a reversed battle 0.2 becomes 0.8, the same value a player advantage uses,
                // with the quad turned around instead.
                if (reverse)
                {
                    div = 1f - div;
                }
                m_ArrowQuads[i].material.SetColor("_Color1", c);
                m_ArrowQuads[i].material.SetColor("_Color2", d);
                m_ArrowQuads[i].material.SetFloat("_Border", div);
                // Arrowhead 2i sits 0.1 short of the enemy end pointing toward it, and 2i+1 sits
                // 0.1 short of the player end pointing toward it.
                m_Arrows[i * 2].transform.position = diffencePos + (offencePos - diffencePos).normalized * 0.1f;
                m_Arrows[i * 2].transform.rotation = Quaternion.LookRotation(Vector3.forward, diffencePos - offencePos);
                m_Arrows[i * 2 + 1].transform.position = offencePos + (diffencePos - offencePos).normalized * 0.1f;
                m_Arrows[i * 2 + 1].transform.rotation = Quaternion.LookRotation(Vector3.forward, offencePos - diffencePos);
                // Mutual battles show both heads. A player attack shows only the head at the enemy
                // end, and an enemy attack only the head at the player end.
                if (battle.both)
                {
                    if (!m_Arrows[i * 2].gameObject.activeSelf)
                        m_Arrows[i * 2].gameObject.SetActive(true);
                    if (!m_Arrows[i * 2 + 1].gameObject.activeSelf)
                        m_Arrows[i * 2 + 1].gameObject.SetActive(true);
                }
                else if (!battle.offenceUnit.IsEnemy)
                {
                    if (!m_Arrows[i * 2].gameObject.activeSelf)
                        m_Arrows[i * 2].gameObject.SetActive(true);
                    if (m_Arrows[i * 2 + 1].gameObject.activeSelf)
                        m_Arrows[i * 2 + 1].gameObject.SetActive(false);
                }
                else
                {
                    if (m_Arrows[i * 2].gameObject.activeSelf)
                        m_Arrows[i * 2].gameObject.SetActive(false);
                    if (!m_Arrows[i * 2 + 1].gameObject.activeSelf)
                        m_Arrows[i * 2 + 1].gameObject.SetActive(true);
                }
                if (!m_ArrowQuads[i].gameObject.activeSelf)
                    m_ArrowQuads[i].gameObject.SetActive(true);
            }
        }

        // 不要な矢印を非表示にする
        for (int i = m_ArrowQuads.Count - 1; i >= battles.Count; i--)
        {
            if (m_ArrowQuads[i].gameObject.activeSelf)
                m_ArrowQuads[i].gameObject.SetActive(false);
            if (m_Arrows[i * 2].gameObject.activeSelf)
                m_Arrows[i * 2].gameObject.SetActive(false);
            if (m_Arrows[i * 2 + 1].gameObject.activeSelf)
                m_Arrows[i * 2 + 1].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Maps each attribute to its line and arrowhead color; any value not listed gives white.
    /// </summary>
    Color GetAttrColor(Define.ATTRIBUTE attr)
    {
        if (attr == Define.ATTRIBUTE.FIRE)
            return Color.red;
        if (attr == Define.ATTRIBUTE.WIND)
            return Color.green;
        if (attr == Define.ATTRIBUTE.SOIL)
            return new Color(0.7f, 0.5f, 0.00f);
        if (attr == Define.ATTRIBUTE.WATER)
            return Color.cyan;
        if (attr == Define.ATTRIBUTE.LIGHT)
            return new Color(1f, 1f, 0f);
        if (attr == Define.ATTRIBUTE.DARK)
            return new Color(0.5f, 0.2f, 0.1f);
        return Color.white;
    }

    /// <summary>
    /// 戦闘を表すクラス
    /// </summary>
    public class Battle
    {
        /// <summary>
        /// 攻撃側
        /// </summary>
        public BattleUnit offenceUnit;

        /// <summary>
        /// 防御側
        /// </summary>
        public BattleUnit diffenceUnit;

        /// <summary>
        /// 両方から攻撃
        /// </summary>
        public bool both;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="offence">攻撃側</param>
        /// <param name="diffence">防御側</param>
        public Battle(BattleUnit offence, BattleUnit diffence)
        {
            offenceUnit = offence;
            diffenceUnit = diffence;
            // both starts false and is set only by Update, when the defending unit attacks back.
            both = false;
        }
    }
}
