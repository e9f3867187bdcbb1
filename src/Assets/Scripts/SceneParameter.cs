/*
 * Plain data carriers handed between scenes through ChangeScene and Setup. The base class holds
 * PrevSceneType, which HomeScene.Setting switches on, plus a previous-scene result. Each subclass
 * adds the data one scene needs or returns. SceneResult and its subclass hold scene outcomes.
 */
using System;
using System.Collections.Generic;

#region SceneParameter
public class SceneParameter
{
    #region Variables

    public Type PrevSceneType = null; // 前のシーンタイプ.
    public SceneResult PrevSceneResult = null; // 前のシーンの結果.

    #endregion	// Variables
}

public class BattleSceneParameter : SceneParameter
{
    #region Variables

    public string BattleSceneFile = string.Empty;
    public string MainTitle = string.Empty;
    public string SubTitle = string.Empty;
    public string BackGroundImage = string.Empty;
    /// <summary>
    /// Starts as a new empty instance, not null.
    /// </summary>
    public SearchSceneParameter SearchParam = new SearchSceneParameter();
    public Type WinNextSceneType = null;
    public Type LoseNextSceneType = null;
    public bool LastButtleFlg = false;

    #endregion	// Variables
}

public class EquipCreateSceneParameter : SceneParameter
{
    #region Variables

    public PlayData.EquipData[] Equips = null;
    public int[] CoinsCount = null;

    #endregion	// Variables
}

public class EvolutionSceneParameter : SceneParameter
{
    #region Variables

    public PlayData.UnitData BaseUnitData;
    public PlayData.UnitData EvolutionUnitData;
    public int[] CoinsCount;

    #endregion	// Variables
}

public class PowerUpSceneParameter : SceneParameter
{
    #region Variables

    /// <summary>
    /// PowerUpScene and HomeScene treat 0 as success and 1 as great success.
    /// </summary>
    public int Status;
    public PlayData.UnitData TargetUnitData;
    public PlayData.UnitData BeforeUnitData;
    public PlayData.UnitData[] MaterialUnitDatas;

	#endregion	// Variables
}

public class SearchSceneParameter : SceneParameter
{
    #region Variables

    public string ScenarioFileName = string.Empty;
    public PlayData.ScenarioData.SubScenarioData subScenarioData = null;
    /// <summary>
    /// HomeScene copies this list and the drop list below with ToArray when filling
    /// OperationResultWindow.
    /// </summary>
    public List<PlayData.UnitData> PlayerUnits = new List<PlayData.UnitData>();

    public string BattleSceneFile = string.Empty;
    public string MainTittleText = string.Empty;
    public string SubTittleText = string.Empty;
    /// <summary>
    /// Fixed at four entries unless replaced.
    /// </summary>
    public long[] unitsEXP = new long[4];
    public long playerEXP = 0;
    public List<DropItemData> dropItemDatas = new List<DropItemData>();
    public bool nowEventStory = false;
    public List<DropItemData> EventStoryDropItemDatas = new List<DropItemData>();

    public int ClearLargeNum = 0;
    public int ClearSmallNum = 0;
    public int[] KillCounts = null;

    #endregion	// Variables
}

public class StorySceneParameter : SceneParameter
{
    #region Variables

    public string ScenarioFileName = string.Empty;
    public List<DropItemData> dropItemDatas = new List<DropItemData>();
    public PlayData.ScenarioData.SubScenarioData subScenarioData = null;
    /// <summary>
    /// When true and drops exist, HomeScene grants them directly instead of opening the result
    /// window.
    /// </summary>
    public bool skipResult = false;
    /// <summary>
    /// Passed through to OperationResultWindow.Setup by HomeScene's story branch.
    /// </summary>
    public bool backHome = false;

    #endregion	// Variables
}
#endregion	// SceneParameter

#region SceneResult
public class SceneResult
{
    #region Variables

    #endregion	// Variables
}

public class BattleSceneResult : SceneResult
{
    #region Variables

    public int enemies;
    public int experience;
    /// <summary>
    /// Six counters, all starting at zero.
    /// </summary>
    public int[] attrCounts = new int[6] { 0, 0, 0, 0, 0, 0 };

    #endregion	// Variables
}
#endregion	// SceneResult
