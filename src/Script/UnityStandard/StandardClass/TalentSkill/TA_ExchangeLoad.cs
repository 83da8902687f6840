/*
 * When two cells are exchanged, loads one energy into each cell's unit. The energy is blue by
 * default, or purple when the talent's global value is exactly 1.
 */
using UnityEngine;

public class TA_ExchangeLoad : TalentSkill, IExchange
{
    public void OnExchange(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        //默认蓝色
        PowerColor powerColor = PowerColor.Blue;
        //全局变量刷新对色
        int value = GetTalentGlobalValue(dataTalent.ID);
        if (value == 1)
        {
            powerColor = PowerColor.Purple;
        }
        //添加

        if (shipCell_1.shipUnitController != null)
        {
            // Empty cells are skipped, so an exchange with an empty cell loads only one unit.
            shipCell_1.shipUnitController.LoadEnergy(new EnergyData(1, powerColor));
        }

        if (shipCell_2.shipUnitController != null)
        {
            shipCell_2.shipUnitController.LoadEnergy(new EnergyData(1, powerColor));
        }
    }

    /// <summary>
    /// Mirrors OnExchange through LoadEnergyPreview, so any change of color or amount has to be
    /// made in both methods.
    /// </summary>
    public void OnExchangePreview(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        //默认蓝色
        PowerColor powerColor = PowerColor.Blue;
        //全局变量刷新对色
        int value = GetTalentGlobalValue(dataTalent.ID);
        if (value == 1)
        {
            powerColor = PowerColor.Purple;
        }
        //添加
        if (shipCell_1.shipUnitController != null)
        {
            shipCell_1.shipUnitController.LoadEnergyPreview(new EnergyData(1, powerColor));
        }

        if (shipCell_2.shipUnitController != null)
        {
            shipCell_2.shipUnitController.LoadEnergyPreview(new EnergyData(1, powerColor));
        }
    }
}
