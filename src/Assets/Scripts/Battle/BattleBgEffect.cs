/*
 * Each frame sends the serialized change-area value to this renderer's material, with time wrapped
 * by its _WaveCycle period.
 */
using UnityEngine;

public class BattleBgEffect : MonoBehaviour {

    [SerializeField]
    float m_ChangeAreaValue;

	void Start () {
	}
	
	void Update () {
        Material mat = GetComponent<Renderer>().material;

        float time = mat.GetFloat("_WaveCycle");
        mat.SetFloat("_ChangeArea", m_ChangeAreaValue);
        mat.SetFloat("_TimeValue", Time.time % time);
	}
}
