using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// スキル名CutInクラス
/// </summary>
public class CSSkillNameCutIn : CSObject
{
    /// <summary>
    /// スキル名CutIn背景GameObjectIDリスト
    /// </summary>
    public static List<int> mSkillNameCutInGameObjectIDList;

    /// <summary>
    /// スキル名CutInテキストを取得または設定します。
    /// </summary>
    /// <value>スキル名CutInテキスト</value>
    public string mSkillNameCutIn { get; set; }

    /// <summary>
    /// <see cref="CSSkillNameCutIn"/>クラスの新しいインスタンスを初期化
    /// 静的メンバー初期化
    /// </summary>
    static CSSkillNameCutIn() 
    {
        // One text object, 200026, holds the skill name.
        mSkillNameCutInGameObjectIDList = new List<int>
        {
            200026,
        };
    }
    
    /// <summary>
    /// <see cref="CSSkillNameCutIn"/>クラスの新しいインスタンスを初期化
    /// </summary>
    /// <param name="gameObjectIDList">GameObjectIDリスト</param>
    public CSSkillNameCutIn(List<int> gameObjectIDList) : base(gameObjectIDList)
    {
        
    }

    /// <summary>
    /// スキル名CutInユーザー情報UIオブジェクト初期化、スキル名CutInユーザー情報更新
    /// </summary>
    /// <param name="skillNameCutIn">スキル名CutIn文字列</param>
    public void UpdateSkillNameCutInUserInfo(string skillNameCutIn)
    {
        // Stored so UpdateSkillNameCutIn can redraw without an argument.
        mSkillNameCutIn = skillNameCutIn;
        UpdateSkillNameCutIn();
    }

    /// <summary>
    /// スキル名CutIn更新
    /// </summary>
    public void UpdateSkillNameCutIn()
    {
        // 200026 must be in the dictionary built from the ID list.
        CSTextGameObject.UpdateText(mGameObjectInfoDic[200026], mSkillNameCutIn);
    }
}
