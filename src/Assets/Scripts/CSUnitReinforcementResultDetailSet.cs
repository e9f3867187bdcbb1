/*
 * Container set for the reinforcement result screen. It creates the
 * CSUnitReinforcementResultDetailObject, parents it under its root object, and passes each child
 * to TranslatePosition with an offset plus the root's world position.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSUnitReinforcementResultDetailSet : CSObject
{
	public static List<int> mUnitReinforcementResultDetailSetGameObjectIDList;
	/// <summary>
	/// Keyed by set object ID; the static constructor registers an empty list for 10199099, so the
	/// offset is zero.
	/// </summary>
	private static Dictionary<int, List<int>> mUnitReinforcementResultDetailSetGameObjectPosList;
	
	public CSUnitReinforcementResultDetailSet(List<int> unitReinforcementResultDetailSetGameObjectIDList) : base(unitReinforcementResultDetailSetGameObjectIDList)
	{
		mUnitReinforcementResultDetailObject = new CSUnitReinforcementResultDetailObject(CSBaseParam.mGameObjectIDDic[TransitionID.unitReinforcementResultDetail]);
		mUnitReinforcementResultDetailObject.CreateParentChildRelationship(mGameObjectInfoList[0]);
		
		Vector3 position;
		// A non-empty list would supply a GameObjectInfo ID whose stored position becomes the
		// offset.
		if(mUnitReinforcementResultDetailSetGameObjectPosList[unitReinforcementResultDetailSetGameObjectIDList[0]].Count > 0)
		{
			GameObjectInfo tmpGameObjectInfo = GameObjectInfo.GetGameObjectInfo(mUnitReinforcementResultDetailSetGameObjectPosList[unitReinforcementResultDetailSetGameObjectIDList[0]][0]);
			position = new Vector3(tmpGameObjectInfo.mPosX, tmpGameObjectInfo.mPosY, tmpGameObjectInfo.mPosZ);
		}
		else
		{
			position = new Vector3(0.0f,0.0f,0.0f);
		}
		// This runs after parenting, so each child uses the root's current world position.
		foreach(KeyValuePair<int, GameObjectInfo> item in mUnitReinforcementResultDetailObject.mGameObjectInfoDic)
		{
			TranslatePosition(item.Value, new Vector3(position.x + mGameObjectInfoList[0].mGameObject.transform.position.x, position.y + mGameObjectInfoList[0].mGameObject.transform.position.y, position.z + mGameObjectInfoList[0].mGameObject.transform.position.z));
		}
	}

	static CSUnitReinforcementResultDetailSet()
	{
		// The only ID in the list; the constructor uses its first entry as the key into the
		// position list.
		mUnitReinforcementResultDetailSetGameObjectIDList = new List<int>();
		mUnitReinforcementResultDetailSetGameObjectIDList.Add(10199099);
		
		mUnitReinforcementResultDetailSetGameObjectPosList = new Dictionary<int, List<int>>();
		mUnitReinforcementResultDetailSetGameObjectPosList.Add(10199099, new List<int>());
	}

    public CSUnitReinforcementResultDetailObject mUnitReinforcementResultDetailObject { get; set; }
}
