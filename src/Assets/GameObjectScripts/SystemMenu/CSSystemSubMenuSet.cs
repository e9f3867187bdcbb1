/*
 * Builds the sub menu's frame from ID 14001 and places the button object inside it. The buttons
 * are parented under the frame's first element and shifted by that element's position, so they
 * line up with wherever the frame was created.
 */
using UnityEngine;
using System.Collections.Generic;









using System.Xml.Serialization;

public class CSSystemSubMenuSet : CSObject
{
	public CSSystemSubMenuSet(List<int> systemSubMenuSetGameObjectIDList) : base(systemSubMenuSetGameObjectIDList)
	{
		this.mSystemSubMenuObject = new CSSystemSubMenuObject();
		this.mSystemSubMenuObject.CreateParentChildRelationship(this.mGameObjectInfoList[0]);
		// Each button is translated by the first element's world position, which places it
		// relative to the frame rather than the world origin.
		foreach(KeyValuePair<int,GameObjectInfo> pair in this.mSystemSubMenuObject.mGameObjectInfoDic)
		{
			this.TranslatePosition(pair.Value,new Vector3(this.mGameObjectInfoList[0].mGameObject.transform.position.x,this.mGameObjectInfoList[0].mGameObject.transform.position.y,this.mGameObjectInfoList[0].mGameObject.transform.position.z));
		} 
	} 

	public static List<int> mSystemSubMenuSetGameObjectIDList = new List<int>{	14001};
	private static Dictionary<int,List<int>> mSystemSubMenuSetGameObjectPosList = new Dictionary<int,List<int>>
	{
		{ 14001, new List<int>{	14001}},

	};

	public CSSystemSubMenuObject mSystemSubMenuObject{get; set;}

}
