using UnityEngine;
/// <summary>
/// @brief IDを入力_ウィンドウ
/// </summary>
public class InputIDWindow : SubWindow {
}
