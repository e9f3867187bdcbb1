/*
 * Produces sorted lists of units or equipment for the game's list screens. Each public Sort method
 * copies the dictionary's values into a new List and sorts that list in place with a Comparison
 * picked from a table keyed by the requested sort type. The unit comparers break ties on mUID
 * ascending, so units with equal keys still come out in a repeatable order. The equipment
 * comparers return 0 on equal keys, and because List.Sort is not stable, such items may appear in
 * any order. A sort type missing from a table throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CSSort
{
    // コンストラクタ
    public CSSort() {
	}

    /// <summary>
    /// キャラ一覧のソート
    /// </summary>
    public List<UnitUserInfo> SortUnitList(Dictionary<int, UnitUserInfo> unitUserInfo, SortTypeUnitList sortType)
    {
        // The table is rebuilt on every call; the three unit-sort methods map to the same ten
        // comparers and differ only in the enum that selects one.
        var sortDate = new Dictionary<SortTypeUnitList, Comparison<UnitUserInfo>>()
        {
            {SortTypeUnitList.getDateDescending,      CompareUnitUserInfoGetDateDescending},
            {SortTypeUnitList.getDateAscending,       CompareUnitUserInfoGetDateAscending},
            {SortTypeUnitList.charNameAscending,      CompareUnitUserInfoNameAscending},
            {SortTypeUnitList.levelDescending,        CompareUnitUserInfoLvDescending},
            {SortTypeUnitList.leveAscending,          CompareUnitUserInfoLvAscending},
            {SortTypeUnitList.attribute,              CompareUnitUserInfoAttribute},
            {SortTypeUnitList.maxHpDescending,        CompareUnitUserInfoHP},
            {SortTypeUnitList.stDescending,           CompareUnitUserInfoST},
            {SortTypeUnitList.raritydDescending,      CompareUnitUserInfoRareDescending},
            {SortTypeUnitList.raritydAscending,       CompareUnitUserInfoRareAscending},
        };

        //--個人別ソートリスト
        var listAllUnitUserInfo = new List<UnitUserInfo>(unitUserInfo.Values);
        // Only the new list is reordered; the dictionary keeps its own entries.
        listAllUnitUserInfo.Sort(sortDate[sortType]);

        return listAllUnitUserInfo;
    }

    /// <summary>
    /// 編成中キャラのソート
    /// </summary>
    /// <returns>The team unit build.</returns>
    /// <param name="unitUserInfo">Unit user info.</param>
    /// <param name="sortType">Sort type.</param>
    public List<UnitUserInfo> SortTeamUnitBuild(Dictionary<int, UnitUserInfo> unitUserInfo, SortTypeTeamUnitBuild sortType)
    {
        var sortData = new Dictionary<SortTypeTeamUnitBuild, Comparison<UnitUserInfo>>()
        {
            {SortTypeTeamUnitBuild.getDateDescending,      CompareUnitUserInfoGetDateDescending},
            {SortTypeTeamUnitBuild.getDateAscending,       CompareUnitUserInfoGetDateAscending},
            {SortTypeTeamUnitBuild.charNameAscending,      CompareUnitUserInfoNameAscending},
            {SortTypeTeamUnitBuild.levelDescending,        CompareUnitUserInfoLvDescending},
            {SortTypeTeamUnitBuild.leveAscending,          CompareUnitUserInfoLvAscending},
            {SortTypeTeamUnitBuild.attribute,              CompareUnitUserInfoAttribute},
            {SortTypeTeamUnitBuild.maxHpDescending,        CompareUnitUserInfoHP},
            {SortTypeTeamUnitBuild.stDescending,           CompareUnitUserInfoST},
            {SortTypeTeamUnitBuild.raritydDescending,      CompareUnitUserInfoRareDescending},
            {SortTypeTeamUnitBuild.raritydAscending,       CompareUnitUserInfoRareAscending},
        };

        //--個人別ソートリスト
        var listAllUnitUserInfo = new List<UnitUserInfo>(unitUserInfo.Values);
        listAllUnitUserInfo.Sort(sortData[sortType]);

        return listAllUnitUserInfo;
    }

    /// <summary>
    /// 支援キャラ改変のキャラソート
    /// </summary>
    /// <returns>The reinforcement detail.</returns>
    /// <param name="unitUserInfo">Unit user info.</param>
    /// <param name="sortType">Sort type.</param>
    public List<UnitUserInfo> SortReinforcementDetail(Dictionary<int, UnitUserInfo> unitUserInfo, SortTypeReinforcementDetail sortType)
    {
        var sortData = new Dictionary<SortTypeReinforcementDetail, Comparison<UnitUserInfo>>()
        {
            {SortTypeReinforcementDetail.getDateDescending,      CompareUnitUserInfoGetDateDescending},
            {SortTypeReinforcementDetail.getDateAscending,       CompareUnitUserInfoGetDateAscending},
            {SortTypeReinforcementDetail.charNameAscending,      CompareUnitUserInfoNameAscending},
            {SortTypeReinforcementDetail.levelDescending,        CompareUnitUserInfoLvDescending},
            {SortTypeReinforcementDetail.leveAscending,          CompareUnitUserInfoLvAscending},
            {SortTypeReinforcementDetail.attribute,              CompareUnitUserInfoAttribute},
            {SortTypeReinforcementDetail.maxHpDescending,        CompareUnitUserInfoHP},
            {SortTypeReinforcementDetail.stDescending,           CompareUnitUserInfoST},
            {SortTypeReinforcementDetail.raritydDescending,      CompareUnitUserInfoRareDescending},
            {SortTypeReinforcementDetail.raritydAscending,       CompareUnitUserInfoRareAscending},
        };

        //--個人別ソートリスト
        var listAllUnitUserInfo = new List<UnitUserInfo>(unitUserInfo.Values);
        listAllUnitUserInfo.Sort(sortData[sortType]);

        return listAllUnitUserInfo;
    }

    /// <summary>
    /// キャラのLvを上げる画面のキャラ一覧のソート
    /// </summary>
    /// <returns>The unit hp decreasing rate descending.</returns>
    /// <param name="unitUserInfo">Unit user info.</param>
    public List<UnitUserInfo> SortUnitHPDecreasingRateDescending(Dictionary<int, UnitUserInfo> unitUserInfo)
    {
        // Always uses the HP-rate order; no sort type is taken.
        var listAllUnitUserInfo = new List<UnitUserInfo>(unitUserInfo.Values);

        listAllUnitUserInfo.Sort(CompareUnitUserInfoHPDecreasingRateDescending);

        return listAllUnitUserInfo;
    }

    /// <summary>
    /// 装備のソート
    /// </summary>
    /// <returns>The equipture.</returns>
    /// <param name="equipUserInfo">Equip user info.</param>
    /// <param name="sortType">Sort type.</param>
    public List<EquipUserInfo> SortEquipment(Dictionary<int, EquipUserInfo> equipUserInfo, SortTypeEquipment sortType)
    {
        // Acquisition order for equipment is judged by mEUID, larger first for descending, and the
        // ascending entry swaps the arguments to reverse it. The rarity entries parse mRareRank as
        // an int on every comparison, so a non-numeric rank makes int.Parse throw during the sort.
        var sortDate = new Dictionary<SortTypeEquipment, Comparison<EquipUserInfo>>()
        {
            {SortTypeEquipment.weaponType,      CompareEquipUserInfoWeapon},
            {SortTypeEquipment.weaponName,      CompareEquipUserInfoName},
            {SortTypeEquipment.levelDescending, CompareEquipUserInfoLvDescending},
            {SortTypeEquipment.levelAscending,  CompareEquipUserInfoLvAscending},
            {SortTypeEquipment.getDateDescending, CompareEquipUserInfoEUID},
            {SortTypeEquipment.getDateAscending,  (x, y) => CompareEquipUserInfoEUID(y, x)},
            {SortTypeEquipment.raritydDescending, (x, y) => int.Parse(y.mRareRank).CompareTo(int.Parse(x.mRareRank))},
            {SortTypeEquipment.raritydAscending,  (x, y) => int.Parse(x.mRareRank).CompareTo(int.Parse(y.mRareRank))},
        };

        //--個人別ソートリスト
        var listAllEquipUserInfo = new List<EquipUserInfo>(equipUserInfo.Values);
        listAllEquipUserInfo.Sort(sortDate[sortType]);

        return listAllEquipUserInfo;
    }

    /// <summary>
    /// Dates are compared as text, character code by character code, not as parsed dates, so
    /// newest-first holds only where the strings order chronologically as written.
    /// </summary>
    int CompareUnitUserInfoGetDateDescending(UnitUserInfo x, UnitUserInfo y)
    {
        if (string.CompareOrdinal(x.mGetDate, y.mGetDate) > 0)
        {
            return -1;
        }
        else if (string.CompareOrdinal(x.mGetDate, y.mGetDate) < 0)
        {
            return +1;
        }
        return CompareUnitUserInfoGetUID(x, y);
    }

    /// <summary>
    /// Same text comparison as above with the signs flipped, oldest first.
    /// </summary>
    int CompareUnitUserInfoGetDateAscending(UnitUserInfo x, UnitUserInfo y)
    {
        if (string.CompareOrdinal(x.mGetDate, y.mGetDate) > 0)
        {
            return +1;
        }
        else if (string.CompareOrdinal(x.mGetDate, y.mGetDate) < 0)
        {
            return -1;
        }
        return CompareUnitUserInfoGetUID(x, y);
    }

    /// <summary>
    /// Ordinal comparison follows character codes, so upper-case Latin letters sort before
    /// lower-case and kana follow Unicode code point order.
    /// </summary>
    int CompareUnitUserInfoNameAscending(UnitUserInfo x, UnitUserInfo y)
    {
        //--名前短縮で比較しているのは[会話]のボイス用
        if (string.CompareOrdinal(x.mCharNameShort, y.mCharNameShort) > 0)
        {
            return +1;
        }
        else if (string.CompareOrdinal(x.mCharNameShort, y.mCharNameShort) < 0)
        {
            return -1;
        }
        return CompareUnitUserInfoGetUID(x, y);
    }

    /// <summary>
    /// Higher mLv first; equal levels fall through to mUID.
    /// </summary>
    int CompareUnitUserInfoLvDescending(UnitUserInfo x, UnitUserInfo y)
    {
        if (x.mLv > y.mLv)
        {
            return -1;
        }
        else if (x.mLv < y.mLv)
        {
            return +1;
        }
        return CompareUnitUserInfoGetUID(x, y);
    }

    int CompareUnitUserInfoLvAscending(UnitUserInfo x, UnitUserInfo y)
    {
        if (x.mLv > y.mLv)
        {
            return +1;
        }
        else if (x.mLv < y.mLv)
        {
            return -1;
        }
        return CompareUnitUserInfoGetUID(x, y);
    }

    /// <summary>
    /// Ascending by mAttribute value, then mUID.
    /// </summary>
    int CompareUnitUserInfoAttribute(UnitUserInfo x, UnitUserInfo y)
    {
        if (x.mAttribute > y.mAttribute)
        {
            return +1;
        }
        else if (x.mAttribute < y.mAttribute)
        {
            return -1;
        }
        return CompareUnitUserInfoGetUID(x, y);
    }

    /// <summary>
    /// Orders by maximum HP including equipment, largest first. GetEquipInfo is given a blank
    /// UnitUserInfo, whose mMHp afterwards is added to mHpBase and mMHp; for example 80 + 15 + 5
    /// gives 100. The equipment lookup is repeated for both units on every comparison, so a sort
    /// performs it roughly n log n times.
    /// </summary>
    int CompareUnitUserInfoHP(UnitUserInfo x, UnitUserInfo y)
    {
        //--装備込み
        var equipBase = new EquipBaseInfo();

        var equipmentXInfo = new UnitUserInfo();
        equipBase.GetEquipInfo(CSBaseParam.mEquipBaseInfo, x, equipmentXInfo);
        int xLvUpTotalMaxHp = x.mHpBase + x.mMHp + equipmentXInfo.mMHp;

        var equipmentYInfo = new UnitUserInfo();
        equipBase.GetEquipInfo(CSBaseParam.mEquipBaseInfo, y, equipmentYInfo);
        int yLvUpTotalMaxHp = y.mHpBase + y.mMHp + equipmentYInfo.mMHp;

        if (xLvUpTotalMaxHp > yLvUpTotalMaxHp)
        {
            return -1;
        }
        else if (xLvUpTotalMaxHp < yLvUpTotalMaxHp)
        {
            return +1;
        }
        return CompareUnitUserInfoGetUID(x, y);
    }

    /// <summary>
    /// Higher mEnergy first, then mUID.
    /// </summary>
    int CompareUnitUserInfoST(UnitUserInfo x, UnitUserInfo y)
    {
        if (x.mEnergy > y.mEnergy)
        {
            return -1;
        }
        else if (x.mEnergy < y.mEnergy)
        {
            return +1;
        }
        return CompareUnitUserInfoGetUID(x, y);
    }

    /// <summary>
    /// Higher mRareRank first; only equal ranks fall through to mUID.
    /// </summary>
    int CompareUnitUserInfoRareDescending(UnitUserInfo x, UnitUserInfo y)
    {
        return x.mRareRank != y.mRareRank ? y.mRareRank.CompareTo(x.mRareRank) : CompareUnitUserInfoGetUID(x, y);
    }

    int CompareUnitUserInfoRareAscending(UnitUserInfo x, UnitUserInfo y)
    {
        return x.mRareRank != y.mRareRank ? x.mRareRank.CompareTo(y.mRareRank) : CompareUnitUserInfoGetUID(x, y);
    }

    /// <summary>
    /// Ascending mWeapon; equal values return 0 with no tie-breaker.
    /// </summary>
    int CompareEquipUserInfoWeapon(EquipUserInfo x, EquipUserInfo y)
    {
        if (x.mWeapon > y.mWeapon)
        {
            return +1;
        }
        else if (x.mWeapon < y.mWeapon)
        {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// Ordinal name order, with 0 for identical names.
    /// </summary>
    int CompareEquipUserInfoName(EquipUserInfo x, EquipUserInfo y)
    {
        if (string.CompareOrdinal(x.mName, y.mName) > 0)
        {
            return +1;
        }
        else if (string.CompareOrdinal(x.mName, y.mName) < 0)
        {
            return -1;
        }
        return 0;
    }

    int CompareEquipUserInfoLvDescending(EquipUserInfo x, EquipUserInfo y)
    {
        if (x.mLv > y.mLv)
        {
            return -1;
        }
        else if (x.mLv < y.mLv)
        {
            return +1;
        }
        return 0;
    }

    int CompareEquipUserInfoLvAscending(EquipUserInfo x, EquipUserInfo y)
    {
        if (x.mLv > y.mLv)
        {
            return +1;
        }
        else if (x.mLv < y.mLv)
        {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// Orders by (max HP + mHp) / max HP ascending, with max HP computed as in
    /// CompareUnitUserInfoHP. For max 100 and mHp 20 the value is 1.2, so that unit sorts after one
    /// at max 100 and mHp 10, which scores 1.1. A max HP of 0 makes the division give Infinity or
    /// NaN; NaN fails both comparisons and falls through to mUID.
    /// </summary>
    public int CompareUnitUserInfoHPDecreasingRateDescending(UnitUserInfo x, UnitUserInfo y)
    {
        //--装備込み
        var equipBase = new EquipBaseInfo();

        var equipmentXInfo = new UnitUserInfo();
        equipBase.GetEquipInfo(CSBaseParam.mEquipBaseInfo, x, equipmentXInfo);
        float xLvUpTotalMaxHp = (x.mHpBase + x.mMHp + equipmentXInfo.mMHp + x.mHp) / (float)(x.mHpBase + x.mMHp + equipmentXInfo.mMHp);

        var equipmentYInfo = new UnitUserInfo();
        equipBase.GetEquipInfo(CSBaseParam.mEquipBaseInfo, y, equipmentYInfo);
        float yLvUpTotalMaxHp = (y.mHpBase + y.mMHp + equipmentYInfo.mMHp + y.mHp) / (float)(y.mHpBase + y.mMHp + equipmentYInfo.mMHp);

        if (xLvUpTotalMaxHp > yLvUpTotalMaxHp)
        {
            return +1;
        }
        else if (xLvUpTotalMaxHp < yLvUpTotalMaxHp)
        {
            return -1;
        }
        return CompareUnitUserInfoGetUID(x, y);
    }

    /// <summary>
    /// キャラのランダムソート専用
    /// </summary>
    /// <returns>CompareUnitUserInfoGetUUID</returns>
    public int CompareUnitUserInfoGetUUID(UnitUserInfo x, UnitUserInfo y)
    {
        // Plain ascending order by mUUID, returning 0 for equal values.
        if (x.mUUID > y.mUUID)
        {
            return +1;
        }
        else if (x.mUUID < y.mUUID)
        {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// キャラの共通ソート専用
    /// </summary>
    /// <returns>The compare unit user info get U.</returns>
    public int CompareUnitUserInfoGetUID(UnitUserInfo x, UnitUserInfo y)
    {
        // The shared tie-breaker for the unit comparers: ascending mUID, with 0 only when both
        // mUID values match.
        if (x.mUID > y.mUID)
        {
            return +1;
        }
        else if (x.mUID < y.mUID)
        {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// 装備の共通ソート専用
    /// </summary>
    /// <returns>The compare equip user info EU.</returns>
    public int CompareEquipUserInfoEUID(EquipUserInfo x, EquipUserInfo y)
    {
        // Descending: a larger mEUID returns -1 and sorts first, which SortEquipment uses for its
        // newest-first order.
        if (x.mEUID > y.mEUID)
        {
            return -1;
        }
        else if (x.mEUID < y.mEUID)
        {
            return +1;
        }
        return 0;
    }
}
