/*
 * Tutorial page item that reparents itself at unit scale and shows a texture, setting its longer
 * side to 750.
 */
using UnityEngine;

public class TutorialItem : MonoBehaviour
{
	[SerializeField] private UITexture m_TutorialImageTexture;

	public void SetParent(Transform t)
	{
		gameObject.transform.SetParent(t);
		gameObject.transform.localScale = Vector3.one;
	}

	public void SetImageTexture(Texture tex)
	{
		m_TutorialImageTexture.mainTexture = tex;

		// Only the longer side is set; a square image gets both sides at 750.
		if( tex.height > tex.width)	//縦長画像
		{
			m_TutorialImageTexture.height = 750;
		}
		else if(tex.height < tex.width) //横長画像
		{
			m_TutorialImageTexture.width = 750;
		}
		else if(tex.height == tex.width) //正方形
		{
			m_TutorialImageTexture.height = 750;
			m_TutorialImageTexture.width = 750;
		}
	}
}
