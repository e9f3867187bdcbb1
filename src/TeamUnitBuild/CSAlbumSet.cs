/*
 * Builds an album grid. For each of the ten positions listed for pattern 1 it creates an album
 * unit container holding an empty placeholder (UID 0) and parents it under this set's first
 * object. It then passes every object of that container to TranslatePosition with the slot's
 * stored position plus the set root's world position. albumSetGameObjectIDList[0] must be a key of
 * the pattern table, which only has key 1, or the Dictionary lookup throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSAlbumSet : CSObject {
	//初期値
	public static List<int> mAlbumSetAGameObjectIDList = new List<int>(){1};
	
	// -------------------------------------------------------------------
	public  List<CSAlbumUnitContainer> mAlbumUnitContainerList {get; set;}
	
	//BaseObject-PatternTable
	private Dictionary<int, List<int>> mAlbumSetGameObjectPosList = new Dictionary<int, List<int>>{
		{
			1, new List<int>(){
				1303011, 1303012, 1303013, 1303014, 1303015,
				1303016, 1303017, 1303018, 1303019, 1303020,
			}
		},
	};
	
	/// <summary>
	/// One placeholder per slot, each with UID 0 to mark it empty; capacity is taken from
	/// UnitBaseInfo.mGameObjectIDList but the number added equals the slot count.
	/// </summary>
	public List<UnitBaseInfo> mEmptyUnitBaseInfoList;
	
	// -------------------------------------------------------------------
	public CSAlbumSet(List<int> albumSetGameObjectIDList, List<int> unitContainerGameObjectIDList, List<int> unitGameObjectIDList) : base(null) {
		//basePattern 無し
		//addPattern 無し
		
		//UnitBaseInfo[]情報を生成。基本情報だけ登録。
		mEmptyUnitBaseInfoList = new List<UnitBaseInfo>(UnitBaseInfo.mGameObjectIDList.Length);
		//Emptyは簡易的にUIDを0に設定
		int unitMax = mAlbumSetGameObjectPosList[albumSetGameObjectIDList[0]].Count;
		for(int pos=0; pos<unitMax; pos++) {
			mEmptyUnitBaseInfoList.Add(new UnitBaseInfo());
			mEmptyUnitBaseInfoList[pos].mUID = 0;
		}
		
		//UnitContainerInfo[]情報を生成。
		mAlbumUnitContainerList = new List<CSAlbumUnitContainer>(unitMax);
		
		//UnitContainerInfoを順に回してコンテナを作成。
		//配下に置くUnitスプライトも一緒に作成。
		for(int pos=0; pos<unitMax; pos++) {
			// Containers are built in slot order, so index pos in the container list matches
			// placeholder pos and pattern entry pos.
			mAlbumUnitContainerList.Add(new CSAlbumUnitContainer(unitContainerGameObjectIDList,  unitGameObjectIDList,  mEmptyUnitBaseInfoList[pos]));
			
			//親子付け
			mAlbumUnitContainerList[pos].CreateParentChildRelationship(mGameObjectInfoList[0]);	//mGameObjectInfoList[0]には外枠格納したContainerのBaseObjectが格納されている
			
			//シーン上のPosに移動
			int posX, posY;
			UnitBaseInfo.GetPosXYByIndex(out posX, out posY, pos);
			Vector3 addPosition;
			
			//配置情報
			GameObjectInfo gameObjectInfo = GameObjectInfo.GetGameObjectInfo(mAlbumSetGameObjectPosList[albumSetGameObjectIDList[0]][pos]);
			addPosition = new Vector3(gameObjectInfo.mPosX, gameObjectInfo.mPosY, gameObjectInfo.mPosZ);
			// Adding the root's world position places each slot relative to wherever the set root
			// currently sits.
			foreach(KeyValuePair<int, GameObjectInfo> unitContainerPair in mAlbumUnitContainerList[pos].mGameObjectInfoDic) {
				TranslatePosition(unitContainerPair.Value, new Vector3(
					(addPosition.x + mGameObjectInfoList[0].mGameObject.transform.position.x),
					(addPosition.y + mGameObjectInfoList[0].mGameObject.transform.position.y),
					(addPosition.z + mGameObjectInfoList[0].mGameObject.transform.position.z)
				));
			}
		}
	}
}
