/*
 * Holds canvas and popup text references; its Start does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

///ダメージ演出クラス
public class Test_PopupDamage : MonoBehaviour
{
    public GameObject TargetCanvas;
    public GameObject PopupText;
    
    //起動時
    private void Start()
    {
    }
}
