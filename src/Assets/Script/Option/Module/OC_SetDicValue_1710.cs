/*
 * 选则发射炮弹或者激光
 */
using System.Collections.Generic;
using UnityEngine.Events;
using Tool.Database;
using UnityEngine;

/// <summary>
/// Check asks whether any unit in the wanted-process unit pool survives the filters up to the stage
/// named by args[0], and Do stores args[1] under key args[0], so later stages can read the earlier
/// choices back through GetDicValue.
/// </summary>
public class OC_SetDicValue_1710 : OptionContent
{
    public override bool Check()
    {
        List<DataShipUnit> dataShipUnits = new List<DataShipUnit>();
        List<DataShipUnit> dataShipUnits2 = new List<DataShipUnit>();
        List<DataShipUnit> dataShipUnits3 = new List<DataShipUnit>();
        int unitid = 0, slotnum = 0;
        // args[0] picks the stage. Each later stage reapplies the stored choices of keys 1710 and
        // 1711 before its own test, so the stages assume those keys were set in order. Any other
        // key reaches default and returns false.
        switch (args[0])
        {
            case 1710: // 检查是否有其他模式选择
                foreach (var item in WantedManager.Instance().wantedProcess.shipUnitPool)
                {
                    // -1 matches every type, so with args[1] = -1 this passes whenever the pool
                    // has any unit.
                    if (args[1] == item.Type || args[1] == -1)
                    {
                        dataShipUnits.Add(item);
                    }
                }

                if (dataShipUnits.Count > 0)
                {
                    return true;
                }

                return false;
            case 1711: // 检测插槽数
                unitid = GetDicValue(1710);
                foreach (var item in WantedManager.Instance().wantedProcess.shipUnitPool)
                {
                    if (unitid == item.Type || unitid == -1)
                    {
                        dataShipUnits.Add(item);
                    }
                }

                foreach (var item in dataShipUnits)
                {
                    int slot = item.PowerSlot.Length;
                    // Slot buckets: 2 matches two or more power slots, 1 and 0 match exactly, and
                    // -1 matches all. For example, a unit with 3 slots passes when args[1] is 2,
                    // and any other args[1] value matches nothing.
                    if ((args[1] == 2 && slot >= 2) ||
                        (args[1] == 1 && slot == 1) ||
                        (args[1] == 0 && slot == 0) || args[1] == -1)
                    {
                        dataShipUnits2.Add(item);
                    }
                }

                if (dataShipUnits2.Count > 0)
                {
                    return true;
                }

                return false;
            case 1712: // 检测稀有度
                unitid = GetDicValue(1710);
                foreach (var item in WantedManager.Instance().wantedProcess.shipUnitPool)
                {
                    if (unitid == item.Type || unitid == -1)
                    {
                        dataShipUnits.Add(item);
                    }
                }

                // The slot choice stored at stage 1711 is tested with the same bucket rules as
                // that stage.
                slotnum = GetDicValue(1711);
                foreach (var item in dataShipUnits)
                {
                    int slot = item.PowerSlot.Length;
                    if ((slotnum == 2 && slot >= 2) ||
                        (slotnum == 1 && slot == 1) ||
                        (slotnum == 0 && slot == 0) || slotnum == -1)
                    {
                        dataShipUnits2.Add(item);
                    }
                }

                foreach (var item in dataShipUnits2)
                {
                    // Rarity choice 2 keeps only units whose Rare is above 0; any other value
                    // keeps every remaining unit.
                    if ((args[1] == 2 && item.Rare > 0) ||
                        args[1] != 2)
                    {
                        dataShipUnits3.Add(item);
                    }
                }

                if (dataShipUnits3.Count > 0)
                {
                    return true;
                }

                return false;
            default:
                break;
        }

        return false;
    }

    public override void Do()
    {
        // The stored value is what GetDicValue returns for this key in the later stages.
        SetDicValue(args[0], args[1]);
    }
}
