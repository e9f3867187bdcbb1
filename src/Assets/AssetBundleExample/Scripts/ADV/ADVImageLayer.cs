using UnityEngine;

/// <summary>
/// ADVシーン画像レイヤー
/// </summary>
public class ADVImageLayer : MonoBehaviour
{
	/// <summary>
	/// レイヤーの種類
	/// </summary>
	public enum ADVImageLayerType
	{
		BG,		// 背景
		IMAGE,	// 一枚絵
	}
}
