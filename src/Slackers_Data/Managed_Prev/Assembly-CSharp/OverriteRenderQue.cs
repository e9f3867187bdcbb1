/*
 * Each frame forces one render queue onto the particle and NGUI widget materials of this object
 * and its descendants, and sets widget depth to the same value. Recursion stops at any child with
 * its own OverriteRenderQue, which handles that subtree itself.
 */
using UnityEngine;

// 子オブジェクトのレンダーキューすべてに適応させる
public class OverriteRenderQue : MonoBehaviour {

	// 設定したいレンダーキュー
	[SerializeField] int RenderQue = 3000;

	// Update is called once per frame
	void Update () 
	{
		OverriteRenderQueSetting( this.transform , this.RenderQue );
	}

	void OverriteRenderQueSetting( Transform t ,int que )
	{
		ParticleSystemRenderer pR = t.GetComponent<ParticleSystemRenderer>();
		if (pR != null) {
			pR.material.renderQueue = que;
		}

		UIWidget widget = t.GetComponent<UIWidget>();
		if(widget != null){
			if(widget.material){
				widget.material.renderQueue = que;
				widget.depth = que;
			}
		}

		for (int i = 0; i < t.transform.childCount; ++i) {
			Transform child =  t.GetChild(i);
			if( child.GetComponent<OverriteRenderQue>() != null ){
				continue;
			}
			OverriteRenderQueSetting(child,que);
		}
	}
}
