/*
 * Declares a sub-window type with no members of its own.
 */
using UnityEngine;

public class BuyConfirmWindow : SubWindow
{
}
