/*
 * Holds the SearchUnitStatus assigned in the inspector as the recovery target.
 */
using UnityEngine;

public class SetRecoveryTargetUnit : MonoBehaviour
{

    [SerializeField]
    public SearchUnitStatus RecoveryTargetUnit;

    void Start()
    {
    }
}
