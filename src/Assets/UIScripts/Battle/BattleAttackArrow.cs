/*
 * Moves the arrow sprite in a repeating half-second sawtooth from 15 units below to just under 15
 * above, and exposes its tint.
 */
using UnityEngine;

public class BattleAttackArrow : MonoBehaviour
{
	[SerializeField]
	private UISprite m_ArrowSprite;

	public Color Color
	{
		get { return m_ArrowSprite.color;}
		set	{ m_ArrowSprite.color = value;}
	}


	void Start () 
	{
		
	}
	
	void Update () 
	{
		float x = Time.time;
		float MAXTIME = 0.5f;
		x = x % MAXTIME;
		x = x / MAXTIME;
		x -= 0.5f;
		m_ArrowSprite.transform.localPosition = new Vector3 (0, x * 30, 0);

	}
}
