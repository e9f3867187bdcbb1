/*
 * Fixes the main camera to an orthographic 1920x1080 view at 100 pixels per unit, letterboxed or
 * pillarboxed to keep that ratio on any screen. CreateWallpaper places a quad of the same size
 * behind everything to catch taps, with all of its actions set to null actions.
 */
using UnityEngine;

/// <summary>
/// 画面(カメラ・壁紙)クラス
/// </summary>
public class CSView
{
    // メインカメラの表示領域(1920x1080、100ドット/単位)を画面中央に寄せる
    public static void SetCameraPos()
    {
        float targetAspect = 1920.0f / 1080.0f;
        float aspect = (float)Screen.width / Screen.height;
        Camera.main.orthographic = true;
        // A half height of 5.4 gives 10.8 units, which is 1080 pixels.
        Camera.main.orthographicSize = 5.4f;
        Camera.main.transform.position = new Vector3(0.0f, 0.0f, -10.0f);
        if (aspect > targetAspect)
        {
            // On a wider screen, for example 2400x1080, the ratio is 1.778 / 2.222 = 0.8, so x
            // starts at 0.1 and side bars fill the rest.
            Camera.main.rect = new Rect((1.0f - targetAspect / aspect) / 2.0f, 0.0f, targetAspect / aspect, 1.0f);
        }
        else
        {
            // On a taller screen the viewport is shrunk vertically and centred the same way.
            Camera.main.rect = new Rect(0.0f, (1.0f - aspect / targetAspect) / 2.0f, 1.0f, aspect / targetAspect);
        }
    }

    // 全画面の一番奥に壁紙(タップを受けるだけ)を置く
    public static void CreateWallpaper()
    {
        GameObjectInfo wallpaperInfo = new GameObjectInfo();
        wallpaperInfo.mGameObjectID = 0;
        wallpaperInfo.mTapAction = GameObjectInfo.NullAction;
        wallpaperInfo.mLongTapAction = GameObjectInfo.NullAction;
        wallpaperInfo.mFlickAction = GameObjectInfo.NullAction;
        wallpaperInfo.mWaitingAction = GameObjectInfo.NullAction;
        wallpaperInfo.mResponseType = GT.general;

        wallpaperInfo.mGameObject = GameObject.CreatePrimitive(PrimitiveType.Quad);
        wallpaperInfo.mGameObject.name = "Wallpaper";
        // z = 50 puts the quad far behind objects near z = 0, with the camera at z = -10.
        wallpaperInfo.mGameObject.transform.position = new Vector3(0.0f, 0.0f, 50.0f);
        // 19.2 by 10.8 units exactly covers the camera's 1920x1080 view.
        wallpaperInfo.mGameObject.transform.localScale = new Vector3(19.2f, 10.8f, 1.0f);
        wallpaperInfo.mGameObject.AddComponent<CSWallpaper>().mGameObjectInfo = wallpaperInfo;
    }
}
