/*
 * Creates a damage popup: a new game object gets a PopupDamageGen set up with the string, the
 * prefab loaded once from Resources, a size factor of 0.8 and a character width of 0.25, and the
 * popup is started.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ダメージポップアップ演出クラス
/// </summary>
/// <remarks>旧CommonScreenAnimation使う用</remarks>
public class PopupDamage
{
    /// <summary>
    /// ダメージ演出をGenerateするクラス
    /// </summary>
    public PopupDamageGen mPopupDamageGen;

    /// <summary>
    /// ダメージ演出オブジェクト
    /// </summary>
    private static GameObject mPopupTextObject = Resources.Load("FontAnimeBase") as GameObject;

    /// <summary>
    /// ダメージ演出を表示するメソッド
    /// </summary>
    public void CreatePopupDamage(string damageValue, Vector3 Position)
    {
        GameObject gameObjectNew = new GameObject();
        mPopupDamageGen = gameObjectNew.AddComponent<PopupDamageGen>();
        mPopupDamageGen.PopupString = damageValue;
        mPopupDamageGen.mPopupTextSize = 0.8f;
        mPopupDamageGen.PopupTextObject = mPopupTextObject;
        mPopupDamageGen.PopupTextWidth = 0.25f;
        // Moves the start left by half the total width so the text sits around Position; e.g.
        // "120" gives 3 × 0.25 / 2 = 0.375.
        mPopupDamageGen.PopupPosition = Position - new Vector3(mPopupDamageGen.PopupTextWidth * damageValue.Length / 2.0f, 0.0f, 0.0f);
        mPopupDamageGen.Popup();
    }
}
