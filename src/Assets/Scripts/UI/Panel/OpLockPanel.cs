/*
 * Shows a locking panel whenever any window is partway through showing or hiding. Awake records
 * the single instance and starts it hidden, and Process decides on each call whether the panel
 * should show.
 */
using UnityEngine;

/// <summary>
/// ウィンドウの表示・非表示の間、操作をロックするパネル
/// </summary>
public class OpLockPanel : Panel
{
    private static OpLockPanel s_Instance;

    protected override void Awake()
    {
        s_Instance = this;
        base.Awake();
        // base.Awake runs first, so the panel is registered in the shared panel list before it is
        // hidden.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 表示・非表示の途中のウィンドウがあればロックする
    /// </summary>
    public static void Process()
    {
        if (s_Instance == null) { return; }

        bool isLock = false;
        Window[] windows = Window.GetAllWindows();
        for (int i = 0; i < windows.Length; i++)
        {
            // A window counts as in transition when it is active but IsShowed is false. With no
            // windows, or none in transition, the panel is hidden.
            if (windows[i].gameObject.activeSelf && !windows[i].IsShowed)
            {
                isLock = true;
            }
        }

        if (isLock) { s_Instance.Show(); } else { s_Instance.Hide(); }
    }
}
