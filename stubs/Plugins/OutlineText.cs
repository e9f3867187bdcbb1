// Stand-in for OutlineText (Unity-wiki TextMesh outline component): keeps its settings; no rendering.
using UnityEngine;

public class OutlineText : MonoBehaviour
{
	public float size = 1f;
	public Color outlineColor = Color.black;
}
