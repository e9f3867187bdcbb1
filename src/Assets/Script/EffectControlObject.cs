/*
 * Base MonoBehaviour whose virtual Awake, Effect, EndEffectCoroutine and EndEffect do nothing in
 * this class.
 */
using UnityEngine;
using System.Collections;

public class EffectControlObject : MonoBehaviour {

	public virtual void Awake()
	{
	}


	public virtual void Effect( float endTime )
	{
	}

	protected virtual IEnumerator EndEffectCoroutine( float endTime )
	{
		yield return null;
	}

	public virtual void EndEffect()
	{
	}
}
