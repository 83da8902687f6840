/*
 * Banner strip that mirrors ItemManager's treasure list. Init subscribes to the add and remove
 * events, and each event triggers a full rebuild: all pooled cells are hidden, then one cell is
 * reactivated or created for each treasure, in list order. SetGridCount narrows the grid so talent
 * skills keep their share of the row. OnDestroyHandly drops both subscriptions.
 */
using System.Collections.Generic;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;
using Utils;

/// <summary>
/// 横幅上的宝物栏（BannerPanel的子面板），随宝物增减刷新
/// </summary>
public class TreasurePanel : BasePanel
{
    public GridLayoutGroup grid;
    /// <summary>
    /// 宝物栏与特质共用一行的格子数
    /// </summary>
    public int gridCount = 12;
    /// <summary>
    /// Pool filled by CreateResourcesByLowUse; cells are never destroyed here, only hidden and
    /// reused.
    /// </summary>
    private List<TreasureCell> cells = new List<TreasureCell>();

    public void Init()
    {
        // Removing before adding keeps repeated Init calls from leaving the handlers registered
        // twice.
        Singleton<EventCenter>.Instance().RemoveEventListener<ItemTreasure>(EventName.addTreasure, AddTreasure);
        Singleton<EventCenter>.Instance().RemoveEventListener<DataTreasure>(EventName.removeTreasure, RemoveTreasure);
        Singleton<EventCenter>.Instance().AddEventListener<ItemTreasure>(EventName.addTreasure, AddTreasure);
        Singleton<EventCenter>.Instance().AddEventListener<DataTreasure>(EventName.removeTreasure, RemoveTreasure);
        RefreshOnBanner();
    }

    public void RefreshOnBanner()
    {
        // Hiding every cell first returns all of them to the pool, so the loop below reuses them
        // before loading new ones.
        foreach (TreasureCell cell in cells)
        {
            cell.gameObject.SetActive(false);
        }
        foreach (ItemTreasure item in Singleton<ItemManager>.Instance().treasures)
        {
            // Each cell is re-initialized, which also updates the treasure's link to its cell and
            // its grey state.
            cells.CreateResourcesByLowUse(grid.transform, FilePath.treasureCell).Init(item);
        }
    }

    /// <summary>
    /// 特质占去的格子不放宝物
    /// </summary>
    public void SetGridCount()
    {
        // Example: gridCount 12 with 3 talent skills gives a constraint count of 9; 12 or more
        // talents still give 1, never 0.
        grid.constraintCount = Mathf.Max(1, gridCount - Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills.Count);
    }

    private void AddTreasure(ItemTreasure itemTreasure)
    {
        RefreshOnBanner();
    }

    private void RemoveTreasure(DataTreasure dataTreasure)
    {
        RefreshOnBanner();
    }

    public override void OnDestroyHandly()
    {
        base.OnDestroyHandly();
        Singleton<EventCenter>.Instance().RemoveEventListener<ItemTreasure>(EventName.addTreasure, AddTreasure);
        Singleton<EventCenter>.Instance().RemoveEventListener<DataTreasure>(EventName.removeTreasure, RemoveTreasure);
    }
}
