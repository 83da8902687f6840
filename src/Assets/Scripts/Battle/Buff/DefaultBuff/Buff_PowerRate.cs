/*
 * Keeps the buff alive while at least one source holds it. Sources are kept in a list and a
 * duplicate add is ignored. Removing the last source removes the buff. Preview uses a separate
 * list, copied from the real one when a preview starts, so preview additions and removals never
 * touch the real list. Clearing power drops only the buff's own token.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Buff_PowerRate : Buff,IClearPower
{
    /// <summary>
    /// Each distinct object counts once however often it is added.
    /// </summary>
    List<object> sources = new List<object>();

    List<object> sourcesPreview = new List<object>();

    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);

        keyWordString = "KeyWord/PowerRate";
        showNum = false;

        CreateExhibitController();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);

        keyWordString = "KeyWord/PowerRate";
        showNum = false;
        num.Value = 2;

        CreateExhibitController();
    }

    /// <summary>
    /// 生成显示控制器
    /// </summary>
    public override void CreateExhibitController()
    {
        CreateExhibitControllerHandle(ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_power_rate"));
    }

    /// <summary>
    /// The copy makes each preview start from the real source list.
    /// </summary>
    protected override void PreviewStart()
    {
        base.PreviewStart();

        sourcesPreview.Clear();

        foreach (var item in sources)
        {
            sourcesPreview.Add(item);
        }
    }

    /// <summary>
    /// Uses the buff itself as a source token. OnClearPower removes only this token, so the buff
    /// survives if other sources remain.
    /// </summary>
    public void AddSourcePublic()
    {
        if (!sources.Contains(this))
        {
            sources.Add(this);
        }
    }

    public void AddSource(object source)
    {
        if (!sources.Contains(source))
        {
            sources.Add(source);
        }
    }

    /// <summary>
    /// A single call drops the source even if it was added several times. The buff is removed once
    /// the list is empty.
    /// </summary>
    public void RemoveSource(object source)
    {
        sources.Remove(source);
        CheckClear();
    }

    public void AddSourcePublicPreview()
    {
        if (!sourcesPreview.Contains(this))
        {
            sourcesPreview.Add(this);
        }
    }

    public void AddSourcePreview(object source)
    {
        if (!sourcesPreview.Contains(source))
        {
            sourcesPreview.Add(source);
        }
    }

    public void RemoveSourcePreview(object source)
    {
        sourcesPreview.Remove(source);
        CheckClearPreview();
    }

    void CheckClear()
    {
        if (sources.Count == 0)
        {
            Remove();
        }
    }

    void CheckClearPreview()
    {
        if (sourcesPreview.Count == 0)
        {
            RemovePreview();
        }
    }

    /// <summary>
    /// Drops the self token. If no other source is held, the buff is removed.
    /// </summary>
    public void OnClearPower()
    {
        sources.Remove(this);
        CheckClear();
    }
}
