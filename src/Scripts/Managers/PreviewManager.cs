/*
 * Tracks one module preview at a time and announces its start and end through EventCenter. Callers
 * run CheckPreview first; it refuses while an exchange is under way and ends any running preview.
 * StartPreview then stores the target and the end callback, raises previewStart and runs the
 * preview action.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 预览管理器，预览/切换模块有用到
/// </summary>
public class PreviewManager : Singleton<PreviewManager>
{
    /// <summary>
    /// 是否预览中
    /// </summary>
    public bool isPreviewing = false;

    /// <summary>
    /// 预览的模块对象 其他模块只需要全灰显即可
    /// </summary>
    public ShipUnitController previewUnit;

    /// <summary>
    /// 切换中，防止玩家乱动导致预览中的格子和框错乱
    /// </summary>
    public bool isExchanging = false;

    public Vector2Int startCoor;
    public ShipCell startCell;

    /// <summary>
    /// 用于最后换模块的,需要在预览替换前存储
    /// </summary>
    public ShipCell enterCell;

    private System.Action endAction;

    /// <summary>
    /// 必须调用之后才能进行预览
    /// </summary>
    public bool CheckPreview()
    {
        if (isExchanging)
        {
            return false;
        }
        if (isPreviewing)
        {
            EndPreview();
        }

        return true;
    }

    public void StartPreview(System.Action previewAction, ShipUnitController target = null, System.Action endAction = null)
    {
        previewUnit = target;
        isPreviewing = true;
        this.endAction = endAction;
        Singleton<EventCenter>.Instance().EventTrigger(EventName.previewStart, target);
        previewAction();
    }

    public void EndPreview()
    {
        if (!isPreviewing)
        {
            return;
        }
        if (previewUnit != null)
        {
            // If the unit's CheckLoadFlag fails, the error is logged and the preview stays active,
            // with no events raised.
            if (!previewUnit.CheckLoadFlag())
            {
                Debug.LogError("预览结束时错误");
                return;
            }
        }
        // previewEndPre is raised while previewUnit is still set. The state is then cleared, the
        // end callback runs once, and previewEnd and previewEndOver follow.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.previewEndPre, previewUnit);

        isPreviewing = false;
        previewUnit = null;

        if (endAction != null)
        {
            endAction();
            endAction = null;
        }
        Singleton<EventCenter>.Instance().EventTrigger(EventName.previewEnd);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.previewEndOver);
    }

}
