/*
 * When enabled, hands this object's Selectable to UIControllerManager to reselect on the next
 * frame, running the coroutine on MonoManager. An object without a Selectable does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 当自己被激活,自动选中自己
/// </summary>
public class EnableAutoSelect : MonoBehaviour
{
    Selectable target;
    private void Awake()
    {
        target = GetComponent<Selectable>();
    }

    private void OnEnable()
    {
        if (target != null)
        {
            Singleton<MonoManager>.Instance().StartCoroutine(Singleton<UIControllerManager>.Instance().ReselectSelectableNextFrame(target));
        }
    }
}
