using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// コントローラセット
/// </summary>
public class CSCustomizeSet : CSObject
{

	/// <summary>
	/// カスタマイズセットのゲームオブジェクトID一覧
	/// </summary>
	public static List<int> mCustomizeSetGameObjectIDList = new List<int>()
	{
		11302030,
	};

	/// <summary>
	/// スクロール座標一覧
	/// </summary>
	private static Dictionary< int, List<int> > mCustomizeSetGameObjectPosList = new Dictionary< int, List<int> >()
	{
		{ 11302030, new List<int>() },
	};

	/// <summary>
	/// Initializes a new instance of the <see cref="CSCustomizeSet"/> class.
	/// </summary>
	public CSCustomizeSet( List<int> systemLeftMenuSetGameObjectIDList ) : base( systemLeftMenuSetGameObjectIDList )
	{
		// カスタマイズオブジェクトの生成
		mCustomizeObject = new CSCustomizeObject();
		// The ID list passed in must be non-empty, because its first object becomes the parent.
		mCustomizeObject.CreateParentChildRelationship( mGameObjectInfoList[ 0 ] );
		// Every object in the dictionary is moved, not only the first.
		foreach( KeyValuePair<int, GameObjectInfo> gameObjectKVP in mCustomizeObject.mGameObjectInfoDic )
		{
			// Each object is offset by the parent's world position, so it follows the set wherever
			// that object sits.
			TranslatePosition( gameObjectKVP.Value, new Vector3( mGameObjectInfoList[ 0 ].mGameObject.transform.position.x, mGameObjectInfoList[ 0 ].mGameObject.transform.position.y, mGameObjectInfoList[ 0 ].mGameObject.transform.position.z ) );
		}
	}

	/// <summary>
	/// カスタマイズオブジェクト
	/// </summary>
	public CSCustomizeObject mCustomizeObject { get; set; }

}
