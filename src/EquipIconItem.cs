/*
 * Drives one icon in an equipment list. Awake caches the components, Setup repaints from the
 * assigned PlayData.EquipData at Start and on every SetEquipData call, and a press opens the
 * detail window for that data.
 */
using UnityEngine;

/// <summary>
/// 装備一覧のアイコンにつける奴
/// </summary>
[RequireComponent(typeof (BoxCollider2D))]
[RequireComponent(typeof (TweenButtonScale))]
[RequireComponent(typeof (UISprite))]
[RequireComponent(typeof (LongPressButton))]
[RequireComponent(typeof (UIButton))]
public class EquipIconItem : MonoBehaviour {

	private PlayData.EquipData m_EquipData;

	private BoxCollider2D m_Collider;
	private UISprite m_IconSprite;
	private UIButton m_Button;

	// Use this for initialization
	void Awake () {

		m_Collider = gameObject.GetComponent<BoxCollider2D> ();
		m_Button = gameObject.GetComponent<UIButton> ();
		m_IconSprite = gameObject.GetComponent<UISprite> ();

	}

	void Start(){
		Setup ();
	}

	//見た目をセットアップ
	private void Setup(){

		//表示するスキルのデータが無い場合
		if (m_EquipData == null) {
			// Without data the icon shows the empty sprite and its collider is turned off so it
			// cannot be pressed. If any component is missing, nothing visual changes.
			if (m_Button != null && m_IconSprite != null && m_Collider != null) {
				m_Button.normalSprite = "none_icon";
				m_Collider.enabled = false;

				m_IconSprite.spriteName = "none_icon";
			}

			return;
		}

		//アイコン参照をもってきておく
		if (m_Button != null && m_IconSprite != null && m_Collider != null) {
			string[] iconNames = Define.GetEquipIconNames ();

			// The equipment type's integer value indexes the icon name array, so that array's
			// order must follow the type enum.
			string iconName = iconNames [(int)m_EquipData.BaseEquip.Type];

			m_Button.normalSprite =iconName;
			m_Collider.enabled = true;
			m_IconSprite.spriteName = iconName;

		}

	}

	public void SetEquipData(PlayData.EquipData data){

		m_EquipData = data;
		Setup ();

	}

	public void OnPressed(){
		//装備の詳細ウィンドウを開く
		EquipDetailWindow window = Window.FindWindow<EquipDetailWindow>();
		window.SetEquipData (m_EquipData);
		window.Show ();
	}
}
