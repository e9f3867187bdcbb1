/*
 * Holds the sound and closing handlers for the composition effect; Start and Update do nothing.
 * CloseComposeEquipment picks a sound from the front entry of the compose screen's result list,
 * then hides the effect object.
 */
using UnityEngine;

public class CSComposeEquipmentConfirmScreenMonoBehaviour : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}


    public void StartComposeEquipment(GameObject gameObject)
    {
        CSSound.GouseiSEPlay();
    }

    public void CloseComposeEquipment(GameObject gameObject)
    {
        CSComposeEquipmentScreen commonScreen = (CSComposeEquipmentScreen)CSCommonScreen.mCommonScreenDic[TransitionID.composeEquipment];

        // A positive front entry is a created equipment's EUID. A name containing full-width "＋１"
        // or "＋２" plays the great success sound and any other success the normal one, while an
        // empty list or a failure entry plays the failure sound.
        if (commonScreen.mGetComposeEquipmentList.Count > 0 && commonScreen.mGetComposeEquipmentList[0] > 0)
        {
            EquipUserInfo tempGetEquipmentUserInfo = new EquipUserInfo();
            tempGetEquipmentUserInfo = tempGetEquipmentUserInfo.GetEquipUserInfo(CSBaseParam.mEquipUserInfo, commonScreen.mGetComposeEquipmentList[0]);

            if (tempGetEquipmentUserInfo.mName.IndexOf("＋１") >= 0 || tempGetEquipmentUserInfo.mName.IndexOf("＋２") >= 0)
            {
                CSSound.GreatSuccessSEPlay();
            }
            else
            {
                CSSound.SuccessSEPlay();
            }
        }
        else
        {
            CSSound.FailureSEPlay();
        }

        CSGameObject.SetActive(CSGeneralEffects.mGeneralEffectGameObjectList["composition"], false);
    }
}
