/*
 * Keeps the list of PowerData entries attached to one ship unit and turns them into a single power
 * number. Beside the live list sits a preview overlay of staged additions and removals. While
 * PreviewManager reports previewing, GetPowerDatas, GetUnitPowerAddedTotal and TotalPower read the
 * live list minus preview removals plus preview additions; otherwise they read the live list
 * alone. Changes to entries of type PowerAdded raise powerAddedChange through EventCenter.
 * InitListener must be called for the clearLoad handler and the per-frame Updater to run, and
 * Updater raises shipUnitTotalPowerChange when the last live TotalPower result rose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;
using DG.Tweening;
using VInspector;
using Utils;
using Lean.Localization;

public class PowerDataContainer
{
    public ShipUnitController shipUnitController; // 所属的舰船单元
    public List<PowerData> powerDatas = new List<PowerData>(); // 能力值数据
    /// <summary>
    /// Entries staged by AddPowerDataPreview; they count only while previewing and are dropped by
    /// ClearPreview or ClearPowerDataPreview.
    /// </summary>
    private List<PowerData> powerDatasPreviewAdd = new List<PowerData>(); // 能力值数据预览-添加
    /// <summary>
    /// Live entries hidden while previewing; they stay in powerDatas, and membership here only
    /// excludes them from preview reads.
    /// </summary>
    private List<PowerData> powerDatasPreviewRemove = new List<PowerData>(); // 能力值数据预览-移除
    /// <summary>
    /// OnClear removes these entries from powerDatas on the next clearLoad event, and Clone carries
    /// their membership over to the cloned entries.
    /// </summary>
    public List<PowerData> clearDatas = new List<PowerData>(); // 清除数据
    private List<PowerData> clearAdds = new List<PowerData>(); // 清除数据-添加
    private int powerTotal = 0; // 能力值总和
    private int powerExtraTotal = 0; // 能力值额外总和
    private int powerTotalPreview = 0; // 能力值总和预览
    private int powerExtraTotalPreview = 0; // 能力值额外总和预览
    private int powerAddedTotal = 0; // 额外获得能力值
    private int powerAddedTotalPreview = 0; // 额外获得能力值预览
    /// <summary>
    /// Holds the last non-preview TotalPower result; preview calculations never overwrite it.
    /// </summary>
    private int _totalPowerLast;
    /// <summary>
    /// pre and cur hold the previous and latest live totals that Updater compares each frame;
    /// previewPre and previewCur track preview totals but are only synced and never raise an event.
    /// </summary>
    private int pre;
    private int cur;
    private int previewPre;
    private int previewCur;

    public PowerDataContainer(ShipUnitController shipUnitController)
    {
        this.shipUnitController = shipUnitController;
    }

    public void InitListener()
    {
        Singleton<EventCenter>.Instance().AddEventListener(EventName.clearLoad, OnClear);
        Singleton<MonoManager>.Instance().AddUpdateListener(Updater);
    }

    public void RemoveListener()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.clearLoad, OnClear);
        Singleton<MonoManager>.Instance().RemoveUpdateListener(Updater);
    }

    ~PowerDataContainer()
    {
        RemoveListener();
    }

    /// <summary>
    /// An entry already present is ignored, so adding it twice neither duplicates it nor raises a
    /// second powerAddedChange. The entry's owner is overwritten with this container's unit.
    /// </summary>
    public void AddPowerData(PowerData powerData)
    {
        if(!powerDatas.Contains(powerData))
        {
            powerData.shipUnitController = this.shipUnitController;
            powerDatas.Add(powerData);
            if(powerData.powerDataType == PowerDataType.PowerAdded)
            {
                Singleton<EventCenter>.Instance().EventTrigger(EventName.powerAddedChange, powerData);
            }
        }
    }

    /// <summary>
    /// Stages an entry for preview only and leaves powerDatas untouched, yet a PowerAdded entry
    /// still raises powerAddedChange so listeners can refresh.
    /// </summary>
    public void AddPowerDataPreview(PowerData powerData)
    {
        if (!powerDatasPreviewAdd.Contains(powerData))
        {
            powerData.shipUnitController = this.shipUnitController;
            powerDatasPreviewAdd.Add(powerData);
            if (powerData.powerDataType == PowerDataType.PowerAdded)
            {
                Singleton<EventCenter>.Instance().EventTrigger(EventName.powerAddedChange, powerData);
            }
        }
    }

    public void ClearPreview()
    {
        powerDatasPreviewAdd.Clear();
        powerDatasPreviewRemove.Clear();
    }

    /// <summary>
    /// While previewing, this builds a fresh list of live entries not marked for preview removal,
    /// followed by preview additions. Outside preview it returns powerDatas itself, so a caller
    /// that changes the result changes the live list.
    /// </summary>
    public List<PowerData> GetPowerDatas()
    {
        if(Singleton<PreviewManager>.Instance().isPreviewing)
        {
            List<PowerData> list = new List<PowerData>();

            foreach (var item in powerDatas)
            {
                if(!powerDatasPreviewRemove.Contains(item))
                {
                    list.Add(item);
                }
            }

            foreach (var item in powerDatasPreviewAdd)
            {
                list.Add(item);
            }

            return list;
        }
        else
        {
            return powerDatas;
        }
    }

    public bool RemovePowerData(PowerData powerData)
    {
        bool b = RemoveDataOne(powerData);
        
        return b;
    }

    /// <summary>
    /// Returns false and raises nothing when the entry is not in the live list.
    /// </summary>
    private bool RemoveDataOne(PowerData powerData)
    {
        if (powerDatas.Contains(powerData))
        {
            powerDatas.Remove(powerData);
            if (powerData.powerDataType == PowerDataType.PowerAdded)
            {
                Singleton<EventCenter>.Instance().EventTrigger(EventName.powerAddedChange, powerData);
            }

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// A live entry is only marked as removed, and announced if it is PowerAdded. An entry that
    /// exists only as a preview addition is simply unstaged, with no event. Returns false when the
    /// entry is in neither list.
    /// </summary>
    public bool RemovePowerDataPreview(PowerData powerData)
    {
        if (powerDatas.Contains(powerData))
        {
            powerDatasPreviewRemove.Add(powerData);
            if (powerData.powerDataType == PowerDataType.PowerAdded)
            {
                Singleton<EventCenter>.Instance().EventTrigger(EventName.powerAddedChange, powerData);
            }
            return true;
        }
        else
        {
            if (powerDatasPreviewAdd.Contains(powerData))
            {
                powerDatasPreviewAdd.Remove(powerData);
                return true;
            }
            return false;
        }
    }

    public void ClearPowerData()
    {
        powerDatas.Clear();
    }

    /// <summary>
    /// Previews an empty container: every live entry is marked removed and all staged additions are
    /// dropped.
    /// </summary>
    public void ClearPowerDataPreview()
    {
        foreach (var item in powerDatas)
        {
            powerDatasPreviewRemove.Add(item);
        }
        powerDatasPreviewAdd.Clear();
    }

    /// <summary>
    /// Computes both sums in one pass whatever the mode, then returns the one matching the preview
    /// state. Example: live entries add 2 and 3, the 3 is marked for preview removal, and a preview
    /// addition adds 4; the live total is 5 and the preview total is 6.
    /// </summary>
    public int GetUnitPowerAddedTotal()
    {
        powerAddedTotal = 0;
        powerAddedTotalPreview = 0;

        foreach (var item in powerDatas)
        {
            powerAddedTotal += item.powerAdded;
            if (!powerDatasPreviewRemove.Contains(item))
            {
                powerAddedTotalPreview += item.powerAdded;
            }
        }

        foreach (var item in powerDatasPreviewAdd)
        {
            powerAddedTotalPreview += item.powerAdded;
        }

        if (Singleton<PreviewManager>.Instance().isPreviewing)
        {
            return powerAddedTotalPreview;
        }
        else
        {
            return powerAddedTotal;
        }
    }

    /// <summary>
    /// Returns 0 for an inactive unit. It also returns 0 for an enemy unit whose break count is 0,
    /// checking the preview count first while previewing and then the live count. Otherwise it sums
    /// power and powerExtra over the live and preview views, adding the PowerAdded sums only when
    /// the gate below holds.
    /// </summary>
    public int TotalPower()
    {
        if (shipUnitController != null)
        {
            if (shipUnitController is EnemyShipUnitController)
            {
                if (Singleton<PreviewManager>.Instance().isPreviewing && (shipUnitController.shipController as EnemyShipController).breakSystem.breakCountPreview.Value == 0)
                {
                    return 0;
                }
                else if ((shipUnitController.shipController as EnemyShipController).breakSystem.breakCount.Value == 0)
                {
                    return 0;
                }
            }
        }

        if (!shipUnitController.shipUnitActive)
        {
            return 0;
        }
        
        // All six running sums are fields reused across calls, so they must be reset before
        // accumulating.
        powerTotal = 0;
        powerExtraTotal = 0;
        powerAddedTotal = 0;
        powerTotalPreview = 0;
        powerExtraTotalPreview = 0;
        powerAddedTotalPreview = 0;
        // 计算额外获得的能力值总和
        foreach (var item in powerDatas)
        {
            powerAddedTotal += item.powerAdded;
            if (!powerDatasPreviewRemove.Contains(item))
            {
                powerAddedTotalPreview += item.powerAdded;
            }
        }

        foreach (var item in powerDatasPreviewAdd)
        {
            powerAddedTotalPreview += item.powerAdded;
        }

        // hasSlot is set only from the preview view (live entries not marked removed, plus preview
        // additions), yet it gates the added power for both the live and the preview totals.
        bool hasSlot = false;
        // 计算能力值总和
        foreach (var item in powerDatas)
        {
            powerTotal += item.power;
            powerExtraTotal += item.powerExtra;
            if (!powerDatasPreviewRemove.Contains(item))
            {
                if (item.slot != null)
                {
                    hasSlot = true;
                }
                powerTotalPreview += item.power;
                powerExtraTotalPreview += item.powerExtra;
            }
        }

        foreach (var item in powerDatasPreviewAdd)
        {
            powerTotalPreview += item.power;
            if (item.slot != null)
            {
                hasSlot = true;
            }
            powerExtraTotalPreview += item.powerExtra;
        }

        // 必须拥有属于自己的能力数据，额外得到的能力数据才被激活并计算
        if (hasSlot || ((shipUnitController is PlayerShipUnitController) && shipUnitController.shipController.playerflag && Define.defineValue.autoPower))
        {
            // Apart from a slotted entry, added power is also granted to a player unit whose
            // controller has playerflag set, when the global autoPower setting is on.
            powerTotal += powerAddedTotal;
            powerTotalPreview += powerAddedTotalPreview;
        }


        // 最终计算
        int value = (powerTotal + powerExtraTotal) * (1 + (shipUnitController.GetBuff<Buff_PowerRate>() == null ? 0 : 1));
        // The sum is doubled when a Buff_PowerRate is present and kept as is otherwise, then
        // negatives are clamped to 0. Example: power 3, gated-in added 2 and extra 1, with the
        // buff, give (3+2+1)*2 = 12.
        if (value < 0) value = 0;

        int valuePreview = (powerTotalPreview + powerExtraTotalPreview) * (1 + (shipUnitController.GetBuff<Buff_PowerRate>() == null ? 0 : 1));
        if (valuePreview < 0) valuePreview = 0;

        // The live result is stored only outside preview, so previewing leaves the value Updater
        // tracks unchanged.
        if (_totalPowerLast != value && !Singleton<PreviewManager>.Instance().isPreviewing)
        {
            _totalPowerLast = value;
        }

        if(Singleton<PreviewManager>.Instance().isPreviewing)
        {
            // previewCur records the preview figure for Updater; cur is set only in the live
            // branch below.
            previewCur = valuePreview;
            return valuePreview;
        }
        else
        {
            cur = _totalPowerLast;
            return _totalPowerLast;
        }
    }

    /// <summary>
    /// Runs every frame once InitListener has registered it. When the live total rose since the
    /// last check, it raises shipUnitTotalPowerChange with the unit and the increase; for example
    /// pre 4 and cur 7 raise +3. A drop only resyncs pre, without an event.
    /// </summary>
    private void Updater()
    {
        if (pre < cur)
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.shipUnitTotalPowerChange, shipUnitController, cur - pre);
            pre = cur;
        }
        else if(pre != cur || previewPre != previewCur)
        {
            pre = cur;
            previewPre = previewCur;
        }
    }

    /// <summary>
    /// Builds a container for another unit, which assigns itself as that unit's powerDataContainer
    /// and registers its listeners before copying. Only entries without a slot are cloned. Each
    /// clone is re-pointed at the new unit and kept in clearDatas if the original was there. The
    /// preview lists start empty and the cached totals start at zero.
    /// </summary>
    public PowerDataContainer Clone(ShipUnitController shipUnitController)
    {
        PowerDataContainer newPowerDataContainer = new PowerDataContainer(shipUnitController);
        newPowerDataContainer.shipUnitController.powerDataContainer = newPowerDataContainer;
        newPowerDataContainer.InitListener();
        foreach (var item in this.powerDatas)
        {
            // 仅克隆属于自己的能力数据
            if (item.slot == null)
            {
                PowerData newPowerData = (PowerData)item.Clone();
                newPowerData.shipUnitController = shipUnitController;
                newPowerDataContainer.powerDatas.Add(newPowerData);
                if (this.clearDatas.Contains(item))
                {
                    newPowerDataContainer.clearDatas.Add(newPowerData);
                }
            }
        }
        return newPowerDataContainer;
    }

    /// <summary>
    /// Handles clearLoad. An entry flagged endTurn is spared once: its flag is reset, so the
    /// following clear removes it. powerAddedChange is raised only after the loop, once every
    /// removal is done.
    /// </summary>
    private void OnClear()
    {
        clearAdds.Clear();
        foreach (var item in clearDatas)
        {
            if (powerDatas.Contains(item))
            {
                if(item.endTurn)
                {
                    // 防止清除自己
                    item.endTurn = false;
                }
                else
                {
                    powerDatas.Remove(item);
                    if(item.powerDataType == PowerDataType.PowerAdded)
                    {
                        clearAdds.Add(item);
                    }
                }
            }
        }
        foreach (var item in clearAdds)
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.powerAddedChange, item);
        }
        clearAdds.Clear();
        // Keeps only clearDatas entries still in the live list, which are the ones spared this
        // time; the next clear removes them.
        clearDatas.RemoveAll(item => !powerDatas.Contains(item));
    }
}
