/*
 * Gives lazy, shared access to a single loaded Bar prefab and stretches it vertically by
 * Define.SizeScale() whenever the screen size changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class BarController : MonoBehaviour
{

    public List<Effect_BreathingLights> lights;
    static BarController _barController;

    /// <summary>
    /// The first read loads the prefab at the origin; assignments are ignored.
    /// </summary>
    public static BarController barController
    {
        get
        {
            if (_barController == null)
            {
                _barController = Singleton<ResourcesManager>.Instance().LoadResNoCache<GameObject>("Prefabs/Background/Bar").GetComponent<BarController>();
                _barController.transform.position = Vector3.zero;
            }

            return _barController;
        }
        set { }
    }

    /// <summary>
    /// Both start at 0, so the first Update always applies the scale.
    /// </summary>
    int width, height;
    private void Update()
    {
        if (Screen.width != width || Screen.height != height)
        {
            float s = Define.SizeScale();
            transform.localScale = new Vector3(1, s, 1);
            width = Screen.width;
            height = Screen.height;
        }
    }
}
