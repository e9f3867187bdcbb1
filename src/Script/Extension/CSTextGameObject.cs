/*
 * Static helpers for TextMesh-based text. InitText waits for the font to load through CachingLoad,
 * then applies mFont and mFontMaterial to the progress text made before loading. InstantGameObject
 * builds an inactive text object from a GameObjectInfo, using those two fields as they are when it
 * runs. The UpdateText overloads change text, position, world-space size, anchor and color, and
 * ReplaceBreakCode turns <br> markers into line breaks or strips them.
 */
using System.Collections;
using UnityEngine;

/// <summary>
///
/// TextMesh拡張クラス(文字表示)
///
/// </summary>

public class CSTextGameObject
{
	public static Font mFont;
	public static Material mFontMaterial;

	// フォントの読み込み
	public static IEnumerator InitText()
	{
		MonoBehaviour mono = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
		CachingLoad cachingLoad = CSGameObject.mMainCameraGameObject.GetComponent<CachingLoad>();
		// The font and material are only read after this load coroutine finishes.
		yield return mono.StartCoroutine(cachingLoad.CachingLoadRequest("Font", 1, CSBaseParam.FONT_FILE_NAME, CachingLoad.CallbackFontLoadRequest));

		// 読み込み前に作成した文字(Loading)にも反映
		CSVocadol.mProgressTextGameObjectInfo.mGameObject.GetComponent<TextMesh>().font = mFont;
		CSVocadol.mProgressTextGameObjectInfo.mGameObject.GetComponent<Renderer>().sharedMaterial = mFontMaterial;
	}

	// 文字のGameObjectを生成する(非表示から始める)
	public static void InstantGameObject(GameObjectInfo gameObjectInfo)
	{
		GameObject textGameObject = new GameObject("Text(" + gameObjectInfo.mGameObjectID + ")");
		textGameObject.AddComponent<MeshRenderer>().sharedMaterial = mFontMaterial;
		TextMesh textMesh = textGameObject.AddComponent<TextMesh>();
		textMesh.font = mFont;
		textMesh.anchor = gameObjectInfo.mTextAnchor;
		if (gameObjectInfo.mColor.HasValue)
		{
			textMesh.color = gameObjectInfo.mColor.Value;
		}
		textMesh.text = gameObjectInfo.mMessage;

		textGameObject.transform.position = new Vector3(gameObjectInfo.mPosX, gameObjectInfo.mPosY, gameObjectInfo.mPosZ);
		// x and y scale are FONT_SIZE times mWidth, and z stays 1.
		textGameObject.transform.localScale = new Vector3(CSBaseParam.FONT_SIZE * gameObjectInfo.mWidth, CSBaseParam.FONT_SIZE * gameObjectInfo.mWidth, 1.0f);
		textGameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, gameObjectInfo.mAngle));

		// タップ等はCSFontで受ける
		textGameObject.AddComponent<CSFont>().mGameObjectInfo = gameObjectInfo;
		gameObjectInfo.mGameObject = textGameObject;

		// Created hidden; callers make it visible when needed.
		CSGameObject.SetActive(textGameObject, false);
	}

	// 文字の更新
	public static void UpdateText(GameObjectInfo gameObjectInfo, string text)
	{
		gameObjectInfo.mGameObject.GetComponent<TextMesh>().text = text;
	}

	// 文字・位置・大きさの更新
	public static void UpdateText(GameObjectInfo gameObjectInfo, string text, Vector3 position, float size)
	{
		// Keeps the current anchor and passes a null color, so the color is left unchanged.
		UpdateText(gameObjectInfo, text, position, size, gameObjectInfo.mGameObject.GetComponent<TextMesh>().anchor, null);
	}

	// 文字・位置・大きさ(ワールドでの大きさ)・アンカー・色の更新
	public static void UpdateText(GameObjectInfo gameObjectInfo, string text, Vector3 position, float size, TextAnchor textAnchor, Color? color)
	{
		Transform textTransform = gameObjectInfo.mGameObject.transform;
		textTransform.position = position;
		// local / lossy cancels the parents' scale, so the world size becomes size. With local 2,
		// lossy 4 and size 1, local becomes 0.5 and lossy becomes 1; z is kept.
		textTransform.localScale = new Vector3(textTransform.localScale.x / textTransform.lossyScale.x * size, textTransform.localScale.y / textTransform.lossyScale.y * size, textTransform.localScale.z);

		TextMesh textMesh = gameObjectInfo.mGameObject.GetComponent<TextMesh>();
		textMesh.anchor = textAnchor;
		if (color.HasValue)
		{
			textMesh.color = color.Value;
		}
		textMesh.text = text;
	}

	// 改行コード(<br>)を置き換える。breakFlagがtrueなら改行に、さらにchangeTextLength文字ごとに改行を入れる。falseなら取り除く
	public static string ReplaceBreakCode(string text, bool breakFlag, int changeTextLength)
	{
		if (text == null) { return null; }	// 空きの枠(名前無し)
		if (!breakFlag)
		{
			return text.Replace("<br>", string.Empty);
		}

		// Existing '\n' characters and <br> markers both split lines.
		string[] lines = text.Replace("<br>", "\n").Split('\n');
		for (int i = 0; i < lines.Length; i++)
		{
			// Expects changeTextLength above 0, and the step adds 1 for each inserted newline.
			// With 3 and "abcdefg", inserts at 3 and 7 give "abc\ndef\ng".
			for (int index = changeTextLength; index < lines[i].Length; index += changeTextLength + 1)
			{
				lines[i] = lines[i].Insert(index, "\n");
			}
		}
		return string.Join("\n", lines);
	}
}
