/*
 * While enabled, the main camera renders into a pooled 1440x1920 render texture that m_Texture
 * displays, instead of rendering to the screen. OnDisable undoes this by restoring the clear flags
 * saved in OnEnable and releasing the texture, so the two calls must stay paired.
 */
using UnityEngine;

public class SearchBattleEffect : MonoBehaviour
{
	[SerializeField]
	private Camera		m_MainCamera;

	[SerializeField]
	private Camera		m_EffectCamera;

	[SerializeField]
	private UITexture	m_Texture;


	private RenderTexture	m_RenderTex;
	private CameraClearFlags	m_ClearFlags;

	private void OnEnable()
	{
		m_RenderTex		=	RenderTexture.GetTemporary( 1440, 1920, 16, RenderTextureFormat.ARGB32 );
		m_MainCamera.targetTexture		=	m_RenderTex;

		m_ClearFlags	=	m_MainCamera.clearFlags;
		m_MainCamera.clearFlags			=	CameraClearFlags.SolidColor;

		m_Texture.mainTexture			=	m_RenderTex;
	}

	private void OnDisable()
	{
		m_MainCamera.targetTexture	=	null;
		m_MainCamera.clearFlags		=	m_ClearFlags;

		if( m_RenderTex != null )
		{
			RenderTexture.ReleaseTemporary( m_RenderTex );
			m_RenderTex				=	null;
		}
	}
}
