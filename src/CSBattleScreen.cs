/*
 * Drives the battle screen from setup to the result transition. CreateBattleInfo builds a
 * CSBattleInfo from the shared CSBaseParam data, starts the battle, and saves scenario flag and
 * user config entries taken from mBattleActionParam. View shows the unit and enemy lists, hides
 * every system menu and calls UpdateParameter, which wraps the battle list in a CSBattleMessage
 * and refreshes the text, the background and both lists. Each NextTurnAction tap advances the
 * message and replays the effects, and at the last message starts a two-second coroutine that ends
 * in the effects' FinalDisposition. CreateBattleInfo must run before View, because UpdateParameter
 * reads mBattleInfo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSBattleScreen : CSCommonScreen
{
    /// <summary>
    /// When true, the current battle message is written into game object 300007 on every refresh
    /// and turn; when false that text object is left untouched.
    /// </summary>
    public bool mBattleMesssageViewFlag;

    /// <summary>
    /// Index 0 holds a scenario flag key, or an empty string to skip saving it, and index 2, when
    /// present, holds a chapter number; CreateBattleInfo reads index 0 unconditionally, so the list
    /// needs at least one element.
    /// </summary>
    public List<string> mBattleActionParam;

    public CSBattleMessage mBattleMessage
    {
        get;
        set;
    }

    private int mUnitEnemyIndex
    {
        get;
        set;
    }

    private int mUnitIndex
    {
        get;
        set;
    }

	public CSBattleInfo mBattleInfo { get; set; }

    public CSBattleScreen() : base(CSBaseParam.mGameObjectIDDic[TransitionID.battle], "BattleScreen")
    {
        // Every child is activated and then only the screen root is hidden, so the whole tree
        // appears once View(true) activates the root.
        this.CreateParentChildRelationship(this.mGameObjectInfo);
        this.SetActiveAll(true);
        this.SetActive(false);
    }

    /// <summary>
    /// メニュー表示処理
    /// <param name="viewFlag">表示するかどうか</param>
    /// </summary>
    public override void View(bool viewFlag)
    {
        this.SetActive(viewFlag);
        // Hiding returns early, leaving the lists and menus in whatever state they had.
        if (viewFlag == false)
        {
            return;
        }

        CSListView.mScrollListDic[ListViewID.battleUnitListScreen].View(viewFlag);
        CSListView.mScrollListDic[ListViewID.battleEnemyListScreen].View(viewFlag);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.mainHeader].View(false);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.userHeader].View(false);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.coinsHeader].View(false);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.leftMenu].View(false);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.subMenu].View(false);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.sort].View(false);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.areaTitle].View(false);

        // UpdateParameter dereferences mBattleInfo, so CreateBattleInfo must have been called
        // first.
        this.UpdateParameter();
    }

	/// <summary>
	/// 戦闘情報を生成する
	/// </summary>
	public void CreateBattleInfo()
	{
		// 戦闘処理に必要な情報を集める
		this.mBattleInfo = new CSBattleInfo(CSBaseParam.mTeamEnemyUUID, CSBaseParam.mTeamUserUUID, CSBaseParam.mUnitEnemyInfo, CSBaseParam.mUnitUserInfo,
							CSBaseParam.mUnitBaseInfo, CSBaseParam.mEquipBaseInfo, CSBaseParam.mSkillInfo, CSBaseParam.mAttributeAttackTable,
							CSBaseParam.mSpotEnemyInfo, CSBaseParam.mEnemyTeamID);
		// The battle is started here, before UpdateParameter reads mBattleList.
		this.mBattleInfo.BattleStart();

		// ADVボタンの情報を保存する
		if (this.mBattleActionParam[0] != string.Empty)
		{
			// The last battle result is appended as its integer value, so key K and result value R
			// give "K:R"; the list element itself is changed, so each call adds one more suffix.
			this.mBattleActionParam[0] += ":" + (int)CSBaseParam.mLastBattleResult;
			ScenarioFlagInfo temp_scenario = new ScenarioFlagInfo();
			temp_scenario.SetScenarioFlag(CSBaseParam.mScenarioFlagInfo, this.mBattleActionParam[0]);
			// The entire shared flag collection is written to the file, not just the flag set
			// above.
			new ScenarioFlagInfo().SaveScenarioFlagInfo(CSBaseParam.mScenarioFlagInfo, "DataFile/User/ScenarioFlagInfo_txt.bytes");
		}
		// ADV画面の情報も保存
		if (this.mBattleActionParam.Count >= 3 && this.mBattleActionParam[2] != string.Empty)
		{
			string Area = CSBaseParam.mMapAreaID.ToString("D4");
			string Spot = CSBaseParam.mMapSpotID.ToString("D3");
			string Chapter = int.Parse(this.mBattleActionParam[2]).ToString("D2");
			string Background = ((CSADVScreen)CSCommonScreen.mCommonScreenDic[TransitionID.adv]).mBackgroundImageName;
			// Fixed-width key: area 12, spot 5, chapter 3 and background "bg" give "001200503bg".
			CSBaseParam.mUserConfigInfo[UserConfigType.CHAPTER_AREA_SPOT] = Area + Spot + Chapter + Background;
			new UserConfigInfo().SaveUserConfigInfo(CSBaseParam.mUserConfigInfo, "DataFile/User/UserConfigInfo_txt.bytes");
		}
	}

	/// <summary>
	/// 値更新処理
	/// </summary>
	public void UpdateParameter()
	{
		// A fresh message object replaces the old one on every refresh, discarding any progress
		// made by NextTurnAction.
		this.mBattleMessage = new CSBattleMessage(this.mBattleInfo.mBattleList);
        this.mBattleMessage.ViewMessage();

        if (this.mBattleMesssageViewFlag == true)
        {
            // The object's own current position is passed back, so only the text changes; the font
            // is 80% of FONT_SIZE.
            CSTextGameObject.UpdateText(this.mGameObjectInfoDic[300007],
                                    this.mBattleMessage.mViewMessage,
                                    new Vector3(this.mGameObjectInfoDic[300007].mGameObject.transform.position.x, this.mGameObjectInfoDic[300007].mGameObject.transform.position.y, this.mGameObjectInfoDic[300007].mGameObject.transform.position.z),
                                    CSBaseParam.FONT_SIZE * 0.8f);
        }

        // Creates the background atlas entry on first use so the comparison below can read it.
        if (!CSBaseParam.mAtlasList.ContainsKey(AtlasType.background))
        {
            CSBaseParam.mAtlasList[AtlasType.background] = new CSAtlas();
        }
        // The sprite is reloaded only when the path changes; background ID 7 gives
        // "background/007".
        if (CSBaseParam.mAtlasList[AtlasType.background].mBackgroundImageName != "background/" + this.mBattleInfo.mSpotEnemyInfo.mBackGroundID.ToString("D3"))
        {
			CSBaseParam.mAtlasList[AtlasType.background].mBackgroundImageName = "background/" + this.mBattleInfo.mSpotEnemyInfo.mBackGroundID.ToString("D3");
        	Sprite temp_BackgroundSprite = CSSprite.CreateBackgroundSprite(CSBaseParam.mAtlasList[AtlasType.background].mBackgroundImageName);
        	var temp_BackgroundQuad = CSGameObject.mBackgroundQuadCameraGameObject.transform.GetChild(0).gameObject;
        	temp_BackgroundQuad.GetComponent<SpriteRenderer>().sprite = temp_BackgroundSprite;
        	temp_BackgroundQuad.GetComponent<SpriteRenderer>().sprite.name = temp_BackgroundSprite.name;
			// Scales the quad so the texture spans 1920 by 1080 units; a 960 by 540 texture gets a
			// scale of about (2, 2, 1).
			temp_BackgroundQuad.transform.localScale = new Vector3(1920.0001f / temp_BackgroundQuad.GetComponent<SpriteRenderer>().sprite.texture.width, 1080f / temp_BackgroundQuad.GetComponent<SpriteRenderer>().sprite.texture.height, 1);
        }

        ((CSBattleEnemyListScreen)CSListView.mScrollListDic[ListViewID.battleEnemyListScreen]).UpdateParameter(this.mBattleInfo.mBattleList[0]);
        ((CSBattleUnitListScreen)CSListView.mScrollListDic[ListViewID.battleUnitListScreen]).UpdateParameter(this.mBattleInfo.mBattleList[0]);
        CSEffect.mEffectDic[EffectID.battleEffects].View(true);
    }

	public void FastFowardTapAction(GameObject gameObject)
	{
	}

	/// <summary>
	/// 次のターン(次の戦闘表示）処理
	/// </summary>
	public void NextTurnAction(GameObject gameObject)
	{
         // 次の戦闘表示を取得
        this.mBattleMessage.ViewNextMessage();
		
        if (this.mBattleMesssageViewFlag == true)
        {
            CSTextGameObject.UpdateText(this.mGameObjectInfoDic[300007],
                                    this.mBattleMessage.mViewMessage,
                                    new Vector3(this.mGameObjectInfoDic[300007].mGameObject.transform.position.x, this.mGameObjectInfoDic[300007].mGameObject.transform.position.y, this.mGameObjectInfoDic[300007].mGameObject.transform.position.z),
                                    CSBaseParam.FONT_SIZE * 0.8f);
        }

		((CSBattleEffects)CSEffect.mEffectDic[EffectID.battleEffects]).UpdateParameter();
		((CSBattleEffects)CSEffect.mEffectDic[EffectID.battleEffects]).CutInEffect();
		((CSBattleEffects)CSEffect.mEffectDic[EffectID.battleEffects]).SkillNameCutInEffect();

        // With mMessageIndexCount 10, index 9 ends the battle; any earlier index plays the attack
        // effect instead.
        if (this.mBattleMessage.mMessageIndex >= (this.mBattleMessage.mMessageIndexCount - 1))
        {
            // The coroutine runs on the CSVocadol component of the main camera object, and the
            // argument 2 delays the ending by two seconds.
            MonoBehaviour temp_coroutine = CSGameObject.mMainCameraGameObject.GetComponent<CSVocadol>();
            temp_coroutine.StartCoroutine(this.TransitBattleResult(2));
        }
        else
		{
			((CSBattleEffects)CSEffect.mEffectDic[EffectID.battleEffects]).AttackUnitEffect();
        }
	}


    /// <summary>
    /// Waits the given number of seconds, then triggers the battle effects' final disposition.
    /// </summary>
    public IEnumerator TransitBattleResult(int time)
	{
		yield return new WaitForSeconds(time);
        ((CSBattleEffects)CSEffect.mEffectDic[EffectID.battleEffects]).FinalDisposition();
	}

	public void CompleteBattle()
	{
	}

    public void CallbackFinalDisposition(GameObject gameObject)
    {
        if (CSBaseParam.mLastBattleResult == LastBattleResultType.win)
        {
            // 紙効果生成
            CSGameObject.SetActive(CSGeneralEffects.mGeneralEffectGameObjectList["PaperEffect"], false);
            // Turning the effect object off and then on re-enables it even if it is already
            // active.
            CSGameObject.SetActive(CSGeneralEffects.mGeneralEffectGameObjectList["PaperEffect"], true);
        }
        // The transition happens whatever the result; only a win adds the paper effect.
        CSTransit.Transition(TransitionID.battleResult);
    }

    public static void SkipTapAction(GameObject gameObject)
    {
    }
}
