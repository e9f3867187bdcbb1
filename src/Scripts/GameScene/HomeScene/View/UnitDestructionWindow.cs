/*
 * Declares an empty SubWindow subclass with no members of its own.
 */
using UnityEngine;

public class UnitDestructionWindow : SubWindow
{
}
