/*
 * Base class for tutorial panels. Init links the panel and its Tutorial both ways. Close ends the
 * tutorial through CloseWithOutHide, which calls SignOut and then SetOver, and then hides the
 * panel by the tutorial's panelName. The helpers restore gamepad selection one frame later and pin
 * hint objects to world positions.
 */
using UnityEngine;

/// <summary>
/// 教程面板基类
/// </summary>
public class TutorialBasePanel : BasePanel, IHideIgnore
{
    public Tutorial tutorial;

    public virtual void Init(Tutorial tutorial)
    {
        this.tutorial = tutorial;
        tutorial.panel = this;
    }

    /// <summary>
    /// 教程完成并关闭面板
    /// </summary>
    public virtual void Close()
    {
        CloseWithOutHide();
        Singleton<UIManager>.Instance().HidePanel(tutorial.panelName);
    }

    /// <summary>
    /// 教程完成，面板保留
    /// </summary>
    public void CloseWithOutHide()
    {
        tutorial.SignOut();
        tutorial.SetOver();
    }

    /// <summary>
    /// 手柄重新选中目标（默认本面板）中的第一个按钮
    /// </summary>
    public void ReselectCurrentActive(GameObject target = null)
    {
        if (target == null)
        {
            target = gameObject;
        }
        // The coroutine runs on MonoManager rather than on this panel, so it does not depend on
        // this panel's object being active.
        Singleton<MonoManager>.Instance().StartCoroutine(Singleton<UIControllerManager>.Instance().ReselectSelectableNextFrame(target));
    }

    /// <summary>
    /// 把提示物体放到世界坐标处
    /// </summary>
    public void SetScreenObjectTargetPos(Vector3 worldPos, GameObject target)
    {
        target.transform.position = worldPos;
        // x and y come from the world placement, while local z is forced to 0 so the hint sits on
        // its parent's plane.
        target.transform.localPosition = new Vector3(target.transform.localPosition.x, target.transform.localPosition.y, 0);
    }

    public void SetScreenObjectTargetPos(Transform follow, GameObject target)
    {
        SetScreenObjectTargetPos(follow.position, target);
    }
}
