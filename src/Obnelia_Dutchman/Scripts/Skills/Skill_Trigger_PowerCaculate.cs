/*
 * Adds a dynamic power term to this unit. At init it loads a zero-valued Power entry whose
 * powerFunc multiplies the unit's total damage bonus by one less than a count of slots. The
 * function is recomputed from the current slots and power data on every call.
 */
using UnityEngine;

/// <summary>
/// 每面都加一些本回合伤害
/// </summary>
public class Skill_AddedEveryOne : ShipUnitSkill
{
    private int load;

    /// <summary>
    /// 初始化时
    /// </summary>
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        PowerData data = new PowerData(PowerDataType.Power, 0);
        data.powerFunc = PowerFunc;
        shipUnitController.LoadPower(data, true);
    }
    private int PowerFunc(PowerData powerData)
    {
        if(Define.defineValue.autoPower==true)
        {
            // With autoPower the count starts at the number of unit slots, then adds slotted
            // entries found in their slot's empty data, or in its preview empty data while
            // previewing. Without autoPower only slotted entries count.
            load = shipUnitController.unitSlots.Count;
        }
        else
        {
            load = 0;
        }
        foreach (var item in shipUnitController.powerDataContainer.GetPowerDatas())
        {
            if (item.slot!=null)
            {
                if (Define.defineValue.autoPower == true)
                {
                    if (Singleton<PreviewManager>.Instance().isPreviewing == true)
                    {
                        if (item.slot.emptyDatas.Contains(item) == true || item.slot.emptyDatasPreview.Contains(item) == true)
                        {
                            load++;
                        }
                    }
                    else
                    {
                        if (item.slot.emptyDatas.Contains(item) == true)
                        {
                            load++;
                        }
                    }
                }
                else
                {
                    load++;
                }
               
            }
        }
        // The first counted slot is excluded. With 3 counted and a bonus total of 2, this returns
        // 2 × (3 − 1) = 4, and a count of one or zero returns 0.
        if(load>1)
        {
            return shipUnitController.GetUnitPowerAddedTotal()*(load-1);
        }
        else
        {
            return 0;
        }
    }
}
