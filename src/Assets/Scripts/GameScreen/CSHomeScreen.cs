/*
 * Builds the home screen from the objects registered under TransitionID.home and wires each
 * navigation button to a handler that calls CSTransit.Transition with one target screen. View
 * switches this screen and the shared clock effect on or off together. When the screen is shown,
 * View also hides the member and treatment buttons, sets which system menus are visible and calls
 * UpdateParameter. UpdateParameter swaps in the icon of the first team unit and refreshes the
 * compensated clock. Only if that refresh succeeds does it call CSTreatmentScreen.UpdateSTText and
 * reset the last selected expedition.
 */
using UnityEngine;

/// <summary>画面：ホーム</summary>
public class CSHomeScreen : CSCommonScreen
{
	// <summary>コンストラクタ</summary>
	public CSHomeScreen() :
		base(CSBaseParam.mGameObjectIDDic[TransitionID.home], "HomeScreen")
	{
		// Each handler ignores the tapped GameObject and only calls CSTransit.Transition with its
		// own target, so each button's destination is decided entirely by which handler is
		// assigned here.
		mGameObjectInfoDic[(int)ButtonID.navi_Inv].mTapAction = NaviInvButonTapActiton;
		mGameObjectInfoDic[(int)ButtonID.navi_Mission].mTapAction = NaviMissionButonTapActiton;
		mGameObjectInfoDic[(int)ButtonID.navi_Exp].mTapAction = NaviExpButonTapActiton;
		mGameObjectInfoDic[(int)ButtonID.navi_Shop].mTapAction = NaviShopButonTapActiton;
		mGameObjectInfoDic[(int)ButtonID.navi_Tre].mTapAction = NaviTreButonTapActiton;
		mGameObjectInfoDic[(int)ButtonID.navi_Equip].mTapAction = NaviEquipButonTapActiton;
		mGameObjectInfoDic[(int)ButtonID.navi_Pro].mTapAction = NaviProButonTapActiton;
		mGameObjectInfoDic[(int)ButtonID.navi_Org].mTapAction = NaviOrgButonTapActiton;
		mGameObjectInfoDic[(int)ButtonID.navi_Member].mTapAction = NaviMemberButonTapActiton;
		mGameObjectInfoDic[(int)ButtonID.navi_Setting].mTapAction = NaviSettingButonTapActiton;
		mGameObjectInfoDic[(int)ButtonID.navi_Album].mTapAction = NaviAlbumButonTapActiton;

		CreateParentChildRelationship(mGameObjectInfo);

        // SetActiveAll(true) runs first, then SetActive(false), the same call View(false) makes,
        // so the screen starts out in the state View(false) leaves it in.
        SetActiveAll(true);
        SetActive(false);
	}

    //---------------------------------------------------------

	// <summary>画面を表示する</summary>
    // <param name="viewFlag">true:表示、false:非表示</param>
    public override void View(bool viewFlag)
    {
        SetActive(viewFlag);

        //-------------------------------------

        CSClockScreenAnimation tClockScreenAnimation = CSGeneralEffects.mGeneralEffectGameObjectList["Clock"].transform.GetChild(0).GetComponent<CSClockScreenAnimation>();
        tClockScreenAnimation.OnInit();

        CSGameObject.SetActive(CSGeneralEffects.mGeneralEffectGameObjectList["Clock"], viewFlag);

        //-------------------------------------
        // 仮ロビーが表示できない対応 
        if (viewFlag == false)
        {
            // On hide, only the screen and the clock are switched off; the system menus and
            // parameters are left as they are.
            return;
        }

        //-------------------------------------

        CSGameObject.SetActive(mGameObjectInfoDic[(int)ButtonID.navi_Member].mGameObject, false);
        // Each time the screen is shown, the member and treatment buttons are hidden and their tap
        // actions cleared. This replaces the handlers the constructor assigned, so neither
        // transition can be reached from here once View(true) has run.
        mGameObjectInfoDic[(int)ButtonID.navi_Member].mTapAction = null;

        CSGameObject.SetActive(mGameObjectInfoDic[(int)ButtonID.navi_Tre].mGameObject, false);
        mGameObjectInfoDic[(int)ButtonID.navi_Tre].mTapAction = null;

		// mainHeader is always shown. Past the early return viewFlag is always true, so the user
		// and coins headers are shown too, while the left menu, sub menu, sort and area title are
		// hidden.
		CSSystemMenu.mSystemMenuDic[SystemMenuID.mainHeader].View(true);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.userHeader].View(viewFlag);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.coinsHeader].View(viewFlag);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.leftMenu].View(false);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.subMenu].View(false);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.sort].View(false);
		CSSystemMenu.mSystemMenuDic[SystemMenuID.areaTitle].View(false);

		UpdateParameter();
	}

	public void UpdateParameter()
	{
		UnitUserInfo tUnitUserInfo = new UnitUserInfo();
		// The fresh instance only serves to call GetUnitInfo and is replaced by the unit found in
		// mUnitUserInfo for the first entry of mTeamUserUUID.
		tUnitUserInfo = tUnitUserInfo.GetUnitInfo(CSBaseParam.mUnitUserInfo, CSBaseParam.mTeamUserUUID[0]);
        //----------------------------
		// アイコンの差し替え
        ImageCorrection(mGameObjectInfoDic[(int)ButtonID._UnitIcon], tUnitUserInfo.mUID);

		//-------------------------------------

		//　現在時刻取直し
		if (CSTimer.UpdateCompensationNowTime() == false)
			return;

		CSTreatmentScreen.UpdateSTText();

		// 1端末、1ゲームデータでの利用を想定しているので、画面遷移表示時に行う。
		CSExpedition.mLastSelectedExpeditionID = -1;
	}

    //---------------------------------------------------------
	// <summary>拠点選択へ</summary>
    // <param name="gameObject"></param>
    private void NaviInvButonTapActiton(GameObject gameObject)
	{
        CSTransit.Transition(TransitionID.chapterList);
	}

	// <summary>ミッション一覧へ</summary>
    // <param name="gameObject"></param>
    private void NaviMissionButonTapActiton(GameObject gameObject)
	{
        CSTransit.Transition(TransitionID.missionList);
	}

	// <summary>遠征画面へ</summary>
    // <param name="gameObject"></param>
    private void NaviExpButonTapActiton(GameObject gameObject)
	{
		CSTransit.Transition(TransitionID.expedition);
	}
	
	// <summary>ショップ一覧へ</summary>
    // <param name="gameObject"></param>
    private void NaviShopButonTapActiton(GameObject gameObject)
	{
		CSTransit.Transition(TransitionID.shop);
	}

	// <summary>治療画面へ</summary>
    // <param name="gameObject"></param>
    private void NaviTreButonTapActiton(GameObject gameObject)
	{
		CSTransit.Transition(TransitionID.treatment);
	}

    // <summary>カスタム一覧画面へ</summary>
    // <param name="gameObject"></param>
    private void NaviEquipButonTapActiton(GameObject gameObject)
	{
		CSTransit.Transition(TransitionID.equipmentList);
	}

	// <summary>合成画面へ</summary>
    // <param name="gameObject"></param>
    private void NaviProButonTapActiton(GameObject gameObject)
	{
		CSTransit.Transition(TransitionID.composeEquipment);
	}

	// <summary>拠点編成画面へ</summary>
    // <param name="gameObject"></param>
    private void NaviOrgButonTapActiton(GameObject gameObject)
	{
		CSTransit.Transition(TransitionID.teamBuild);
	}
	
	// <summary>キャラクタ一覧へ</summary>
    // <param name="gameObject"></param>
    private void NaviMemberButonTapActiton(GameObject gameObject)
	{
        CSTransit.Transition(TransitionID.unitList);
	}

	// <summary>設定画面へ</summary>
    // <param name="gameObject"></param>
    private void NaviSettingButonTapActiton(GameObject gameObject)
	{
        CSTransit.Transition(TransitionID.setting);
	}

	// <summary>アルバム画面へ</summary>
    // <param name="gameObject"></param>
    private void NaviAlbumButonTapActiton(GameObject gameObject)
	{
		CSTransit.Transition (TransitionID.album);
	}
}
