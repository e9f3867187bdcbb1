/*
 * Builds the user header frame from ID 111901 and places the header object inside it. The header's
 * parts are parented under the frame's first element, then offset by that element's position so
 * they follow the frame.
 */
using UnityEngine;
using System.Collections.Generic;









using System.Xml.Serialization;

public class CSSystemUserHeaderSet : CSObject
{
	public CSSystemUserHeaderSet(List<int> systemUserHeaderSetGameObjectIDList) : base(systemUserHeaderSetGameObjectIDList)
	{
		this.mSystemUserHeaderObject = new CSSystemUserHeaderObject();
		// Parenting happens before the position loop, and that loop reads mGameObjectInfoList[0],
		// so the base constructor must have created at least one element.
		this.mSystemUserHeaderObject.CreateParentChildRelationship(this.mGameObjectInfoList[0]);
		foreach(KeyValuePair<int,GameObjectInfo> pair in this.mSystemUserHeaderObject.mGameObjectInfoDic)
		{
			this.TranslatePosition(pair.Value,new Vector3(this.mGameObjectInfoList[0].mGameObject.transform.position.x,this.mGameObjectInfoList[0].mGameObject.transform.position.y,this.mGameObjectInfoList[0].mGameObject.transform.position.z));
		} 
	} 

	public static List<int> mSystemUserHeaderSetGameObjectIDList = new List<int>{	111901};
	private static Dictionary<int,List<int>> mSystemUserHeaderSetGameObjectPosList = new Dictionary<int,List<int>>
	{
		{ 111901, new List<int>{	11001}},

	};

	public CSSystemUserHeaderObject mSystemUserHeaderObject{get; set;}

}
