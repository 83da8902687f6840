/*
 * At each player turn init and on each update, attaches one PowerExtra power to each of the ship's
 * cannons. Its bonus comes from DataResult: args[0] while none of the cannon's slots holds a
 * power, and 0 otherwise. The dictionary records cannons already handled so each gets the power
 * once. The range effect highlights cannons whose slots are all empty, counting preview powers.
 */
using System;
using System.Collections.Generic;
using MoonFramework;
using UnityEngine;
using Utils;

public class TS_VoidPower : TreasureSkill, IPlayerTurnInit,IUpdater,IRangeEffectUnit
{
    /// <summary>
    /// Maps each cannon that has received a power from this skill to that power. A cannon stays in
    /// the map, so this instance never loads it again.
    /// </summary>
    private Dictionary<ShipUnitController,PowerData> cannonPowerDic=new Dictionary<ShipUnitController,PowerData>();
    public void OnPlayerTurnInit()
    {
       Refresh();
    }

    private int DataResult(PowerData powerData)
    {
        // Outside preview, only real slot powers count; during preview, a previewed power also
        // zeroes the bonus. For example, with args[0] 4 and one slot holding only a previewed
        // power, the bonus is 4 normally and 0 in preview.
        if (!Singleton<PreviewManager>.Instance().isPreviewing)
        {
            foreach (ShipUnitSlot shipUnitSlot in powerData.shipUnitController.unitSlots)
            {
                if (shipUnitSlot.powerData != null)
                {
                    return 0;
                }
            }

            return args[0];
        }
        else
        {
            foreach (ShipUnitSlot shipUnitSlot in powerData.shipUnitController.unitSlots)
            {
                if (shipUnitSlot.powerData != null||shipUnitSlot.powerDataPreview!=null)
                {
                    return 0;
                }
            }

            return args[0];
        }
    }

    private void Refresh()
    {
        foreach (ShipUnitController shipUnitController in GetShipCannons())
        {
            if (cannonPowerDic.ContainsKey(shipUnitController)==false)
            {
                bool exist = false;
                // Scans the cannon's powers for one whose powerExtraFunc equals this instance's
                // DataResult, so the power is not doubled. Delegate equality compares both method
                // and target. When a match is found, the cannon is not added to the dictionary, so
                // this scan repeats on later updates.
                foreach (PowerData shipUnitControllerPowerData in shipUnitController.powerDataContainer.powerDatas)
                {
                    if (shipUnitControllerPowerData.powerExtraFunc==DataResult)
                    {
                        exist = true;
                        break;
                    }
                }

                if (exist==false)
                {
                    var voidPowerData = new PowerData(PowerDataType.PowerExtra, args[0]);
                    voidPowerData.powerExtraFunc = DataResult;
                    shipUnitController.LoadPower(voidPowerData ,true);
                    cannonPowerDic.Add(shipUnitController,voidPowerData);
                }
                
            }
        }
    }

    public void OnUpdater()
    {
      Refresh();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (ShipUnitController shipUnitController in GetShipCannons())
        {
            bool has = false;
            foreach (ShipUnitSlot shipUnitSlot in shipUnitController.unitSlots)
            {
                if (shipUnitSlot.powerData!=null||shipUnitSlot.powerDataPreview!=null)
                {
                    has = true;
                    break;
                }
            }

            if (has==false)
            {
                action(shipUnitController);
            }
        }
    }
}
