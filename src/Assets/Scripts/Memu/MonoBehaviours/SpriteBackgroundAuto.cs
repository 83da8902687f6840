/*
 * Scales this object uniformly to 100 times Define.SizeScale, recomputing only when the screen
 * size differs from the cached width and height.
 */
using UnityEngine;

public class SpriteBackgroundAuto : MonoBehaviour
{
    public int width;
    public int height;
    void Update()
    {
        if (Screen.width != width || Screen.height != height){
            float screenScale = Define.SizeScale() * 100;
            transform.localScale = new Vector3(screenScale , screenScale , screenScale);
            width = Screen.width;
            height = Screen.height;
        }
    }
    /// <summary>
    /// 1920 by 1080 gives a ratio of 1.7777778 and so returns 1; wider screens return less than 1.
    /// </summary>
    public static float SizeScale() {
        return 1f + (1.7777778f - ((float)Screen.width / (float)Screen.height));
    }
}
