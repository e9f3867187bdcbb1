/*
 * Has no members; CSTransitAnimation adds it to the transition camera.
 */
using UnityEngine;

public class CSVignetteAndChromaticAberrationEditorImageEffects : MonoBehaviour
{
}
