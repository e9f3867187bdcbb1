/*
 * Builds Sprites from atlas textures, using a centered pivot and pixel rects derived from
 * normalized atlas UV rects. Unit and system atlases are built on first request and stored in
 * CSBaseParam dictionaries. Background sprites are made either from a PNG file read from disk or
 * from a texture that a caching-load callback stores in a static field and the caller reads back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
///
/// Sprite拡張クラス
///
/// @version 1.0.0
/// @data 2013/05/01
///
/// </summary>

public class CSSprite
{
	/// <summary>
	/// Holds the texture produced by the latest CallBackCachingLoadPackTextures call, or null if
	/// that call found no asset.
	/// </summary>
	private static Texture2D mPackTexturesTemp;

	// アトラス配列からテクスチャを作成
	public static Sprite CreateSprite(CSAtlas atlas, string textureName, TextureInfo textureInfo)
	{
		Sprite sprite;

		// Pivot値を0.5,0.5に指定
		Vector2 size = new Vector2(0.5f, 0.5f);

		// The atlas UV rect is normalized, so it is multiplied by the texture size; a rect at
		// (0.5,0) of size 0.25 by 0.25 on a 1024 by 1024 atlas gives pixels (512,0,256,256).
		Rect uv = atlas.mUVS[textureInfo.mAtlasIndex];
		sprite = Sprite.Create(atlas.mAtlasTexture,
							   new Rect(uv.x * atlas.mAtlasTexture.width,
										uv.y * atlas.mAtlasTexture.height,
										uv.width * atlas.mAtlasTexture.width,
										uv.height * atlas.mAtlasTexture.height),
							   size);

		// 追加
		return sprite;
	}

	// ユニット画像読み込み用
	public static Sprite CreateUnitSprite(string textureName)
	{
		//パスからユニット名取得
		string unitNumber = textureName.Substring(textureName.LastIndexOf("/")+1, 5);
		if(int.Parse(unitNumber) <= 0)
		{
			return null;
		}

		// 辞書になければ作成する.
		if(CSBaseParam.mUnitPackAtlasList.ContainsKey(unitNumber) == false ||
		   CSBaseParam.mUnitPackTextureInfo.ContainsKey(unitNumber) == false ||
		   CSBaseParam.mUnitPackTextureInfo[unitNumber].ContainsKey(textureName) == false)
		{
			// 存在しない配列の場合は作成
			CSBaseParam.mUnitPackTextureInfo[unitNumber] = new Dictionary<string, TextureInfo>();
			CSBaseParam.mUnitPackAtlasList[unitNumber] = new CSAtlas();

			CSBaseParam.mUnitPackAtlasList[unitNumber].CreateAtlas(CSBaseParam.mUnitPackTextureInfo[unitNumber],
																   AtlasType.unitPack,
																   "unit/" + unitNumber + "/" + unitNumber,
																   false);
		}

		// 読み込みテクスチャ生成
		Rect[] uvs = CSBaseParam.mUnitPackAtlasList[unitNumber].mUVS;
		int textureCount = CSBaseParam.mUnitPackTextureInfo[unitNumber][textureName].mAtlasIndex;

		Vector2 original = new Vector2(CSBaseParam.mUnitPackAtlasList[unitNumber].mAtlasTexture.width, CSBaseParam.mUnitPackAtlasList[unitNumber].mAtlasTexture.height);

		// Pivot値を0.5,0.5に指定
		Vector2 size = new Vector2(0.5f, 0.5f);

		// 最後の引数でたまにglErrorが起きます
		Sprite sprite = Sprite.Create(CSBaseParam.mUnitPackAtlasList[unitNumber].mAtlasTexture,
										   new Rect(uvs[textureCount].x * original.x,
													uvs[textureCount].y * original.y,
													uvs[textureCount].width * original.x,
													uvs[textureCount].height * original.y),
										   size);
		sprite.name = sprite.texture.name;

		// 追加
		return sprite;
	}

	// コイン画像生成
	public static Sprite CreateCoinSprite(string textureName)
	{
		// The system atlas is built only the first time it is needed; textureName must already be
		// a key in mTextureInfo or the index lookup throws.
		if(CSBaseParam.mAtlasList.ContainsKey(AtlasType.system) == false)
		{
			// システムのアトラス作成
			CSBaseParam.mAtlasList[AtlasType.system] = new CSAtlas();
			CSBaseParam.mAtlasList[AtlasType.system].CreateAtlas(CSBaseParam.mTextureInfo,
																 AtlasType.system,
																 AtlasType.system.ToString(),
																 false);
		}

		// 読み込みテクスチャ生成
		Rect[] uvs = CSBaseParam.mAtlasList[AtlasType.system].mUVS;
		int textureCount = CSBaseParam.mTextureInfo[textureName].mAtlasIndex;

		Vector2 original = new Vector2(CSBaseParam.mAtlasList[AtlasType.system].mAtlasTexture.width, CSBaseParam.mAtlasList[AtlasType.system].mAtlasTexture.height);

		// Pivot値を0.5,0.5に指定
		Vector2 size = new Vector2(0.5f, 0.5f);

		// 最後の引数でたまにglErrorが起きます
		Sprite sprite = Sprite.Create(CSBaseParam.mAtlasList[AtlasType.system].mAtlasTexture,
										   new Rect(uvs[textureCount].x * original.x,
													uvs[textureCount].y * original.y,
													uvs[textureCount].width * original.x,
													uvs[textureCount].height * original.y),
										   size);
		sprite.name = sprite.texture.name;

		// 追加
		return sprite;
	}

	// 背景画像生成
	public static Sprite CreateBackgroundSprite(string textureName)
	{
		Texture2D texture;

		if(CSBaseParam.CreateAtlasFlag)
		{
			byte[] oneTexture = CSFile.FileRead("Atlas/" + textureName + ".png");
			texture = new Texture2D(0, 0);
			texture.filterMode = FilterMode.Point;
			texture.wrapMode = TextureWrapMode.Clamp;
			texture.LoadImage(oneTexture);
		}
		else
		{
			// キャッシングのために名称を決定する
			string bundleName = string.Empty;
			var fileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(textureName);
			string backGroundNumber;
			// A name of three characters or fewer uses its first character and a longer one uses
			// its third, followed by "00"; "ab3xx" gives "300" and a bundle name of
			// "Atlas_background_300".
			if(fileNameWithoutExtension.Length <= 3)
			{
				backGroundNumber = fileNameWithoutExtension.Substring(0, 1) + "00";
			}
			else
			{
				backGroundNumber = fileNameWithoutExtension.Substring(2, 1) + "00";
			}

			bundleName = "Atlas_background_" + backGroundNumber;

			var ccl = CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
			ccl.CachingSyncLoadRequest(bundleName, 1, new Dictionary<string, Func<AssetBundle, string, int>>(){{textureName + string.Empty, CallBackCachingLoadPackTextures}});

			// テクスチャ取得
			texture = mPackTexturesTemp;
		}

		// Pivot値を0.5,0.5に指定
		Vector2 sizePivot = new Vector2(0.5f, 0.5f);

		// 全体
		Sprite sprite = Sprite.Create(texture,
										   new Rect(0, 0, texture.width, texture.height),
										   sizePivot);
		sprite.name = sprite.texture.name;

		// 追加
		return sprite;
	}

	/// <summary>
	/// Loads the asset by its name without extension, then copies it as a point-filtered, clamped
	/// Texture2D. It returns 1 even when the asset is missing, in which case the static field is
	/// set to null.
	/// </summary>
	private static int CallBackCachingLoadPackTextures(AssetBundle assetBundle, string assetName)
	{
		var assetNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(assetName);
		var asset = assetBundle.LoadAsset(assetNameWithoutExtension);
		if(asset != null)
		{
			mPackTexturesTemp = UnityEngine.Object.Instantiate(asset) as Texture2D;
			mPackTexturesTemp.filterMode = FilterMode.Point;
			mPackTexturesTemp.wrapMode = TextureWrapMode.Clamp;
		}
		else
		{
			mPackTexturesTemp = null;
		}

		// ロードの終了を通知する. 0のときはロードのエラー
		return 1;
	}
}
