/*
 * Shows the area list screen. View turns on the vertical map area list, the shared headers and the
 * left menu, and hides the unused bars. UpdateParameter then writes the name of the last selected
 * map chapter into the title text.
 */
using UnityEngine;

public class CSAreaListScreen : CSCommonScreen
{
    public CSAreaListScreen() : base(CSBaseParam.mGameObjectIDDic[TransitionID.areaList], "AreaListScreen")
    {
        CreateParentChildRelationship(this.mGameObjectInfo);

        //表示状態初期化
        SetActiveAll(true);
        SetActive(false);
    }

    public override void View(bool viewFlag)
    {
        SetActive(viewFlag);
        if (viewFlag == false)
        {
            return;
        }

        CSListView.mScrollListDic[ListViewID.verticalMapAreaListScreen].View(viewFlag);

        //ヘッダー情報表示
        CSSystemMenu.mSystemMenuDic[SystemMenuID.mainHeader].View(true);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.userHeader].View(viewFlag);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.coinsHeader].View(viewFlag);

        //左メニュー情報表示
        CSSystemMenu.mSystemMenuDic[SystemMenuID.leftMenu].View(viewFlag);

        //使用しないメニューバーは非表示
        CSSystemMenu.mSystemMenuDic[SystemMenuID.subMenu].View(false);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.sort].View(false);
        CSSystemMenu.mSystemMenuDic[SystemMenuID.areaTitle].View(false);

        UpdateParameter();
    }

    public void UpdateParameter()
    {
        MapChapterInfo tempMapChapterInfo = new MapChapterInfo();
        tempMapChapterInfo = tempMapChapterInfo.GetMapChapterInfo(CSBaseParam.mMapChapterInfo, CSMapChapter.mLastSelectedMapChapterID);

        // The chapter name goes through ReplaceBreakCode before display, and center alignment is
        // set on the TextMesh after the text update.
        CSTextGameObject.UpdateText(mGameObjectInfoDic[10401013], CSTextGameObject.ReplaceBreakCode(tempMapChapterInfo.mMapChapterName,true,7));

        mGameObjectInfoDic[10401013].mGameObject.GetComponent<TextMesh>().alignment = TextAlignment.Center;
    }
}
