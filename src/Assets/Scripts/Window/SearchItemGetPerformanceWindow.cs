/*
 * Declares a window type that adds nothing to the Window base class.
 */
using UnityEngine;

public class SearchItemGetPerformanceWindow : Window
{
	
}
