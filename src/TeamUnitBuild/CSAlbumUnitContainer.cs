/*
 * Wraps one album unit. The base class builds the container's objects from the given IDs. Then a
 * CSAlbumUnit is created from the unit IDs and parented under the container's first object, and
 * each of its objects is passed to TranslatePosition with the container root's world position plus
 * an offset.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSAlbumUnitContainer : CSObject {
	//初期値
	public static List<int> mAlbumUnitContainerGameObjectIDList = new List<int>(){513001};
	
	// -------------------------------------------------------------------
	public  CSAlbumUnit mAlbumUnitObject {get; set;}
	
	//BaseObject-PatternTable
	private Dictionary<int, List<int>> mAlbumUnitContainerGameObjectPosList = new Dictionary<int, List<int>>{
		{1303001, new List<int>()},
	};
	
	// -------------------------------------------------------------------
	public CSAlbumUnitContainer(List<int> unitContainerGameObjectIDList, List<int> unitGameObjectIDList, UnitBaseInfo unitBaseInfo) : base(unitContainerGameObjectIDList) {
		//コンテナの配下にあるUnitのPrefabのインスタンスを生成,格納
		mAlbumUnitObject = new CSAlbumUnit(unitGameObjectIDList);
		//コンテナの親子付け
		mAlbumUnitObject.CreateParentChildRelationship(mGameObjectInfoList[0]);
		
		//コンテナの配下にある初期生成したPrefabをシーン上のPos位置に移動
		Vector3 addPosition = new Vector3(0, 0, 0);
		// With the offset at zero, each unit object is moved to the container root's world
		// position.
		foreach(KeyValuePair<int, GameObjectInfo> unitPair in mAlbumUnitObject.mGameObjectInfoDic) {
			TranslatePosition(unitPair.Value, new Vector3(
				(addPosition.x + mGameObjectInfoList[0].mGameObject.transform.position.x),
				(addPosition.y + mGameObjectInfoList[0].mGameObject.transform.position.y),
				(addPosition.z + mGameObjectInfoList[0].mGameObject.transform.position.z)
			));
		}
	}
}
