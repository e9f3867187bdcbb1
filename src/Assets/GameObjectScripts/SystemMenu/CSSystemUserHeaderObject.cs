/*
 * Builds the user header parts from the systemUserBase ID list and writes user config values into
 * text objects 11006 (name) and 11005 (level).
 */
using UnityEngine;









using System.Xml.Serialization;

public class CSSystemUserHeaderObject : CSObject
{
	public CSSystemUserHeaderObject() : base(CSBaseParam.mGameObjectIDDic[TransitionID.systemUserBase])
	{}

    public void UpdateUserName()
    {
		CSTextGameObject.UpdateText(this.mGameObjectInfoDic[11006],CSBaseParam.mUserConfigInfo[UserConfigType.USR_NAME]);
    }

    public void UpdateLevel()
    {
		CSTextGameObject.UpdateText(this.mGameObjectInfoDic[11005],CSBaseParam.mUserConfigInfo[UserConfigType.USR_LV]);
    }
}
