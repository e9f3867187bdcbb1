// Stand-in for NGUI's widgets and panels (UIRect, UIWidget, UISprite, UITexture, UILabel, UIPanel, UIAtlas): they keep what is set; no rendering.
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public abstract class UIRect : MonoBehaviour
{
	[field: SerializeField] public virtual float alpha { get; set; } = 1f;
}

public class UIWidget : UIRect
{
	[SerializeField] Color mColor = Color.white;
	[SerializeField] Material mMaterial;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	[field: SerializeField] public int width { get; set; } = 100;
	[field: SerializeField] public int height { get; set; } = 100;
	[field: SerializeField] public int depth { get; set; }
	public virtual Material material { get { return mMaterial; } set { mMaterial = value; } }
}

public abstract class UIBasicSprite : UIWidget { }

public class UISprite : UIBasicSprite
{
	// typed Object so that, as in Unity, Instantiate copies it but no atlas is made up for an empty field
	[SerializeField] Object mAtlas;
	public UIAtlas atlas { get { return mAtlas as UIAtlas; } set { mAtlas = value; } }
	[field: SerializeField] public string spriteName { get; set; }
	public override Material material { get { return atlas != null ? atlas.spriteMaterial : null; } }
}

public class UITexture : UIBasicSprite
{
	[field: SerializeField] public Texture mainTexture { get; set; }
}

public class UILabel : UIWidget
{
	[field: SerializeField] public string text { get; set; } = "";
	[field: SerializeField] public Color effectColor { get; set; } = Color.black;
	public void ProcessText() { }
}

[System.Serializable]
public class UISpriteData
{
	public string name;
}

public class UIAtlas : MonoBehaviour
{
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

	// an atlas prefab always holds its material
	[field: SerializeField] public Material spriteMaterial { get; set; } = new Material((Shader)null);
	public List<UISpriteData> spriteList { get { return mSprites; } set { mSprites = value; } }

	public BetterList<string> GetListOfSprites()
	{
		var list = new BetterList<string>();
		foreach (var s in mSprites) list.Add(s.name);
		return list;
	}
}

public class UIPanel : UIRect
{
	[field: SerializeField] public int depth { get; set; }
	// NGUI's default clip region: 300 x 200 around the panel's origin
	[field: SerializeField] public Vector4 baseClipRegion { get; set; } = new Vector4(0f, 0f, 300f, 200f);
	[field: SerializeField] public Vector2 clipOffset { get; set; }
	public Vector4 finalClipRegion { get { var r = baseClipRegion; return new Vector4(r.x + clipOffset.x, r.y + clipOffset.y, r.z, r.w); } }
	public float height { get { return baseClipRegion.w; } }

	// bottom-left, top-left, top-right, bottom-right of the clip region, in world space
	public Vector3[] worldCorners
	{
		get
		{
			var r = finalClipRegion;
			float x0 = r.x - r.z * 0.5f, y0 = r.y - r.w * 0.5f, x1 = x0 + r.z, y1 = y0 + r.w;
			return new[] { World(x0, y0), World(x0, y1), World(x1, y1), World(x1, y0) };
		}
	}

	Vector3 World(float x, float y)
	{
		Transform t = transform;
		Vector3 s = t.lossyScale;
		return t.position + t.rotation * new Vector3(x * s.x, y * s.y, 0f);
	}
}
