/*
 * Scales a button up to m_TargetScale while pressed and back to (1,1,1) on release, each over the
 * button's duration. Disabling the button removes any leftover TweenScale and restores the scale
 * saved at OnEnable, so a hidden button does not stay mid-tween.
 */
using UnityEngine;

[RequireComponent(typeof (UIButton))]
public class TweenButtonScale : MonoBehaviour {
	
	[SerializeField]
	private Vector3 m_TargetScale = new Vector3(1.02f,1.02f,1.02f);

	private UIButton m_Button;	

	private Vector3 m_ScaleSav;

	// Use this for initialization
	void Start () {
		m_Button = GetComponent<UIButton> ();
	}
	
		
	void OnPress(bool isPress){

		if (isPress) {
			TweenScale.Begin(gameObject,m_Button.duration,m_TargetScale);
		}else {
			TweenScale.Begin(gameObject,m_Button.duration,new Vector3(1,1,1));
		}
		


	}

	void OnEnable(){
		m_ScaleSav = transform.localScale;
	}


	void OnDisable(){
		var tween = GetComponent<TweenScale> ();
		if (tween != null) {
			Destroy(tween);
			transform.localScale = m_ScaleSav;
		}

	}
}
