/*
 * Packs many small textures into one atlas texture with a material and a UV rectangle per image,
 * and points plane meshes at one of those rectangles. CreateAtlas picks image names by atlas type:
 * unit-pack and ADV names are built from CSBaseParam image tables, and the others come from the
 * given texture info. It loads the images from files or an asset bundle, packs them, and writes
 * each name's atlas index back into the texture info. Static helpers build atlases lazily into
 * CSBaseParam caches keyed by atlas type, chapter or unit number, and SetTexture applies the
 * material and rewritten UVs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
///
/// テクスチャアトラスクラス
/// アトラスの画像はアセットバンドル"Atlas_<AtlasType>"(CreateAtlasFlag時はResourcesの"Atlas/<画像名>")から読み込む
///
/// </summary>

public class CSAtlas
{
	// 画面ごとの背景画像名(レイアウトのGT.background行)
	public static Dictionary<TransitionID, string> mBackGroundDic = new Dictionary<TransitionID, string>();

	/// <summary>
	/// Static so the bundle callback can append to it; each CreateAtlas call replaces it.
	/// </summary>
	private static List<Texture2D> mLoadTextureList;
	/// <summary>
	/// Plane UVs read once and reused for every SetTexture.
	/// </summary>
	private static Vector2[] mPlaneUV;

	public Texture2D mAtlasTexture;
	public Rect[] mUVS;
	public Material mMaterial;
	public string mBackgroundImageName;
	public string mADVDetailImageName;

	// アトラス生成
	//	・textureInfo	アトラスに入れるテクスチャ情報(unitPack/advは空で渡し、ここで登録する)
	//	・key			unitPack:"unit/00001/00001"、adv:チャプターID
	public void CreateAtlas(Dictionary<string, TextureInfo> textureInfo, AtlasType atlasType, string key, bool makeNoLongerReadable)
	{
		// The order of this list is the order of the atlas indices assigned after packing.
		List<string> textureNameList = new List<string>();
		if (atlasType == AtlasType.unitPack)
		{
			// ユニットの画像(UnitDetailImageInfoの"uid_x_x")
			string uid = int.Parse(key.Substring(key.LastIndexOf("/") + 1)).ToString();
			foreach (string imageName in CSBaseParam.mUnitDetailImageInfo.Keys)
			{
				if (imageName.StartsWith(uid + "_")) { textureNameList.Add(key + imageName.Substring(uid.Length)); }
			}
		}
		else if (atlasType == AtlasType.adv)
		{
			// チャプターに登場するユニットのADV画像(UnitADVImageInfoの"uid_3_x")
			if (CSBaseParam.mScenarioTextureInfo.ContainsKey(int.Parse(key)))
			{
				// The key parses to a chapter ID; a chapter with no entry yields no names and an
				// atlas with no images.
				foreach (ScenarioTextureInfo stInfo in CSBaseParam.mScenarioTextureInfo[int.Parse(key)])
				{
					foreach (string imageName in CSBaseParam.mUnitADVImageInfo.Keys)
					{
						// For example, mUID 12 with image "12_3_0" gives "adv/00012_3_0".
						if (imageName.StartsWith(stInfo.mUID + "_")) { textureNameList.Add("adv/" + stInfo.mUID.ToString("D5") + imageName.Substring(stInfo.mUID.ToString().Length)); }
					}
				}
			}
		}
		else
		{
			foreach (TextureInfo tInfo in textureInfo.Values)
			{
				if (tInfo.mAtlasType == atlasType) { textureNameList.Add(tInfo.mFileName); }
			}
		}

		// テクスチャ読み込み
		mLoadTextureList = new List<Texture2D>();
		// CreateAtlasFlag loads each PNG by path; otherwise the images come from the bundle named
		// after the atlas type, such as "Atlas_adv".
		if (CSBaseParam.CreateAtlasFlag)
		{
			foreach (string textureName in textureNameList)
			{
				mLoadTextureList.Add(CSFile.ImageLoadRequest("Atlas/" + textureName + ".png"));
			}
		}
		else
		{
			Dictionary<string, Func<AssetBundle, string, int>> loadDic = new Dictionary<string, Func<AssetBundle, string, int>>();
			foreach (string textureName in textureNameList)
			{
				loadDic[textureName] = CallbackLoadTexture;
			}
			// Packing follows right after this call, so the callbacks must have run by the time it
			// returns. Indices are assigned below in textureNameList order, which assumes the
			// textures arrive in that order.
			CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>().CachingSyncLoadRequest("Atlas_" + atlasType, 1, loadDic);
		}

		// パッキング(レスポンス用に末尾へ空のUVを1つ足す)
		mAtlasTexture = new Texture2D(0, 0);
		// PackTextures returns one rectangle in 0–1 UV space per input texture, in input order,
		// and scales images down when they do not fit.
		Rect[] rects = mAtlasTexture.PackTextures(mLoadTextureList.ToArray(), CSGameObject.mAtlasPadding, 4096, makeNoLongerReadable);
		// The extra last entry is an all-zero Rect at index rects.Length.
		mUVS = new Rect[rects.Length + 1];
		rects.CopyTo(mUVS, 0);
		for (int i = 0; i < textureNameList.Count; i++)
		{
			// Unit-pack and ADV callers pass an empty dictionary, so their entries are created
			// here; entries that already exist only get their index updated.
			if (!textureInfo.ContainsKey(textureNameList[i]))
			{
				textureInfo[textureNameList[i]] = new TextureInfo() { mFileName = textureNameList[i], mAtlasType = atlasType };
			}
			textureInfo[textureNameList[i]].mAtlasIndex = i;
		}
		mMaterial = new Material(CSGameObject.mDefaultShader);
		mMaterial.mainTexture = mAtlasTexture;
	}

	private static int CallbackLoadTexture(AssetBundle assetBundle, string assetName)
	{
		mLoadTextureList.Add(assetBundle.LoadAsset(Path.GetFileNameWithoutExtension(assetName)) as Texture2D);
		return 1;
	}

	// デバッグ時はキャッシュ済みの画像を消してResourcesから作り直す
	public static void CreateAtlasDebug()
	{
		foreach (string textureName in CSBaseParam.mTextureInfo.Keys)
		{
			CSFile.FileDelete("Atlas/" + textureName + ".png");
		}
	}

	// テクスチャ情報にあるアトラスと文字のキャッシュを作成
	public static IEnumerator PreCreateCache()
	{
		// One atlas is built per distinct atlas type, with a frame yielded after each so the work
		// is spread out; the key passed is only used by unit-pack and ADV atlases.
		foreach (TextureInfo tInfo in CSBaseParam.mTextureInfo.Values)
		{
			if (!CSBaseParam.mAtlasList.ContainsKey(tInfo.mAtlasType))
			{
				CSBaseParam.mAtlasList[tInfo.mAtlasType] = new CSAtlas();
				CSBaseParam.mAtlasList[tInfo.mAtlasType].CreateAtlas(CSBaseParam.mTextureInfo, tInfo.mAtlasType, tInfo.mAtlasType.ToString(), false);
				yield return null;
			}
		}

		// 全角ひらがな、全角カタカナ、半角英数、・、→、：、%
		string characters = "・→：%ー";
		for (char c = '\u3041'; c <= '\u3096'; c++) { characters += c; }
		for (char c = '\u30A1'; c <= '\u30FA'; c++) { characters += c; }
		for (char c = ' '; c <= '~'; c++) { characters += c; }
		// Renders these glyphs into the font texture ahead of time, so later text does not have to
		// add them.
		CSTextGameObject.mFont.RequestCharactersInTexture(characters);
	}

	// テクスチャ(システム等のアトラス)を差し替える
	public static void UpdateTexture(GameObjectInfo gameObjectInfo, string fileName)
	{
		// The file must be in mTextureInfo and its type's atlas must already exist, for example
		// from PreCreateCache, or the lookup throws.
		TextureInfo tInfo = CSBaseParam.mTextureInfo[fileName];
		SetTexture(gameObjectInfo, CSBaseParam.mAtlasList[tInfo.mAtlasType], tInfo.mAtlasIndex, fileName);
	}

	// ADV画像("adv/00001_3_0")に差し替える(チャプターのアトラスが無ければ作成)
	public static void UpdateADVTexture(GameObjectInfo gameObjectInfo, string fileName)
	{
		// One atlas per chapter; chapter 7 gives key "adv007". The chapter comes from the last
		// selected map chapter, not from fileName.
		string textureKey = "adv" + CSMapChapter.mLastSelectedMapChapterID.ToString("d3");
		if (!CSBaseParam.mADVAtlasList.ContainsKey(textureKey))
		{
			CSBaseParam.mAdvTextureInfo[textureKey] = new Dictionary<string, TextureInfo>();
			CSBaseParam.mADVAtlasList[textureKey] = new CSAtlas();
			CSBaseParam.mADVAtlasList[textureKey].CreateAtlas(CSBaseParam.mAdvTextureInfo[textureKey], AtlasType.adv, CSMapChapter.mLastSelectedMapChapterID.ToString(), false);
		}
		// fileName must be one of that chapter's ADV images, or the lookup throws.
		SetTexture(gameObjectInfo, CSBaseParam.mADVAtlasList[textureKey], CSBaseParam.mAdvTextureInfo[textureKey][fileName].mAtlasIndex, fileName);
	}

	// ユニット画像("unit/00001/00001_1_1")に差し替える(ユニットのアトラスが無ければ作成)
	public static void UpdateUnitPackTexture(GameObjectInfo gameObjectInfo, string fileName)
	{
		// For "unit/00001/00001_1_1", the five characters after the last '/' give "00001"; unit
		// numbers of 0 or less leave the object unchanged.
		string unitNumber = fileName.Substring(fileName.LastIndexOf("/") + 1, 5);
		if (int.Parse(unitNumber) <= 0)
		{
			return;
		}
		if (!CSBaseParam.mUnitPackAtlasList.ContainsKey(unitNumber))
		{
			CSBaseParam.mUnitPackTextureInfo[unitNumber] = new Dictionary<string, TextureInfo>();
			CSBaseParam.mUnitPackAtlasList[unitNumber] = new CSAtlas();
			CSBaseParam.mUnitPackAtlasList[unitNumber].CreateAtlas(CSBaseParam.mUnitPackTextureInfo[unitNumber], AtlasType.unitPack, "unit/" + unitNumber + "/" + unitNumber, false);
		}
		SetTexture(gameObjectInfo, CSBaseParam.mUnitPackAtlasList[unitNumber], CSBaseParam.mUnitPackTextureInfo[unitNumber][fileName].mAtlasIndex, fileName);
	}

	// ユニットのアトラスを解放する(次に使う時に作り直す)
	public static void UpdateUnitPackAtlasList()
	{
		// Destroys each atlas texture and clears both caches, so the next UpdateUnitPackTexture
		// rebuilds what it needs.
		foreach (CSAtlas atlas in CSBaseParam.mUnitPackAtlasList.Values)
		{
			UnityEngine.Object.Destroy(atlas.mAtlasTexture);
		}
		CSBaseParam.mUnitPackAtlasList.Clear();
		CSBaseParam.mUnitPackTextureInfo.Clear();
	}

	// マテリアルとuvを反映(uvはCSGameObject.CreatePrimitiveと同じ計算)
	private static void SetTexture(GameObjectInfo gameObjectInfo, CSAtlas atlas, int atlasIndex, string fileName)
	{
		// A throwaway plane supplies the default UV layout once.
		if (mPlaneUV == null)
		{
			GameObject plane = GameObject.CreatePrimitive(PrimitiveType.Plane);
			mPlaneUV = plane.GetComponent<MeshFilter>().mesh.uv;
			GameObject.Destroy(plane);
		}

		Rect uv = atlas.mUVS[atlasIndex];
		Vector2[] replaceVertecies = new Vector2[mPlaneUV.Length];
		for (int i = 0; i < mPlaneUV.Length; i++)
		{
			// Each 0–1 plane UV is mapped into the image's rectangle. With rect x 0.5, y 0, width
			// 0.25, height 0.5, the corner (1,1) becomes (0.75,0.5).
			replaceVertecies[i] = new Vector2(mPlaneUV[i].x * uv.width + uv.x, mPlaneUV[i].y * uv.height + uv.y);
		}
		// Reading MeshFilter.mesh gives this object its own mesh instance, so other objects
		// sharing the mesh keep their UVs.
		gameObjectInfo.mGameObject.GetComponent<MeshFilter>().mesh.uv = replaceVertecies;
		gameObjectInfo.mGameObject.GetComponent<Renderer>().sharedMaterial = atlas.mMaterial;
		gameObjectInfo.mFileName = fileName;
	}
}
