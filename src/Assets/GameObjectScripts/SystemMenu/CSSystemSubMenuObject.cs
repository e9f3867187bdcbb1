/*
 * Builds the sub menu buttons from the ID list stored under TransitionID.systemSubMenu2.
 */
using UnityEngine;









using System.Xml.Serialization;

public class CSSystemSubMenuObject : CSObject
{
	public CSSystemSubMenuObject() : base(CSBaseParam.mGameObjectIDDic[TransitionID.systemSubMenu2])
	{}
}
