/*
 * Builds the user header panel, which shows the player's name and level. It follows the same
 * construction pattern as the other system panels: build the set, parent it under the root, then
 * hide the root and its camera. Text is refreshed each time View is called.
 */
using UnityEngine;
using System.Collections.Generic;









using System.Xml.Serialization;

public class CSSystemUserHeader : CSSystemMenu
{
	public CSSystemUserHeader(Vector3 position) : base(new List<int>(),"SystemUserHeader")
	{
		this.mSystemUserHeaderSet = new CSSystemUserHeaderSet(CSSystemUserHeaderSet.mSystemUserHeaderSetGameObjectIDList);
		this.mSystemUserHeaderSet.CreateParentChildRelationship(this.mGameObjectInfo);
		this.mGameObjectInfo.mGameObject.transform.position = new Vector3(position.x,position.y,position.z);

		this.SetActiveAll(true);
		this.SetActive(false);

		CSGameObject.SetActive(this.mFixingSubCamera.gameObject,false);
	}

	public CSSystemUserHeaderSet mSystemUserHeaderSet{get;set;}
	
	/// <summary>
	/// Refreshes the text before toggling, so the name and level are already current on the first
	/// frame the panel is shown.
	/// </summary>
	public override void View(bool viewFlag)
	{
		this.UpdateParameter();
		this.SetActive(viewFlag);
	}

	public void UpdateParameter()
	{
		this.mSystemUserHeaderSet.mSystemUserHeaderObject.UpdateUserName();
		this.mSystemUserHeaderSet.mSystemUserHeaderObject.UpdateLevel();
	}
}
