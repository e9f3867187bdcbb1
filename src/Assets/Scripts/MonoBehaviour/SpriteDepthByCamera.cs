/*
 * Every frame, gives each direct child's UIWidget a depth from its distance to the camera, so
 * nearer widgets draw over farther ones.
 */
using UnityEngine;

public class SpriteDepthByCamera : MonoBehaviour
{
    [SerializeField]
    private Camera   m_Camera;

    /// <summary>
    /// 更新処理
    /// </summary>
    void Update()
    {
        int c = transform.childCount;
        for (int i = 0; i < c; i++)
        {
            UIWidget widget = transform.GetChild(i).GetComponent<UIWidget>();
            if (widget != null)
            {
                // The distance is scaled by ten and negated; 3.25 units gives depth -32.
                // Grandchildren are not visited.
                widget.depth = -(int)(Vector3.Distance(m_Camera.transform.position, widget.transform.position) * 10.0f);
            }
        }
    }
}
