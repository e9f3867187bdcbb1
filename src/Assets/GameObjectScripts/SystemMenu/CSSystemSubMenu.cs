/*
 * Builds the navigation sub menu panel and binds its buttons to screen transitions. The
 * constructor builds the button set, assigns a tap handler to each button ID, parents the set
 * under the panel root, then leaves the panel hidden and its overlay camera off. View shows or
 * hides the panel.
 */
using UnityEngine;
using System.Collections.Generic;









using System.Xml.Serialization;

public class CSSystemSubMenu : CSSystemMenu
{
	public CSSystemSubMenu(Vector3 position) : base(new List<int>(),"SystemSubMenu")
	{
		// The set must exist before the tap actions are wired; a button ID missing from
		// mGameObjectInfoDic throws KeyNotFoundException here.
		this.mSystemSubMenuSet = new CSSystemSubMenuSet(CSSystemSubMenuSet.mSystemSubMenuSetGameObjectIDList);
		this.mSystemSubMenuSet.mSystemSubMenuObject.mGameObjectInfoDic[14002].mTapAction = this.NaviHomeButonTapActiton;
		this.mSystemSubMenuSet.mSystemSubMenuObject.mGameObjectInfoDic[14003].mTapAction = this.NaviInvButonTapActiton;
		this.mSystemSubMenuSet.mSystemSubMenuObject.mGameObjectInfoDic[14005].mTapAction = this.NaviMissionButonTapActiton;
		this.mSystemSubMenuSet.mSystemSubMenuObject.mGameObjectInfoDic[14006].mTapAction = this.NaviShopButonTapActiton;
		this.mSystemSubMenuSet.mSystemSubMenuObject.mGameObjectInfoDic[14004].mTapAction = this.NaviQuestButonTapActiton;
		this.mSystemSubMenuSet.mSystemSubMenuObject.mGameObjectInfoDic[14007].mTapAction = this.NaviSettingButonTapActiton;
		
		this.mSystemSubMenuSet.CreateParentChildRelationship(this.mGameObjectInfo);
		this.mGameObjectInfo.mGameObject.transform.position = new Vector3(position.x,position.y,position.z);
		
		// Switches all children on and then hides only the root, so a later SetActive(true) on the
		// root reveals the whole panel.
		this.SetActiveAll(true);
		this.SetActive(false);

		// The camera's own flag stays false, so it remains off even when View(true) activates the
		// root.
		CSGameObject.SetActive(this.mFixingSubCamera.gameObject,false);
	}

	public CSSystemSubMenuSet mSystemSubMenuSet{get;set;}
	
	public override void View(bool viewFlag)
	{
		this.SetActive(viewFlag);
		this.UpdateParameter();
	}

	/// <summary>
	/// Empty, so View only toggles visibility.
	/// </summary>
	public void UpdateParameter()
	{}
	
	private void NaviHomeButonTapActiton(GameObject gameObject)
	{
		CSTransit.Transition(TransitionID.home);
	}

	private void NaviInvButonTapActiton(GameObject gameObject)
	{
		// The inventory button opens the chapter list.
		CSTransit.Transition(TransitionID.chapterList);
	}

	private void NaviMissionButonTapActiton(GameObject gameObject)
	{
		CSTransit.Transition(TransitionID.missionList);
	}

	private void NaviShopButonTapActiton(GameObject gameObject)
	{
		CSTransit.Transition(TransitionID.shop);
	}

	private void NaviQuestButonTapActiton(GameObject gameObject)
	{
		// The quest button goes to TransitionID.sample03.
		CSTransit.Transition(TransitionID.sample03);
	}

	private void NaviSettingButonTapActiton(GameObject gameObject)
	{
		CSTransit.Transition(TransitionID.setting);
	}
}
