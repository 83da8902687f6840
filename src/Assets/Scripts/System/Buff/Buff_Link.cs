/*
 * Shares power between linked units: when power loads into a unit carrying this buff, a copy with
 * the same amount and color is loaded into each other unit from GetShipUnits that also carries it.
 * A static list shared by all instances records the copies being sent, so their own load events do
 * not spread them again. A per-instance counter caps how often one buff spreads power until
 * OnUpdater resets it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Buff_Link : Buff, IPowerLoaded, IUpdater
{
    private int times = 0;
    /// <summary>
    /// Static so that a receiving unit's Buff_Link can recognise energy sent by another one; it is
    /// cleared after each spreading pass.
    /// </summary>
    private static List<EnergyData> energyDatas = new List<EnergyData>();

    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);
        this.keyWordString = "KeyWord/Link";

        //*关键，预览不显示
        this.showNum = false;

        this.CreateExhibitController();
    }

    //**关键！！
    //**关键！！
    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);
        this.keyWordString = "KeyWord/Link";

        this.showNum = false;
        this.CreateExhibitController();
    }

    public override void CreateExhibitController()
    {
        this.CreateExhibitControllerHandle(ResourcesManager.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_link"));
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != this.shipUnitController)
        {
            return;
        }

        // Power that came from a copy made by a pass in progress is ignored, which stops two
        // linked units from bouncing the same power back and forth.
        if (Buff_Link.energyDatas.Contains(powerData.from))
        {
            return;
        }

        // Once this buff has spread power more than 1000 times since the last OnUpdater call, it
        // stops spreading.
        if (times > 1000)//永续影响未定规则时限定
        {
            return;
        }


        //触发其他Buff_Link
        List<ShipUnitController> shipUnitControllers = new List<ShipUnitController>();

        foreach (var item in this.GetShipUnits())
        {
            if (item == this.shipUnitController)
            {
                continue;
            }

            if (item.GetBuff<Buff_Link>() != null)
            {
                shipUnitControllers.Add(item);
            }
        }

        // Targets are collected first and loaded afterwards. Each gets its own EnergyData, added
        // to the list before loading so a handler checking powerData.from can find it. Floating
        // text appears only when the load succeeds.
        foreach (var item in shipUnitControllers)
        {
            EnergyData energyData = new EnergyData(powerData.power, powerData.powerColor);

            Buff_Link.energyDatas.Add(energyData);
            if (item.LoadEnergy(energyData))
            {
                item.skill.SkillTextFlow("Text/80001");
            }
        }

        Buff_Link.energyDatas.Clear();
        this.times++;

    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != this.shipUnitController)
        {
            return;
        }

        if (Buff_Link.energyDatas.Contains(powerData.from))
        {
            return;
        }

        if (times > 1000)//永续影响未定规则时限定
        {
            return;
        }


        //触发其他Buff_Link
        List<ShipUnitController> shipUnitControllers = new List<ShipUnitController>();

        foreach (var item in this.GetShipUnits())
        {
            if (item == this.shipUnitController)
            {
                continue;
            }

            if (item.GetBuff<Buff_Link>() != null)
            {
                shipUnitControllers.Add(item);
            }
        }

        foreach (var item in shipUnitControllers)
        {
            EnergyData energyData = new EnergyData(powerData.power, powerData.powerColor);

            Buff_Link.energyDatas.Add(energyData);
            item.LoadEnergyPreview(energyData);
        }

        Buff_Link.energyDatas.Clear();
        this.times++;
    }

    public void OnUpdater()
    {
        this.times = 0;
    }
}
