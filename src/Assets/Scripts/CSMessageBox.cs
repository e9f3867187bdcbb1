/*
 * Provides the abstract base for message boxes. Each instance owns a freshly instantiated root
 * GameObject and its own orthographic overlay camera parented to it, and subclasses attach their
 * content under that root. A static dictionary keyed by TransitionID holds the instances. It is
 * filled by the CreatemMessageBoxDic coroutine, which spreads creation across frames while
 * updating a loading label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class CSMessageBox : CSObject
{
    public static Dictionary<TransitionID, CSMessageBox> mMessageBoxDic { get; set; }
    public GameObjectInfo mGameObjectInfo { get; set; }
    public Camera mFixingSubCamera { get; set; }

    public CSMessageBox(List<int> gameObjectIDList, string objectName)
        : base(gameObjectIDList)
    {
        // The root is built with NullAction handlers, "nullTexture" and the default parent size,
        // and its ID is set to 0 right after.
        mGameObjectInfo = new GameObjectInfo(
            GameObjectInfo.NullAction, GameObjectInfo.NullAction, GameObjectInfo.NullAction, GameObjectInfo.NullAction,
            "nullTexture",
            GT.general,
            0f, 0f, 0f,
            CSObject.mDefaultParentSize.x, CSObject.mDefaultParentSize.y,
            0f, 0f, 0f, 0f,
            0, 0, 0, 0, 0, 
            string.Empty, string.Empty, string.Empty, string.Empty, null, TextAnchor.UpperLeft
        );
        mGameObjectInfo.mGameObjectID = 0;
        var listBuffer = new List<GameObjectInfo>() { mGameObjectInfo };
        CSGameObject.InstantGameObjects(listBuffer);
        // The root keeps no response object. Destroying it and nulling the reference means later
        // code sees null rather than a destroyed object.
        Object.Destroy(mGameObjectInfo.mResponseGameObject);
        mGameObjectInfo.mResponseGameObject = null;
        mGameObjectInfo.mGameObject.name = objectName;
        FixingSubCameraInit();
    }

    public void SetActive(bool viewFlag)
    {
        mGameObjectInfo.mGameObject.SetActive(viewFlag);
    }

    public void SetActiveAll(bool viewFlag)
    {
        mGameObjectInfo.mGameObject.SetActive(viewFlag);
        CSGameObject.SetActiveAll(mGameObjectInfo.mGameObject, viewFlag);
    }

    public abstract void View(bool viewFlag);

    /// <summary>
    /// Needs Camera.main to exist, because its orthographic size is copied so the overlay camera
    /// keeps the same scale.
    /// </summary>
    private void FixingSubCameraInit()
    {
        var changePosition = new Vector3(0, 0, 0);
        GameObject fixingSubCameraObject = new GameObject();
        mFixingSubCamera = fixingSubCameraObject.AddComponent<Camera>();
        mFixingSubCamera.name = "mFixingSubCameraObject";
        mFixingSubCamera.GetComponent<Camera>().orthographic = true;
        mFixingSubCamera.GetComponent<Camera>().orthographicSize = Camera.main.orthographicSize;

        // Depth 1 and Depth-only clearing make this camera draw after lower-depth cameras without
        // wiping their image, so the box overlays the scene.
        mFixingSubCamera.depth = 1f;
        mFixingSubCamera.rect = new Rect(0f, 0f, 1f, 1f);
        mFixingSubCamera.transform.position = new Vector3(changePosition.x, changePosition.y, -10f);
        mFixingSubCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
        // Reparents every object built from the constructor's ID list under the root. The
        // subclasses shown pass empty lists, so this loop does nothing for them, and the zero
        // changePosition leaves positions unchanged.
        foreach (var gameObjectInfo in mGameObjectInfoList) {
            gameObjectInfo.mGameObject.transform.position = gameObjectInfo.mGameObject.transform.position + changePosition;
            gameObjectInfo.mGameObject.transform.parent = mGameObjectInfo.mGameObject.transform;
            if (gameObjectInfo.mResponseGameObject != null) {
                gameObjectInfo.mResponseGameObject.transform.position = gameObjectInfo.mResponseGameObject.transform.position + changePosition;
                gameObjectInfo.mResponseGameObject.transform.parent = mGameObjectInfo.mGameObject.transform;
            }
        }
        // Parenting the camera to the root means that moving the box, for example to (200, 0, 0),
        // also moves its camera.
        mFixingSubCamera.transform.parent = mGameObjectInfo.mGameObject.transform;
    }

    /// <summary>
    /// Must be driven as a coroutine. Each yield hands control back for a frame so the loading
    /// label can redraw, and the dictionary is replaced on every run.
    /// </summary>
    public static IEnumerator CreatemMessageBoxDic()
    {
        string point = string.Empty;
        mMessageBoxDic = new Dictionary<TransitionID, CSMessageBox>();
        CSTextGameObject.UpdateText(CSVocadol.mProgressTextGameObjectInfo, "Loading" + point); yield return null; point += ".";
        // The general box is registered only after the first yield. Code that looks up
        // TransitionID.messageBox before then finds no entry.
        mMessageBoxDic[TransitionID.messageBox] = new CSGeneralMessageBox(new Vector3(200, 0, 0)); CSTextGameObject.UpdateText(CSVocadol.mProgressTextGameObjectInfo, "Loading" + point); yield return null;
    }
}
