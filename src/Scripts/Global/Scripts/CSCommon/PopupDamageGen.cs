/*
 * Shows a string as a damage popup made of one text-mesh object per character, then removes it.
 * Popup starts the Execute coroutine, which places each character at PopupPosition, moved right by
 * PopupTextWidth for each character, scales it to the font size and adds a grey outline, waiting
 * 0.05 seconds between characters. It then polls each character's NumberTextScript until all
 * report IsFinish, waits ten more short steps, and destroys both the root holding the characters
 * and its own game object. The public fields must be set before Popup is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ダメージポップアップ演出をGenerateするクラス
/// </summary>
public class PopupDamageGen : MonoBehaviour
{
    /// <summary>
    /// 描画するターゲットキャンバス
    /// </summary>
    public GameObject TargetCanvas;
    
    /// <summary>
    /// ポップアップする文字列
    /// </summary>
    public string PopupString;
    
    /// <summary>
    /// ポップアップテキストプレハブ
    /// </summary>
    public GameObject PopupTextObject;
    
    /// <summary>
    /// ポップアップする位置
    /// </summary>
    public Vector3 PopupPosition;
    
    /// <summary>
    /// ポップアップテキスト幅
    /// </summary>
    public float PopupTextWidth;
    
    /// <summary>
    /// ポップアップテキストサイズ
    /// </summary>
    public float mPopupTextSize;

    /// <summary>
    /// ポップアップ開始
    /// </summary>
    public void Popup()
    {
        StartCoroutine(Execute());
    }

    /// <summary>
    /// ポップアップ実行
    /// </summary>
    private IEnumerator Execute()
    {
        var pos = this.PopupPosition;
        // Keeps each character's NumberTextScript so the end of the animation can be polled below.
        List<NumberTextScript> texts = new List<NumberTextScript>();
        GameObject root = new GameObject();
        root.name = "Damage(root)";

        // 文字列分だけポップアップ
        foreach (var s in this.PopupString)
        {
            GameObject obj = new GameObject();
            obj.name = "Damage(obj)";
            // Each character is placed at z = -11, keeping the running x and y.
            pos = new Vector3(pos.x, pos.y, -11.0f);
            obj.transform.position = pos;
            obj.transform.parent = root.transform;

            // キャンバスにインスタンス化
            var damageGameObject = (GameObject)Instantiate(this.PopupTextObject, pos, Quaternion.identity);
            damageGameObject.name = "Damage(" + s.ToString() + ")";
            damageGameObject.transform.parent = obj.transform;
            float fontSize = CSBaseParam.FONT_SIZE * mPopupTextSize;
            Vector3 lossScale = damageGameObject.transform.lossyScale;
            Vector3 localScale = damageGameObject.transform.localScale;
            // Dividing by lossyScale cancels the scale inherited from the parents on x and y, so
            // the world scale becomes fontSize; e.g. if FONT_SIZE were 1, a size factor of 0.8
            // would give a world scale of 0.8. The z scale is left as it was.
            damageGameObject.transform.localScale = new Vector3(localScale.x / lossScale.x * fontSize, localScale.y / lossScale.y * fontSize, localScale.z);
            damageGameObject.AddComponent(typeof(OutlineText));  // アウトライン付加コンポーネント
            // The outline thickness is one tenth of the font size.
            damageGameObject.GetComponent<OutlineText>().size = fontSize/10.0f;
            damageGameObject.GetComponent<OutlineText>().outlineColor = new Color(0.5f, 0.5f, 0.5f, 1);
            damageGameObject.GetComponent<TextMesh>().text = s.ToString();
            damageGameObject.GetComponent<TextMesh>().color = new Color(1.0f, 1.0f, 1.0f, 1);
            texts.Add(damageGameObject.GetComponent<NumberTextScript>());

            // 一文字おきにちょっとディレイをつける
            yield return new WaitForSeconds(0.05f);

            // 次の文字用にずらす
            pos.x += PopupTextWidth;
        }

        // ポップアップテキストが消えるのを待つ
        while (!texts.TrueForAll(t => t.IsFinish))
        {
            // Polls every 0.1 seconds; if any character never sets IsFinish, the coroutine never
            // reaches the cleanup below.
            yield return new WaitForSeconds(0.1f);
        }

        // 少し待つ
        int renderingIndex = 9;
        // Counts down from 9 to 0, which makes ten waits of 0.01 seconds each, and every yield
        // lasts at least one frame.
        while (renderingIndex >= 0)
        {
            yield return new WaitForSeconds(0.01f);
            renderingIndex--;
        }

        // 演出が終わったら削除しておく
        Destroy(root);
        // The root created above is not a child of this object, so it is destroyed on its own.
        Destroy(gameObject);
    }
}
