/*
 * Collects references to named children of the scene's GeneralEffectGameObject into one static
 * dictionary keyed by child name. The static constructor runs the first time the class is used, so
 * the scene holding that object must be loaded by then. The effect classes here reach their shared
 * objects through these keys.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// GeneralEffectGameObjectの全てのオブジェクトを生成する
/// </summary>
public class CSGeneralEffects
{
    /// <summary>
    /// GeneralEffectGameObjectに関する全てのオブジェクトList
    /// </summary>
    public static Dictionary<string, GameObject> mGeneralEffectGameObjectList;
    
    /// <summary>
    /// GeneralEffectGameObjectに関する全てのオブジェクトListに要素をインサートする
    /// </summary>
    static CSGeneralEffects()
    {
      // GameObject.Find returns only active objects, so GeneralEffectGameObject must be active
      // when this runs. A missing child name makes the .gameObject access throw, which leaves the
      // whole class unusable.
      mGeneralEffectGameObjectList = new Dictionary<string, GameObject>
      {   
          { "PaperEffect", GameObject.Find("GeneralEffectGameObject").gameObject.transform.FindChild("PaperEffect").gameObject },
          { "GetUnit", GameObject.Find("GeneralEffectGameObject").gameObject.transform.FindChild("GetUnit").gameObject },
          { "GetItem", GameObject.Find("GeneralEffectGameObject").gameObject.transform.FindChild("GetItem").gameObject },
          { "ADVDetail", GameObject.Find("GeneralEffectGameObject").gameObject.transform.FindChild("ADVDetail").gameObject },
          { "Clock", GameObject.Find("GeneralEffectGameObject").gameObject.transform.FindChild("Clock").gameObject },
          { "strengthen4", GameObject.Find("GeneralEffectGameObject").gameObject.transform.FindChild("strengthen4").gameObject },
          { "composition", GameObject.Find("GeneralEffectGameObject").gameObject.transform.FindChild("composition").gameObject },
          { "evolution", GameObject.Find("GeneralEffectGameObject").gameObject.transform.FindChild("evolution").gameObject },
          { "Transit", GameObject.Find("GeneralEffectGameObject").gameObject.transform.FindChild("Transit").gameObject },
      };
    }
}
