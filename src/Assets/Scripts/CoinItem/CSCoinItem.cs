/*
 * Builds the row of six coin counts plus a title, each shown as a text object looked up by a fixed
 * object ID in mGameObjectInfoDic, which the CSObject base fills from the ID list given to the
 * constructor. The constructor snapshots each count object's configured color as the default.
 * UpdateCoinItemUserInfo stores the list of possessions and the colors to use, then runs the six
 * per-coin update methods in turn. Each of those reads one fixed index of the list and writes it
 * into one fixed count object. UpdateCoinItemTitle is independent of the counts and can be called
 * before or after them.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CSCoinItem : CSObject
{
    //コインアイテムで利用するオブジェクトのIDリスト
    public static List<int> mCoinItemGameObjectIDList;

    //コインの枚数を設定する色
    private Dictionary<int, Color?> mSetCoinCountColor;
    //デフォルトの色
    private Dictionary<int, Color?> mSetCoinCountDefaultColor;

    //コインアイテムの持っている枚数
    public List<ItemUserInfo> mCoinItemUserDetailInfoList
    {
        get;
        set;
    }


    /// <summary>
    /// Fourteen IDs: 510002 carries the title and 510010 to 510015 carry the six counts; the rest
    /// are only passed through to the base constructor. The constructor indexes
    /// CSBaseParam.mGameObjectInfoBase with the six count IDs, so they must exist there.
    /// </summary>
    static CSCoinItem()
    {
        //コインアイテムで利用するオブジェクトのIDリスト
        mCoinItemGameObjectIDList = new List<int>()
        {
            510002,
            510003,
            510004,
            510007,
            510006,
            510005,
            510008,
            510009,
            510010,
            510013,
            510012,
            510011,
            510014,
            510015,
        };
    }


    //コンストラクタ
    public CSCoinItem(List<int> gameObjectIDList)
    :base(gameObjectIDList)
    {
        //コインの枚数を設定する色
        mSetCoinCountDefaultColor = new Dictionary<int, Color?>()
        {
            { 510010, CSBaseParam.mGameObjectInfoBase[510010].mColor},
            { 510013, CSBaseParam.mGameObjectInfoBase[510013].mColor},
            { 510012, CSBaseParam.mGameObjectInfoBase[510012].mColor},
            { 510011, CSBaseParam.mGameObjectInfoBase[510011].mColor},
            { 510014, CSBaseParam.mGameObjectInfoBase[510014].mColor},
            { 510015, CSBaseParam.mGameObjectInfoBase[510015].mColor},
        };

        // The working color map is a separate copy, so replacing or changing it never alters the
        // defaults kept for the null case in UpdateCoinItemUserInfo.
        mSetCoinCountColor = new Dictionary<int, Color?>(mSetCoinCountDefaultColor);
    }


    /////////////////////////////////////
    // パラメータ更新処理
    /////////////////////////////////////
    //コインアイテムの更新
    public void UpdateCoinItemUserInfo(List<ItemUserInfo> itemUserInfoList, Dictionary<int, Color?> setCoinCountColor)
    {
        //ユーザーの持っているアイテムの詳細情報
        mCoinItemUserDetailInfoList = itemUserInfoList;

        // A null color map means revert to the configured colors, so colors passed by an earlier
        // call do not carry over.
        if(setCoinCountColor == null)
        {
            mSetCoinCountColor = new Dictionary<int, Color?>(mSetCoinCountDefaultColor);
        }
        else
        {
            // The caller's map is copied, so later edits to it do not change what is drawn. It
            // must hold a non-null color for each of 510010 to 510015, or the count updates fail
            // on the lookup or on Nullable.Value.
            mSetCoinCountColor = new Dictionary<int, Color?>(setCoinCountColor);
        }

        //コインアイテムのパラメータ更新
        UpdateCoinItemFIPossessions();
        // Each per-coin method reads a fixed index: 0 to 510010, 1 to 510011, 2 to 510012, 3 to
        // 510013, 4 to 510014, 5 to 510015. The list therefore needs at least six entries or
        // ArgumentOutOfRangeException is thrown. Entries past index 5 are ignored.
        UpdateCoinItemWIPossessions();
        UpdateCoinItemEAPossessions();
        UpdateCoinItemWAPossessions();
        UpdateCoinItemLIPossessions();
        UpdateCoinItemDAPossessions();
    }
    //コインアイテムのタイトル更新
    public void UpdateCoinItemTitle(string title)
    {
        // Only the text changes here. Position, size and color are left as the object already has
        // them.
        CSTextGameObject.UpdateText(mGameObjectInfoDic[510002], title);
    }
    //コインアイテム(火)の所持枚数更新
    public void UpdateCoinItemFIPossessions()
    {
        // The position passed in is a copy of the object's current world position, so the text
        // stays where it is. The font size is FONT_SIZE times the object's mWidth, so a wider
        // object gets larger text. For example, with mPossessions 12 the object shows "12".
        CSTextGameObject.UpdateText
        (
            mGameObjectInfoDic[510010],
            mCoinItemUserDetailInfoList[0].mPossessions.ToString(),
            new Vector3
            (
                mGameObjectInfoDic[510010].mGameObject.transform.position.x,
                mGameObjectInfoDic[510010].mGameObject.transform.position.y,
                mGameObjectInfoDic[510010].mGameObject.transform.position.z
            ),
            CSBaseParam.FONT_SIZE * mGameObjectInfoDic[510010].mWidth,
            mGameObjectInfoDic[510010].mTextAnchor,
            mSetCoinCountColor[510010].Value
        );
    }
    //コインアイテム(水)の所持枚数更新
    public void UpdateCoinItemWIPossessions()
    {
        // Same as the 510010 update, but reads list index 1 into object 510011.
        CSTextGameObject.UpdateText
        (
            mGameObjectInfoDic[510011],
            mCoinItemUserDetailInfoList[1].mPossessions.ToString(),
            new Vector3
            (
                mGameObjectInfoDic[510011].mGameObject.transform.position.x,
                mGameObjectInfoDic[510011].mGameObject.transform.position.y,
                mGameObjectInfoDic[510011].mGameObject.transform.position.z
            ),
            CSBaseParam.FONT_SIZE * mGameObjectInfoDic[510011].mWidth,
            mGameObjectInfoDic[510011].mTextAnchor,
            mSetCoinCountColor[510011].Value
        );
    }
    //コインアイテム(地)の所持枚数更新
    public void UpdateCoinItemEAPossessions()
    {
        // Reads list index 2 into object 510012.
        CSTextGameObject.UpdateText
        (
            mGameObjectInfoDic[510012],
            mCoinItemUserDetailInfoList[2].mPossessions.ToString(),
            new Vector3
            (
                mGameObjectInfoDic[510012].mGameObject.transform.position.x,
                mGameObjectInfoDic[510012].mGameObject.transform.position.y,
                mGameObjectInfoDic[510012].mGameObject.transform.position.z
            ),
            CSBaseParam.FONT_SIZE * mGameObjectInfoDic[510012].mWidth,
            mGameObjectInfoDic[510012].mTextAnchor,
            mSetCoinCountColor[510012].Value
        );
    }
    //コインアイテム(風)の所持枚数更新
    public void UpdateCoinItemWAPossessions()
    {
        // Reads list index 3 into object 510013.
        CSTextGameObject.UpdateText
        (
            mGameObjectInfoDic[510013],
            mCoinItemUserDetailInfoList[3].mPossessions.ToString(),
            new Vector3
            (
                mGameObjectInfoDic[510013].mGameObject.transform.position.x,
                mGameObjectInfoDic[510013].mGameObject.transform.position.y,
                mGameObjectInfoDic[510013].mGameObject.transform.position.z
            ),
            CSBaseParam.FONT_SIZE * mGameObjectInfoDic[510013].mWidth,
            mGameObjectInfoDic[510013].mTextAnchor,
            mSetCoinCountColor[510013].Value
        );
    }
    //コインアイテム(光)の所持枚数更新
    public void UpdateCoinItemLIPossessions()
    {
        // Reads list index 4 into object 510014.
        CSTextGameObject.UpdateText
        (
            mGameObjectInfoDic[510014],
            mCoinItemUserDetailInfoList[4].mPossessions.ToString(),
            new Vector3
            (
                mGameObjectInfoDic[510014].mGameObject.transform.position.x,
                mGameObjectInfoDic[510014].mGameObject.transform.position.y,
                mGameObjectInfoDic[510014].mGameObject.transform.position.z
            ),
            CSBaseParam.FONT_SIZE * mGameObjectInfoDic[510014].mWidth,
            mGameObjectInfoDic[510014].mTextAnchor,
            mSetCoinCountColor[510014].Value
        );
    }
    //コインアイテム(闇)の所持枚数更新
    public void UpdateCoinItemDAPossessions()
    {
        // Reads list index 5 into object 510015, the last index the six updates read.
        CSTextGameObject.UpdateText
        (
            mGameObjectInfoDic[510015],
            mCoinItemUserDetailInfoList[5].mPossessions.ToString(),
            new Vector3
            (
                mGameObjectInfoDic[510015].mGameObject.transform.position.x,
                mGameObjectInfoDic[510015].mGameObject.transform.position.y,
                mGameObjectInfoDic[510015].mGameObject.transform.position.z
            ),
            CSBaseParam.FONT_SIZE * mGameObjectInfoDic[510015].mWidth,
            mGameObjectInfoDic[510015].mTextAnchor,
            mSetCoinCountColor[510015].Value
        );
    }
}
