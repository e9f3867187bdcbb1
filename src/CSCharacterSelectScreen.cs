/*
 * Character select screen: showing it displays the main, user and coins headers and the left menu
 * and hides the sub menu, sort and area title, while its UpdateParameter has no body.
 */
using UnityEngine;

public class CSCharacterSelectScreen : CSCommonScreen
{
    public CSCharacterSelectScreen()
        : base(CSBaseParam.mGameObjectIDDic[TransitionID.characterSelect], "CharacterSelectScreen")
    {
        // Children are activated and the root hidden, so the screen appears whole on View(true).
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
        // Hiding returns early without touching any system menu.
        if (viewFlag == false)
        {
            return;
        }

        CSSystemMenu.mSystemMenuDic[SystemMenuID.mainHeader].View(true);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.userHeader].View(viewFlag);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.coinsHeader].View(viewFlag);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.leftMenu].View(viewFlag);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.subMenu].View(false);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.sort].View(false);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.areaTitle].View(false);

        this.UpdateParameter();
    }

    /// <summary>
    /// 値表示処理
    /// </summary>
    public void UpdateParameter()
    {
    }
}
