/*
 * Drives the special-point gauge. SpCount and MaxSpCount are clamped setters fed from outside, and
 * every frame Update clips the SP panel to show the filled fraction. Update also keeps the charge
 * effect on only while the count equals the maximum.
 */
using UnityEngine;

public class BattleSpPanel : MonoBehaviour {
   //==========================================================================
   //インスペクタ設定メンバ変数.

   /// <summary>
   //SP回復画像
   /// </summary>
   [SerializeField] private UISprite m_SPSprite;
   //SPパネル
   [SerializeField] private UIPanel m_SPPanel;
   //武器画像
   [SerializeField] private UISprite m_WeponSprite;
   //エネルギーチャージエフェクト
   [SerializeField] private GameObject m_EffectObject;

   /// <summary>
   /// SP最大値（チャージが必要な総量）
   /// </summary>
   private int m_MaxSpCount;

   /// <summary>
   /// SPカウント（現在のチャージ量）
   /// </summary>
   private int m_SpCount;

   /// <summary>
   //パネル最大値
   /// </summary>
   private float m_MaxHeight;

   //==========================================================================
   //表示設定色情報

   [SerializeField] private Color[] m_Color = new Color[2];

   public int SpCount
   {
      get { return m_SpCount;  }
      set
      {
         // The value is clamped to 0..MaxSpCount, so MaxSpCount should be set first. For example,
         // with a maximum of 10, setting 15 stores 10.
         m_SpCount = value;

         if (m_SpCount < 0)
         {
            m_SpCount = 0;
         }
            
         if (m_SpCount > m_MaxSpCount)
         {
            m_SpCount = m_MaxSpCount;    
         }
      }
   }
   /// <summary>
   /// スペシャルメーターの最大値を取得設定をする。
   /// </summary>
   public int MaxSpCount
   {
      get { return m_MaxSpCount; }
      set
      {
         m_MaxSpCount = value;

         if (m_MaxSpCount < 0)
         {
            m_MaxSpCount = 0;
         }
      }
   }

   public UISprite WeponSprite
   {
      get { return m_WeponSprite; }
   }

   private void Awake()
   {

   }

   private void Start()
   {
      if (m_MaxSpCount == 0)
      {

      }
   }

   private void Update()
   {
      //ゲージの最大数を取得してないときの処理
      if(m_MaxSpCount == 0)
      {
         // With no maximum, the panel gets the same offset as a zero fill: one full panel height
         // down.
         m_SPPanel.clipOffset = new Vector2(0, -m_SPPanel.height);
      }
      else
      {
         if(m_SpCount == m_MaxSpCount)
         {
            //エフェクトオブジェクトが動いてなかったら実行
            if (!m_EffectObject.activeSelf)
            {
               m_EffectObject.SetActive(true);
            }
         }
         else
         {
            //エフェクトオブジェクトが動いてたら実行
            if (m_EffectObject.activeSelf)
            {
               m_EffectObject.SetActive(false);
            }
         }

         // The clip offset slides down by the unfilled share of the panel height. For example, 4
         // of 10 with a height of 200 gives an offset of -120.
         m_SPPanel.clipOffset = new Vector2(0, -(1f - (float)m_SpCount / (float)m_MaxSpCount) * m_SPPanel.height);
      }
   }
}
