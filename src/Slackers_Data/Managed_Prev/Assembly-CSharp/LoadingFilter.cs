/*
 * Loading overlay whose sprite spins at 180 degrees per second while active; Show activates the
 * object and sets the shown flag, and Hide deactivates it and clears the flag.
 */
using UnityEngine;

public class LoadingFilter : MonoBehaviour
{
	[SerializeField] UISprite m_GuruGuruSprite;

	protected UISprite m_UISPrite = null;

	protected bool m_IsShowed = false;
	protected bool m_IsHided  = false;

	protected TweenAlpha m_TweenAlpha = null;


	public void Awake()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		// Spinning is skipped when no sprite is assigned.
		if(m_GuruGuruSprite != null)
		m_GuruGuruSprite.transform.Rotate(Vector3.forward * 180.0f * Time.deltaTime);
	}
	
	public virtual void Show()
	{
		this.gameObject.SetActive( true );
		OnShowed();
	}
	private void OnShowed()
	{
		m_IsShowed = true;
	}

	public virtual void Hide()
	{
		OnHided();
	}
	private void OnHided()
	{
		this.gameObject.SetActive( false );
		m_IsShowed = false;
	}
}
