/*
 * Shows a paged album of units: InitAlbumData builds an ordered list of every unit whose sort
 * number is under 10000, and marks as found the ones listed in a colon-separated UID string from
 * the user config. UpdateParameter then fills ten slots per page from that list. The constructor
 * and UpdateAlbumData both run InitAlbumData, which fills mAlbumUnitInfoDic, the UID map and the
 * found flags that UpdateParameter later reads by page. The left and right buttons wrap the page
 * index and redraw. UpdateAlbumData appends a UID to the saved string, writes the file, then
 * rebuilds the lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSAlbumScreen : CSCommonScreen
{
    private const int LEFT_BUTTON_ID = 11303009;
    private const int RIGHT_BUTTON_ID = 11303010;
    private const int FOUNDED_SIZE_TEXT_ID = 11303006;

    /// <summary>
    /// Keyed by album position, which is the 0-based rank in ascending sort order, not by UID. Each
    /// value is a fresh copy of the master base info, and a slot may change it.
    /// </summary>
    private Dictionary<int, UnitBaseInfo> mAlbumUnitInfoDic = new Dictionary<int, UnitBaseInfo>();

    /// <summary>
    /// Number of distinct album entries marked found. It is the left side of the "found/total"
    /// text.
    /// </summary>
    private int mAlbumUnitInfoIndexListCount;
	
    /// <summary>
    /// One flag per album position, in the same order as mAlbumUnitInfoDic: 0 means not found and 1
    /// means found. Its Count is the album total.
    /// </summary>
    private List<int> mAlbumUnitInfoIndexList;
	
    /// <summary>
    /// Maps a unit UID to its album position, so each saved UID can set the matching flag.
    /// </summary>
    public Dictionary<int, int> mAlbumUnitInfoIndexDic = new Dictionary<int, int>();

    public CSAlbumScreen()
    :base(CSBaseParam.mGameObjectIDDic[TransitionID.album],"AlbumScreen")
    {
        mAlbumSet = new CSAlbumSet(CSAlbumSet.mAlbumSetAGameObjectIDList,
                                   CSAlbumUnitContainer.mAlbumUnitContainerGameObjectIDList,
                                   CSAlbumUnit.mAlbumUnitGameObjectIDList);
        mPageIndex = 0;
        // InitAlbumData runs before the button wiring and any drawing, since UpdateParameter reads
        // the lists it fills.
        InitAlbumData();
        mGameObjectInfoDic[LEFT_BUTTON_ID].mTapAction = LeftButonTapActiton;
        mGameObjectInfoDic[RIGHT_BUTTON_ID].mTapAction = RightButonTapActiton;
        CreateParentChildRelationship(mGameObjectInfo);
        mAlbumSet.CreateParentChildRelationship(mGameObjectInfo);
        SetActiveAll(true);
        SetActive(false);
        
    }
    public CSAlbumSet mAlbumSet
    {
        get;
        set;
    }

    public int mPageIndex
    {
        get;
        set;
    }

    public override void View(bool viewFlag)
    {
        SetActive(viewFlag);

        if (viewFlag == false)
        {
            return;
        }

        // Each opening of the screen starts again at the first page.
        mPageIndex = 0;

        // ヘッダーの表示/非表示
		CSSystemMenu.mSystemMenuDic [SystemMenuID.mainHeader].View (true);
		CSSystemMenu.mSystemMenuDic [SystemMenuID.userHeader].View (viewFlag);
		CSSystemMenu.mSystemMenuDic [SystemMenuID.coinsHeader].View (viewFlag);
		CSSystemMenu.mSystemMenuDic [SystemMenuID.leftMenu].View (viewFlag);
		CSSystemMenu.mSystemMenuDic [SystemMenuID.subMenu].View (false);
		CSSystemMenu.mSystemMenuDic [SystemMenuID.sort].View (false);
		CSSystemMenu.mSystemMenuDic [SystemMenuID.areaTitle].View (false);

        UpdateParameter();

        // For example, 37 found out of 120 entries shows "37/120".
        CSTextGameObject.UpdateText(mGameObjectInfoDic[FOUNDED_SIZE_TEXT_ID],
                                   (mAlbumUnitInfoIndexListCount) + "/" + mAlbumUnitInfoIndexList.Count);
    }

    /// <summary>
    /// アルバムのパラメータを変更する。
    /// </summary>
    public void UpdateParameter()
    {
        CSAtlas.UpdateUnitPackAtlasList();
        // Page p covers album positions p*10 to p*10+9, and each position goes to slot position %
        // 10. For example, on page 2, position 23 uses slot 3.
        for (int albumUnitIndex = mPageIndex * 10; albumUnitIndex < (mPageIndex * 10) + 10; albumUnitIndex++)
        {
            // Positions past the end of the list, on the last partial page, hide the whole slot
            // container.
            if (albumUnitIndex >= mAlbumUnitInfoIndexList.Count)
            {
                CSGameObject.SetActive(mAlbumSet.mAlbumUnitContainerList[(albumUnitIndex % 10)].mGameObjectInfoList[0].mGameObject, false);
            }
            else if (mAlbumUnitInfoIndexList[albumUnitIndex] <= 0)
            {
                // Not found: the slot is filled with viewFlag false, which hides the image and
                // names and zeroes the UID on this stored copy.
                mAlbumSet.mAlbumUnitContainerList[(albumUnitIndex % 10)].mAlbumUnitObject
                            .UpdateAlbumUnitBaseInfo(mAlbumUnitInfoDic[albumUnitIndex], false);
                CSGameObject.SetActive(mAlbumSet.mAlbumUnitContainerList[(albumUnitIndex % 10)].mGameObjectInfoList[0].mGameObject, true);
            }
            else if (mAlbumUnitInfoIndexList[albumUnitIndex] > 0)
            {
                mAlbumSet.mAlbumUnitContainerList[(albumUnitIndex % 10)].mAlbumUnitObject
                            .UpdateAlbumUnitBaseInfo(mAlbumUnitInfoDic[albumUnitIndex], true);
                CSGameObject.SetActive(mAlbumSet.mAlbumUnitContainerList[(albumUnitIndex % 10)].mGameObjectInfoList[0].mGameObject, true);
            }
        }
    }


    /// <summary>
    /// 左のボタンが押されたときのアクション
    /// </summary>
    /// <param name="gameObject">左ボタンのゲームオブジェクト</param>
    private void LeftButonTapActiton(GameObject gameObject)
    {
        // Mathf.Repeat wraps the index into 0..pageCount-1, where pageCount is Count/10 + 1 with
        // integer division. With 25 entries pageCount is 3, so left from page 0 gives Repeat(-1,3)
        // = 2.
        mPageIndex = (int)Mathf.Repeat(mPageIndex - 1, (mAlbumUnitInfoDic.Count / 10) + 1);
        UpdateParameter();
    }

    /// <summary>
    /// 右のボタンが押されたときのアクション
    /// </summary>
    /// <param name="gameObject">右ボタンのゲームオブジェクト</param>
    private void RightButonTapActiton(GameObject gameObject)
    {
        // Same wrap going forward: with 25 entries, right from page 2 gives Repeat(3,3) = 0.
        mPageIndex = (int)Mathf.Repeat(mPageIndex + 1, (mAlbumUnitInfoDic.Count / 10) + 1);
        UpdateParameter();
    }

    /// <summary>
    /// アルバムデータを更新する。
    /// </summary>
    /// <param name="uuid">ユニットの固有番号</param>
    public void UpdateAlbumData(int uuid)
    {
        // The argument is a user-unit key; the album stores the master UID, so that UID is looked
        // up here.
        int uid = CSBaseParam.mUnitUserInfo[uuid].mUID;
        SaveAlbumData(uid);
        // The rebuild reparses the whole saved string, which refreshes both the flags and the
        // found count. Nothing is redrawn here.
        InitAlbumData();
    }

    private void InitAlbumData()
    {
        List<int> sortIDList = new List<int>(CSBaseParam.mUnitBaseInfo.Count);

        foreach (UnitBaseInfo baseInfo in CSBaseParam.mUnitBaseInfo.Values)
        {
            // Units with a sort value of 10000 or more are left out of the album.
            if (baseInfo.mSort < 10000)
            {
                sortIDList.Add(baseInfo.mSort);
            }
        }

        sortIDList.Sort(CompareSortIDAscending);
        
        int sortIDListCount = sortIDList.Count;
        
        mAlbumUnitInfoIndexList = new List<int>(sortIDListCount);

        // Each sorted value copies the first unit found with that sort. If two units share a sort
        // value, both positions get that same unit and the UID map points to the later position.
        // Both dictionaries are overwritten by key on a rebuild, not cleared.
        for (int i = 0; i < sortIDListCount; i++)
        {
            foreach (UnitBaseInfo baseInfo in CSBaseParam.mUnitBaseInfo.Values)
            {
                if (baseInfo.mSort == sortIDList[i])
                {
                    mAlbumUnitInfoDic[i] = new UnitBaseInfo();
                    baseInfo.CopyUnitBaseInfo(mAlbumUnitInfoDic[i], baseInfo);
                    mAlbumUnitInfoIndexDic[baseInfo.mUID] = i;
                    mAlbumUnitInfoIndexList.Add(0);
                    break;
                }
            }
        }

        // The saved format is UIDs joined by ":", for example "00012:00045". Spaces and carriage
        // returns are removed first, and each piece must parse as an int; leading zeros are
        // accepted.
        string[] tmpSplit = CSBaseParam.mUserConfigInfo[UserConfigType.USR_ALBUM]
                                            .Replace(" ", string.Empty)
                                            .Replace("\r", string.Empty)
                                            .Split(new string[] { ":" }, System.StringSplitOptions.None);

        mAlbumUnitInfoIndexListCount = 0;

        sortIDListCount = tmpSplit.Length;

        for (int i = 0; i < sortIDListCount; i++)
        {
            int uid = int.Parse(tmpSplit[i]);

            // UIDs with no album position are skipped, for example units whose sort value is 10000
            // or more.
            if (mAlbumUnitInfoIndexDic.ContainsKey(uid))
            {

                // The count goes up only on a 0 to 1 change, so a UID saved twice is counted once.
                if (mAlbumUnitInfoIndexList[mAlbumUnitInfoIndexDic[uid]] <= 0)
                {
                    mAlbumUnitInfoIndexListCount++;
                }

                mAlbumUnitInfoIndexList[mAlbumUnitInfoIndexDic[uid]] = 1;
            }
        }
    }

    private void SaveAlbumData(int uid)
    {
        // Appends ":" plus the UID zero-padded to 5 digits, so 12 becomes ":00012". The whole
        // config is then written to the file.
        CSBaseParam.mUserConfigInfo[UserConfigType.USR_ALBUM] = CSBaseParam.mUserConfigInfo[UserConfigType.USR_ALBUM] + ":" + uid.ToString("D5");

        new UserConfigInfo().SaveUserConfigInfo(CSBaseParam.mUserConfigInfo, "DataFile/User/UserConfigInfo_txt.bytes");
    }

    /// <summary>
    /// Ascending comparer for List.Sort: returns 1, -1 or 0.
    /// </summary>
    private int CompareSortIDAscending(int x, int y)
    {
        if (x > y)
        {
            return 1;
        }
        else if (x < y)
        {
            return -1;
        }

        return 0;
    }
}
