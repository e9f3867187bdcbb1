/*
 * Unity component whose handlers play sounds around a reinforcement: one plays a sound when
 * reinforcement starts, and the other picks a sound from the result object's mSuccessFlag and then
 * hides the "strengthen4" general effect.
 */
using UnityEngine;

public class CSUnitReinforcementDetailModalScreenMonoBehaviour : MonoBehaviour {

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void StartUnitReinforcement(GameObject gameObject)
    {
        CSSound.GouseiSEPlay();
    }

    public void CloseUnitReinforcement(GameObject gameObject)
    {
        CSUnitReinforcementResultDetailModalScreen unitReinforcementResultDetail = (CSUnitReinforcementResultDetailModalScreen)CSModalScreen.mModalScreenDic[TransitionID.unitReinforcementResultDetail];
        int successFlag = unitReinforcementResultDetail.mUnitReinforcementResultDetailSet.mUnitReinforcementResultDetailObject.mSuccessFlag;
        // mSuccessFlag is set by the result object's UpdateStatusValue: 2 when every stat rose, 1
        // when some did, otherwise 0.
        if (successFlag == 2)
        {
            CSSound.GreatSuccessSEPlay();
        }
        else if (successFlag == 1)
        {
            CSSound.SuccessSEPlay();
        }
        else
        {
            CSSound.FailureSEPlay();
        }
        
        CSGameObject.SetActive(CSGeneralEffects.mGeneralEffectGameObjectList["strengthen4"], false);
    }
}
