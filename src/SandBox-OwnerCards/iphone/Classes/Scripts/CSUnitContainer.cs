/*
 * Builds a nested layout of scene objects: a frame set holds team container sets, each holds one
 * team set, each team set holds unit containers, and each container holds one unit. Each
 * constructor passes its ID list to the CSObject base, builds its children, parents them under its
 * own first game object and then moves every child object. The target position is an offset taken
 * from a layout table, keyed by the first ID, plus the parent root's world position. Which layout,
 * child count and unit IDs apply is chosen by comparing the passed list with the static lists
 * using ==, which compares list references, so only the static instances themselves select the
 * special branches.
 */
using System.Collections.Generic;
using UnityEngine;
/* -----------------------------------------------------------------------------
/* BaseClass:CSObject
/* -----------------------------------------------------------------------------*/
public class CSUnitContainer:CSObject{

/// <summary>
/// The m unit container game object ID list.
/// </summary>
    public static List<int> mUnitContainerGameObjectIDList = new List<int>(){
        500002
    };
    /// <summary>
    /// Like the list above, these single-ID lists are passed to the constructors as they are;
    /// CSTeamSet compares the enemy and battle-result lists by reference, so a new list holding the
    /// same ID would take the default branch.
    /// </summary>
    public static List<int> mEnemyContainerGameObjectIDList = new List<int>(){
        500052
    };
    public static List<int> mBattleResutUnitContainerGameObjectIDList = new List<int>(){
        201030
    };
    public static List<int> mCutInUnitContainerGameObjectIDList = new List<int>(){
        200011
    };
    public static List<int> mCutInEnemyContainerGameObjectIDList = new List<int>(){
        200013
    };
    public static List<int> mGetUnitContainerGameObjectIDList = new List<int>(){
        203011
    };
    public static List<int> mReinforcementUnitContainerGameObjectIDList = new List<int>(){
        511001
    };

    /// <summary>
    /// The one unit placed inside this container; it is created, filled and positioned in the
    /// constructor.
    /// </summary>
    public CSUnit mUnitObject{ get;set; }
    /// <summary>
    /// Maps a container ID to a list whose first entry, if any, is the ID of a layout object that
    /// gives the unit's offset inside the container; an empty list means no offset.
    /// </summary>
    private Dictionary<int,List<int>> mUnitContainerGameObjectPosList;
    /// <summary>
    /// unitContainerGameObjectIDList[0] must be a key of the layout map built below, or the
    /// dictionary lookup throws KeyNotFoundException.
    /// </summary>
    public CSUnitContainer (List<int> unitContainerGameObjectIDList,List<int> unitGameObjectIDList, UnitUserInfo unitUserInfo) : base(unitContainerGameObjectIDList)
    {
        mUnitContainerGameObjectPosList = new Dictionary<int,List<int>> () {
            {
                500002, new List<int>(){500019}
            },
            {
                500052,new List<int>(){500051}
            },
            {
                201030,new List<int>()
            },
            {
                200011, new List<int>(){
                    200015
                }
            },{
                200013, new List<int>(){
                    200015
                }
            },{
                203011,new List<int>()
            },{
                511001,new List<int>(){
                    511002
                }
            }
        };
        // The unit is given its user info and parented under this container's root before any of
        // its objects are moved.
        mUnitObject = new CSUnit (unitGameObjectIDList);
        mUnitObject.UpdateUnitUserInfo (unitUserInfo);
        mUnitObject.CreateParentChildRelationship (this.mGameObjectInfoList [0]);
        Vector3 unitContainerPosition;
        // For container 500002 the offset is the mPosX/Y/Z of layout object 500019; containers
        // 201030 and 203011 have empty lists and get a zero offset.
        if(mUnitContainerGameObjectPosList[unitContainerGameObjectIDList[0]].Count>0) {
            GameObjectInfo gameObjectInfo = GameObjectInfo.GetGameObjectInfo (mUnitContainerGameObjectPosList [unitContainerGameObjectIDList [0]] [0]);
            unitContainerPosition = new Vector3 (gameObjectInfo.mPosX, gameObjectInfo.mPosY, gameObjectInfo.mPosZ);
        }else{
            unitContainerPosition = new Vector3 (0, 0, 0);
        }
        // Each unit object is moved to the layout offset plus the container root's world position
        // as it is at this moment, before any parent set has moved the container.
        foreach (KeyValuePair<int,GameObjectInfo> keyValuePair in mUnitObject.mGameObjectInfoDic) {
            TranslatePosition (keyValuePair.Value, new Vector3 (unitContainerPosition.x + this.mGameObjectInfoList [0].mGameObject.transform.position.x, unitContainerPosition.y + this.mGameObjectInfoList [0].mGameObject.transform.position.y, unitContainerPosition.z + this.mGameObjectInfoList [0].mGameObject.transform.position.z));
        }
    }
}



/* -----------------------------------------------------------------------------
/* BaseClass:CSObject
/* -----------------------------------------------------------------------------*/
public class CSTeamSet:CSObject{

    /// <summary>
    /// One container per slot, in slot order; index i matches layout entry i in the position table.
    /// </summary>
    public List<CSUnitContainer> mUnitContainerList {
        get;
        set;
    }
    /// <summary>
    /// Placeholder user infos with mUUID and mUID set to zero, one per slot; each container
    /// receives the entry with its own index.
    /// </summary>
    public List<UnitUserInfo> mEmptyUnitUserInfoList{ get; set; }

    /// <summary>
    /// The m team set A/B/C
    /// </summary>

    public static List<int> mTeamSetAGameObjectIDList = new List<int>(){
        505001
    };
    public static List<int> mTeamSetBGameObjectIDList = new List<int>(){
        506001
    };
    public static List<int> mTeamSetCGameObjectIDList = new List<int>(){
        201020
    };
    public static List<int> mTeamSetDGameObjectIDList = new List<int>(){
        511003
    };
    /// <summary>
    /// The unit-list and DD sets are picked out by reference in the constructor and get their own
    /// slot counts and layout rules.
    /// </summary>
    public static List<int> mTeamSetUnitListGameObjectIDList = new List<int>(){
        101091
    };
    public static List<int> mTeamSetDDGameObjectIDList = new List<int>(){
        509001
    };
    /// <summary>
    /// Maps a team set ID to its slot layout IDs. Most entries hold one ID per slot, but 101091's
    /// three entries are a grid origin, a column-spacing point and a row-spacing point.
    /// </summary>
    private Dictionary<int,List<int>> mTeamSetGameObjectPosList;
    /// <summary>
    /// teamSetGameObjectIDList[0] must be a key of the layout map; the default branch also needs at
    /// least four layout entries, one for each slot.
    /// </summary>
    public CSTeamSet (List<int> teamSetGameObjectIDList,List<int> unitContainerGameObjectIDList) : base(teamSetGameObjectIDList)
    {
        mTeamSetGameObjectPosList=new Dictionary<int,List<int>>(){
            {
                505001, new List<int>(){
                    505002,505003,505004,505005
                }
            },
            {
                506001, new List<int>(){
                    506002,506003,506004,506005
                }
            },
            {
                201020, new List<int>(){
                    201021,201022,201023,201024
                }
            },
            {
                511003, new List<int>(){
                    511004,511005,511006,511007
                }
            },
            {
                101091, new List<int>(){
                    101092,101093,101094
                }
            },
            {
                501099, new List<int>(){
                    505002,505003,505004,505005
                }
            },
            {
                509001, new List<int>(){
                    509011,509002,509012,509003,509013,509004,509014,509005,509015
                }
            }
        };
        // Unit-list sets get MaxUnitDef.num + 8 slots laid out on a grid; DD sets get 9, matching
        // their nine layout entries; all other sets get 4.
        int unitContainerCnt;
        if (teamSetGameObjectIDList == mTeamSetUnitListGameObjectIDList) {
            unitContainerCnt = (int)MaxUnitDef.num + 8;
        } else if (teamSetGameObjectIDList == mTeamSetDDGameObjectIDList) {
            unitContainerCnt = 9;
        } else {
            unitContainerCnt = 4;
        }


        mEmptyUnitUserInfoList = new List<UnitUserInfo> (unitContainerCnt);
        mUnitContainerList = new List<CSUnitContainer> (unitContainerCnt);
        // Both lists are created with exact capacity, and the placeholders are filled first so the
        // container loop can index them.
        for (int i = 0; i < unitContainerCnt; i++) {
            mEmptyUnitUserInfoList.Add (new UnitUserInfo ());
            mEmptyUnitUserInfoList[i].mUUID = 0;
            mEmptyUnitUserInfoList[i].mUID = 0;
        }
        List<int> unitGameObjectIDList;
        // Cut-in, get and reinforcement containers match none of these references and use the
        // normal unit IDs.
        if (unitContainerGameObjectIDList == CSUnitContainer.mEnemyContainerGameObjectIDList) {
            unitGameObjectIDList = CSUnit.mEnemyGameObjectIDList;
        } else if (unitContainerGameObjectIDList == CSUnitContainer.mUnitContainerGameObjectIDList) {
            unitGameObjectIDList = CSUnit.mUnitGameObjectIDList;
        } else if (unitContainerGameObjectIDList == CSUnitContainer.mBattleResutUnitContainerGameObjectIDList) {
            unitGameObjectIDList = CSUnit.mButtleResultUnitGameObjectIDList;
        } else {
            unitGameObjectIDList = CSUnit.mUnitGameObjectIDList;
        }
        for (int i = 0; i < unitContainerCnt; i++) {
            mUnitContainerList.Add (new CSUnitContainer (unitContainerGameObjectIDList, unitGameObjectIDList, mEmptyUnitUserInfoList [i]));
            // In a D set each container root is scaled by the ratio of the slot's width and height
            // to those of object 500002, the standard container, so it fills the smaller or larger
            // slot.
            if (teamSetGameObjectIDList == mTeamSetDGameObjectIDList) {
                
                float changeRatioW = GameObjectInfo.GetGameObjectInfo (mTeamSetGameObjectPosList [teamSetGameObjectIDList [0]] [i]).mWidth / GameObjectInfo.GetGameObjectInfo (500002).mWidth;
                float changeRatioH = GameObjectInfo.GetGameObjectInfo (mTeamSetGameObjectPosList [teamSetGameObjectIDList [0]] [i]).mHeight / GameObjectInfo.GetGameObjectInfo (500002).mHeight;
                this.TranslateLocalScale (mUnitContainerList [i].mGameObjectInfoList [0], new Vector3 (changeRatioW, changeRatioH, 1f));

            }
            // The container is parented under this set's root before its objects are moved.
            mUnitContainerList [i].CreateParentChildRelationship (this.mGameObjectInfoList [0]);
            Vector3 unitContainerPosition;
            // Slots fill a grid four columns wide. For i = 5 the column is 5 % 4 = 1 and the row
            // is 5 / 4 = 1, so x = origin.x + (spaceW - origin.x) * 1 and y = origin.y - (origin.y
            // - spaceH) * 1.
            if (teamSetGameObjectIDList == mTeamSetUnitListGameObjectIDList) {
                GameObjectInfo pos;
                pos = GameObjectInfo.GetGameObjectInfo (mTeamSetGameObjectPosList [teamSetGameObjectIDList [0]] [0]);
                float spaceW, spaceH;
                spaceW = GameObjectInfo.GetGameObjectInfo (mTeamSetGameObjectPosList [teamSetGameObjectIDList [0]] [1]).mPosX;
                spaceH = GameObjectInfo.GetGameObjectInfo (mTeamSetGameObjectPosList [teamSetGameObjectIDList [0]] [2]).mPosY;
                unitContainerPosition = new Vector3 (pos.mPosX + (spaceW - pos.mPosX) * (i % 4), pos.mPosY - (pos.mPosY - spaceH) * (i / 4), pos.mPosZ);
            } else if (teamSetGameObjectIDList == mTeamSetDDGameObjectIDList) {
                // In the DD layout the even indices 0, 2, 4, 6 and 8 map to 509011 to 509015;
                // those slots use z = 11 instead of their layout z, and odd slots keep the layout
                // z.
                GameObjectInfo pos = GameObjectInfo.GetGameObjectInfo (mTeamSetGameObjectPosList [teamSetGameObjectIDList [0]] [i]);
                if (i % 2 != 0) {
                    unitContainerPosition = new Vector3 (pos.mPosX, pos.mPosY, pos.mPosZ);
                } else {
                    unitContainerPosition = new Vector3 (pos.mPosX, pos.mPosY, 11.0f);
                }
            }else{
                // Each slot takes the position of its own layout entry at index i.
                if(mTeamSetGameObjectPosList[teamSetGameObjectIDList[0]].Count>0) {
                    GameObjectInfo gameObjectInfo = GameObjectInfo.GetGameObjectInfo (mTeamSetGameObjectPosList [teamSetGameObjectIDList [0]] [i]);
                    unitContainerPosition = new Vector3 (gameObjectInfo.mPosX, gameObjectInfo.mPosY, gameObjectInfo.mPosZ);
                }else{
                    unitContainerPosition = new Vector3 (0, 0, 0);
                }
            }
            // Every object of the container is moved to the slot position plus this set's root
            // world position.
            foreach (KeyValuePair<int,GameObjectInfo> keyValuePair in mUnitContainerList[i].mGameObjectInfoDic) {
                TranslatePosition (keyValuePair.Value, new Vector3 (unitContainerPosition.x + this.mGameObjectInfoList [0].mGameObject.transform.position.x, unitContainerPosition.y + this.mGameObjectInfoList [0].mGameObject.transform.position.y, unitContainerPosition.z + this.mGameObjectInfoList [0].mGameObject.transform.position.z));
            }
        }
    }
}


/* ----------------------------------------------------------------------------/* BaseClass:CSObject
/* -----------------------------------------------------------------------------*/
public class CSTeamContainerSet:CSObject{

    /// <summary>
    /// Objects of the main team container. When this exact list is passed, 108012 and 105035 get
    /// TapAction as their tap handler.
    /// </summary>
    public static List<int> mTeamContainerSetGameObjectIDList = new List<int>(){
        108006,
        108009,
        108010,
        108021,
        108022,
        108023,
        108024,
        108025,
        108026,
        108027,
        108011,
        108016,
        108012,
        108017,
        105035
    };
    public static List<int> mTeamContainerSetBGameObjectIDList = new List<int>(){
        503044
    };
    public static List<int> mTeamContainerSetBattleGameObjectIDList = new List<int>(){
        500022
    };
    public static List<int> mTeamContainerSetUnitListGameObjectIDList = new List<int>(){
        101090
    };
    public static List<int> mTeamContainerSetEnemyGameObjectIDList = new List<int>(){
        500071
    };
    public static List<int> mTeamContainerSetDSelectingGameObjectIDList = new List<int>(){
        511008
    };
    public static List<int> mTeamContainerSetDGameObjectIDList = new List<int>(){
        511009
    };
    public static List<int> mTeamContainerSetCGameObjectIDList = new List<int>(){
        201011,201012,201013,201014,201015,201017
    };
    public static List<int> mTeamContainerSetDDSelectingGameObjectIDList = new List<int>(){
        509020
    };
    public static List<int> mTeamContainerSetDDGameObjectIDList = new List<int>(){
        509021
    };
    /// <summary>
    /// Holds a single team set, created in the constructor.
    /// </summary>
    public List<CSTeamSet> mTeamSetList{ get;set; }
    public  int mTeamIndex{ get;set; }
    /// <summary>
    /// Maps a container set ID to an optional layout object for the team set's offset; only 108006
    /// and 201011 have one, and the rest place the team set at zero offset.
    /// </summary>
    private Dictionary<int,List<int>> mTeamContainerSetGameObjectPosList;
    /// <summary>
    /// Only teamContainerSetGameObjectIDList[0] is looked up, so that first ID must be a key of the
    /// map below.
    /// </summary>
    public CSTeamContainerSet (List<int> teamContainerSetGameObjectIDList,List<int> teamSetGameObjectIDList,List<int> unitContainerGameObjectIDList) : base(teamContainerSetGameObjectIDList)
    {
        mTeamContainerSetGameObjectPosList = new Dictionary<int,List<int>> () {
            {
                108006, new List<int>(){
                    501011
                }
            },
            {
                503044,new List<int>()
            },
            {
                500022,new List<int>()
            },
            {
                101090,new List<int>()
            },
            {
                500071,new List<int>()
            },
            {
                201011, new List<int>(){
                    201016
                }
            },
            {
                509020,new List<int>()
            },
            {
                509021,new List<int>()
            },
            {
                511008,new List<int>()
            },
            {
                511009,new List<int>()
            }
        };
        mTeamSetList = new List<CSTeamSet>(1);
        mTeamSetList.Add(new CSTeamSet(teamSetGameObjectIDList, unitContainerGameObjectIDList));
        // Object 108017 opens the shop whenever this set contains it, whichever ID list was
        // passed.
        if (this.mGameObjectInfoDic.ContainsKey (108017)) {
            this.mGameObjectInfoDic [108017].mTapAction = CSShopScreen.TransitionShop;
        }

        // The team set is parented before its objects are moved, the same order as in the classes
        // above.
        mTeamSetList[0].CreateParentChildRelationship (this.mGameObjectInfoList [0]);
        Vector3 unitContainerPosition;
        // For 108006 the offset is the position of layout object 501011; for 201011 it is the
        // position of 201016.
        if(mTeamContainerSetGameObjectPosList[teamContainerSetGameObjectIDList[0]].Count>0) {
            GameObjectInfo gameObjectInfo = GameObjectInfo.GetGameObjectInfo (mTeamContainerSetGameObjectPosList [teamContainerSetGameObjectIDList [0]] [0]);
            unitContainerPosition = new Vector3 (gameObjectInfo.mPosX, gameObjectInfo.mPosY, gameObjectInfo.mPosZ);
        }else{
            unitContainerPosition = new Vector3 (0, 0, 0);
        }
        foreach (KeyValuePair<int,GameObjectInfo> keyValuePair in mTeamSetList[0].mGameObjectInfoDic) {
            TranslatePosition (keyValuePair.Value, new Vector3 (unitContainerPosition.x + this.mGameObjectInfoList [0].mGameObject.transform.position.x, unitContainerPosition.y + this.mGameObjectInfoList [0].mGameObject.transform.position.y, unitContainerPosition.z + this.mGameObjectInfoList [0].mGameObject.transform.position.z));
        }
        // A reference comparison: only the static main list wires these two buttons, and both IDs
        // are in that list.
        if (teamContainerSetGameObjectIDList == mTeamContainerSetGameObjectIDList) {
            this.mGameObjectInfoDic [108012].mTapAction = TapAction;
            this.mGameObjectInfoDic [105035].mTapAction = TapAction;
        }
    }
    /// <summary>
    /// The tapped object's ID selects a handler on the vertical team build list screen, and the
    /// handler is called with this set so it knows which team was tapped. IDs without a handler are
    /// ignored. The screen is looked up on each tap; a missing entry throws KeyNotFoundException
    /// and an entry of another type throws InvalidCastException.
    /// </summary>
    public void TapAction(GameObject gameObject){
        CSVerticalTeamBuildListScreen teamBuildListScreen = (CSVerticalTeamBuildListScreen)CSListView.mScrollListDic [ListViewID.verticalTeamBuildListScreen];
        Dictionary<int,System.Action<CSTeamContainerSet>> method = new Dictionary<int,System.Action<CSTeamContainerSet>> () {
                {108012,teamBuildListScreen.SetInvestigateTeamButton},
                {105035,teamBuildListScreen.SelectExpeditionTeamButtonTapAction}
        };
        int objID = GameObjectInfo.GetGameObjectInfo (gameObject).mGameObjectID;
        if (method.ContainsKey (objID)) {
            method [objID] (this);
        }

    }
}
/* ----------------------------------------------------------------------------/* BaseClass:CSObject
/* -----------------------------------------------------------------------------*/

public class CSTeamFrameSet:CSObject{

    public static List<int> mTeamFrameSetGameObjectIDList = new List<int>(){
        501013
    };
    public static List<int> mTeamFrameSetBattleRsultGameObjectIDList = new List<int>(){
        201010
    };
    /// <summary>
    /// Team container sets in row order, top row first.
    /// </summary>
    public List<CSTeamContainerSet> mTeamContainerSetList{get;set;}
    /// <summary>
    /// Maps a frame set ID to the layout object that gives the first row's position and the row
    /// height.
    /// </summary>
    private Dictionary<int,List<int>> mTeamFrameSetGameObjectPosList;
    public CSTeamFrameSet(List<int> teamFrameSetListGameObjectIDList,List<int> teamContainerSetGameObjectIDList,List<int> teamSetGameObjectIDList,List<int> unitContainerGameObjectIDList):base(teamFrameSetListGameObjectIDList) {
        mTeamFrameSetGameObjectPosList = new Dictionary<int,List<int>> () {
            {
                501013, new List<int>(){
                    501012
                }
            },
            {
                201010, new List<int>(){
                    201011
                }
            }
        };
        // The capacity of 4 matches the largest row count below.
        mTeamContainerSetList = new List<CSTeamContainerSet> (4);
        int prePositionCnt;
        // The main frame set shows four team rows; any other list, such as the battle-result one,
        // shows one.
        if (teamFrameSetListGameObjectIDList == mTeamFrameSetGameObjectIDList) {
            prePositionCnt = 4;
        } else {
            prePositionCnt = 1;
        }
        for (int i = 0; i < prePositionCnt; i++) {
            mTeamContainerSetList.Add (new CSTeamContainerSet (teamContainerSetGameObjectIDList, teamSetGameObjectIDList, unitContainerGameObjectIDList));
            mTeamContainerSetList [i].CreateParentChildRelationship (this.mGameObjectInfoList [0]);
            Vector3 unitContainerPosition;
            if(mTeamFrameSetGameObjectPosList[teamFrameSetListGameObjectIDList[0]].Count>0) {
                GameObjectInfo gameObjectInfo = GameObjectInfo.GetGameObjectInfo(mTeamFrameSetGameObjectPosList[teamFrameSetListGameObjectIDList[0]][0]);
                // Each row moves down one layout height. With layout y 100 and height 30, rows 0
                // to 3 sit at y 100, 70, 40 and 10.
                unitContainerPosition = new Vector3 (gameObjectInfo.mPosX, gameObjectInfo.mPosY - gameObjectInfo.mHeight * i, gameObjectInfo.mPosZ);
            }else{
                unitContainerPosition = new Vector3 (0, 0, 0);
            }
            // Every object of the row's team container set is moved to the row position plus this
            // frame's root world position.
            foreach (KeyValuePair<int,GameObjectInfo> keyValuePair in mTeamContainerSetList[i].mGameObjectInfoDic) {
                TranslatePosition (keyValuePair.Value, new Vector3 (unitContainerPosition.x + this.mGameObjectInfoList [0].mGameObject.transform.position.x, unitContainerPosition.y + this.mGameObjectInfoList [0].mGameObject.transform.position.y, unitContainerPosition.z + this.mGameObjectInfoList [0].mGameObject.transform.position.z));
            }
        }
    }
}
