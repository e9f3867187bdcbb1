/*
 * A team icon that adds no members and behaves exactly like UnitTeamIcon.
 */
using UnityEngine;

public class UnitStartingTeamIcon : UnitTeamIcon {

}
