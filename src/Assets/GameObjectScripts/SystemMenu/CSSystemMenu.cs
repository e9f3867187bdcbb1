/*
 * Holds the shared base for system menu panels and the coroutine that builds every panel at load
 * time. Each panel's constructor makes one empty root object and an overlay camera, and the
 * panel's parts are parented under that root. Panels are kept in a static dictionary keyed by
 * SystemMenuID. The dictionary is filled one panel per frame, so it is only complete once
 * CreatemSystemMenuDic has run to its end. Subclasses implement View to show or hide their panel.
 */
using UnityEngine;
using System.Collections.Generic;









using System.Xml.Serialization;
using System.Collections;

public abstract class CSSystemMenu : CSObject
{
	public abstract void View(bool viewFlag);

	/// <summary>
	/// Builds the root holder with no-op actions, a fixed size and no text, then instantiates it
	/// through CSGameObject.InstantGameObjects.
	/// </summary>
	public CSSystemMenu(List<int> gameObjectIDList,string objectName) : base(gameObjectIDList)
	{
		this.mGameObjectInfo = new GameObjectInfo(GameObjectInfo.NullAction,GameObjectInfo.NullAction,GameObjectInfo.NullAction,GameObjectInfo.NullAction,"nullTexture",
		                                          GT.general,0.0f,0.0f,0.0f,mDefaultParentSize.x,mDefaultParentSize.y,0.0f,0.0f,0.0f,0.0f,0,0,0,0,0,
		                                          string.Empty,string.Empty,string.Empty,string.Empty,null,TextAnchor.UpperLeft);
		// ID 0 marks the root as a bare holder rather than an entry from the object ID tables.
		this.mGameObjectInfo.mGameObjectID = 0;
		
		List<GameObjectInfo> gameObjectInfo = new List<GameObjectInfo>();
		gameObjectInfo.Add(this.mGameObjectInfo);
		
		CSGameObject.InstantGameObjects(gameObjectInfo);
		// The root only groups children and never takes taps, so the tap target that
		// InstantGameObjects creates is destroyed, and the field is cleared so nothing touches the
		// destroyed object.
		GameObject.Destroy(this.mGameObjectInfo.mResponseGameObject);
		this.mGameObjectInfo.mResponseGameObject = null;
		this.mGameObjectInfo.mGameObject.name = objectName;
		
		// Runs after the root exists, because the camera and the listed parts are parented under
		// mGameObjectInfo.mGameObject.
		this.FixingSubCameraInit();
	}

	public static Dictionary<SystemMenuID, CSSystemMenu> mSystemMenuDic{get;set;}
	
	public GameObjectInfo mGameObjectInfo{get;  set;}
	public Camera mFixingSubCamera {get; set;}


	/// <summary>
	/// Toggles only the root; children keep their own active flags, so they show or hide along with
	/// it.
	/// </summary>
	public void SetActive(bool viewFlag)
	{
		this.mGameObjectInfo.mGameObject.SetActive(viewFlag);
	} 
	
	/// <summary>
	/// Also passes the flag to CSGameObject.SetActiveAll for the root's hierarchy, so children's
	/// own flags change as well, not just the root's.
	/// </summary>
	public void SetActiveAll(bool viewFlag)
	{
		this.mGameObjectInfo.mGameObject.SetActive(viewFlag);
		CSGameObject.SetActiveAll(this.mGameObjectInfo.mGameObject,viewFlag);
	}
	
	/// <summary>
	/// Creates an orthographic camera that matches the main camera's size, draws at depth 1 and
	/// clears only depth, so the panel is drawn over the main view without wiping it.
	/// </summary>
	private void FixingSubCameraInit()
	{
		Vector3 position = new Vector3(0,0,0);
		
		mFixingSubCamera = new GameObject().AddComponent<Camera>();
		this.mFixingSubCamera.name = "mFixingSubCameraObject";
		this.mFixingSubCamera.GetComponent<Camera>().orthographic = true;
		this.mFixingSubCamera.GetComponent<Camera>().orthographicSize = Camera.main.orthographicSize;
		this.mFixingSubCamera.depth = 1;
		this.mFixingSubCamera.rect = new Rect (0, 0, 1, 1); 
		this.mFixingSubCamera.transform.position = new Vector3(position.x,position.y,-10);
		this.mFixingSubCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth; 
		
		// Since position is zero, adding it leaves world positions unchanged; the loop only
		// reparents each part and its tap target under the root.
		foreach(GameObjectInfo gameObjectInfo in this.mGameObjectInfoList)
		{
			gameObjectInfo.mGameObject.transform.position = gameObjectInfo.mGameObject.transform.position + position;
			gameObjectInfo.mGameObject.transform.parent = this.mGameObjectInfo.mGameObject.transform;
			
			if(gameObjectInfo.mResponseGameObject != null)
			{
				gameObjectInfo.mResponseGameObject.transform.position = gameObjectInfo.mResponseGameObject.transform.position + position;
				gameObjectInfo.mResponseGameObject.transform.parent = this.mGameObjectInfo.mGameObject.transform;
			}
		}
		
		// The camera becomes a child of the root, so it moves and deactivates together with the
		// panel.
		this.mFixingSubCamera.transform.parent = this.mGameObjectInfo.mGameObject.transform;
	}

	/// <summary>
	/// Meant to run as a coroutine; each yield gives up one frame so the progress text can redraw
	/// between panel builds.
	/// </summary>
	public static IEnumerator CreatemSystemMenuDic()
	{
		string point = string.Empty;
		// Replaces any earlier dictionary, so panels from a previous run are no longer reachable
		// through it.
		mSystemMenuDic = new Dictionary<SystemMenuID, CSSystemMenu>();
		
		CSTextGameObject.UpdateText(CSVocadol.mProgressTextGameObjectInfo,"Loading"+point);
		yield return null;
		// After k panels are built, point holds k dots: the first frame shows "Loading", and the
		// last frame, after all seven panels, shows "Loading" followed by seven dots.
		point += ".";
		
		// Every panel is placed at (-50,0,0).
		mSystemMenuDic[SystemMenuID.mainHeader] = new CSSystemMainHeader(new Vector3(-50,0,0));
		
		CSTextGameObject.UpdateText(CSVocadol.mProgressTextGameObjectInfo,"Loading"+point);
		yield return null;
		point += ".";
		
		mSystemMenuDic[SystemMenuID.userHeader] = new CSSystemUserHeader(new Vector3(-50,0,0));
		
		CSTextGameObject.UpdateText(CSVocadol.mProgressTextGameObjectInfo,"Loading"+point);
		yield return null;
		point += ".";
		
		mSystemMenuDic[SystemMenuID.coinsHeader] = new CSSystemCoinsHeader(new Vector3(-50,0,0));
		
		CSTextGameObject.UpdateText(CSVocadol.mProgressTextGameObjectInfo,"Loading"+point);
		yield return null;
		point += ".";
		
		mSystemMenuDic[SystemMenuID.leftMenu] = new CSSystemLeftMenu(new Vector3(-50,0,0));
		
		CSTextGameObject.UpdateText(CSVocadol.mProgressTextGameObjectInfo,"Loading"+point);
		yield return null;
		point += ".";
		
		mSystemMenuDic[SystemMenuID.subMenu] = new CSSystemSubMenu(new Vector3(-50,0,0));
		
		CSTextGameObject.UpdateText(CSVocadol.mProgressTextGameObjectInfo,"Loading"+point);
		yield return null;
		point += ".";
		
		mSystemMenuDic[SystemMenuID.sort] = new CSSystemSort(new Vector3(-50,0,0));
		
		CSTextGameObject.UpdateText(CSVocadol.mProgressTextGameObjectInfo,"Loading"+point);
		yield return null;
		point += ".";
		
		mSystemMenuDic[SystemMenuID.areaTitle] = new CSSystemAreaTitle(new Vector3(-50,0,0));
		
		CSTextGameObject.UpdateText(CSVocadol.mProgressTextGameObjectInfo,"Loading"+point);
		yield return null;
	}
}
