/*
 * Rewards loading two hand powers in a row with the same value and color: the second load gives
 * extra power to each center cannon. The amount is val times the number of active instances, where
 * val is the talent's global value, or args[0] when that value is 0. As in the shared-instance
 * pattern, static cur and enables let only the first instance to handle battleInit run the logic.
 * Marks show which hand powers match the last one loaded. Preview loads compare against the last
 * real load without changing it.
 */
using System.Collections.Generic;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;
using Utils;
using static UnityEngine.Object;

public class TA_Resonate : TalentSkill, ILoadPower, ICreatedPower, IPowerPointUp, IProcessInited
{
    /// <summary>
    /// Reset each battle so the chain starts with no previous power.
    /// </summary>
    private int lastNum = -1;
    private PowerColor lastColor = PowerColor.None;

    static List<GameObject> marks = new List<GameObject>();
    static List<EnergyData> powerControllers = new();

    /// <summary>
    /// 管理当前生效的技能
    /// </summary>
    static TA_Resonate cur;
    /// <summary>
    /// 管理所有生效的技能实例
    /// </summary>
    static List<TA_Resonate> enables = new();

    /// <summary>
    /// The per-instance reward base, set in InitBattleSkill.
    /// </summary>
    int val;

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();

        Singleton<EventCenter>.Instance().AddEventListener(EventName.battleInit, BattleInit);
        lastColor = PowerColor.None;
        lastNum = -1;
        cur = null;
        enables.Clear();
        // A global value of 0 falls back to args[0].
        val = GetTalentGlobalValue(dataTalent.ID);
        if (val == 0)
        {
            val = args[0];
        }
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();

        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleInit, BattleInit);
    }

    private void BattleInit()
    {
        if (cur == null)
        {
            cur = this;
        }
        enables.Add(this);
    }

    public override void RemoveListener()
    {
        base.RemoveListener();

        marks.RemoveNull();
        foreach (var item in marks)
        {
            Destroy(item);
        }
        marks.Clear();
    }

    /// <summary>
    /// The last value and color are compared before they are replaced. For example, loading 4 red,
    /// then 4 red, then 4 red pays twice, because each load after the first matches the one before
    /// it.
    /// </summary>
    public void OnLoadPower(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.from.powerController == null)
        {
            return;
        }
        if (cur != this)
        {
            return;
        }
        if (lastNum == powerData.power && lastColor == powerData.powerColor)
        {
            foreach (var item in GetShipCenterUnit())
            {
                if (item.shipUnitTag == ShipUnitTag.Cannon)
                {
                    item.LoadPower(new PowerData(PowerDataType.PowerExtra, val * enables.Count));
                }
            }
            Blinks();
        }
        // Updated on every real load, matched or not, so any different power breaks the chain.
        lastNum = powerData.power;
        lastColor = powerData.powerColor;

        RefreshMarks();
    }

    /// <summary>
    /// Does not update lastNum or lastColor, so a preview only ever compares against the last real
    /// load.
    /// </summary>
    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.from.powerController == null)
        {
            return;
        }
        if (cur != this)
        {
            return;
        }
        if (lastNum == powerData.power && lastColor == powerData.powerColor)
        {
            foreach (var item in GetShipCenterUnit())
            {
                if (item.shipUnitTag == ShipUnitTag.Cannon)
                {
                    item.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, val * enables.Count));
                }
            }
            Blinks();
        }
    }

    /// <summary>
    /// Hides all marks, then marks each hand power that has the same value and color as the last
    /// load.
    /// </summary>
    private void RefreshMarks()
    {
        if (cur != this)
        {
            return;
        }
        marks.RemoveNull();
        foreach (var item in marks)
        {
            if (item != null)
            {
                item.SetActive(false);
            }
        }
        powerControllers.Clear();
        var gets = Singleton<PowerManager>.Instance().GetHandPowers();
        foreach (var item in gets)
        {
            if (item.power == lastNum && item.powerColor == lastColor)
            {
                powerControllers.Add(item);
            }
        }
        foreach (var item in powerControllers)
        {
            GameObject mark = marks.CreateGameObjectByLowUse(item.powerController.aboveBase, FilePath.effectTalent + "UI_TA_Resonate_Mark");
            mark.transform.localPosition = Vector3.zero;
            mark.transform.localScale = Vector3.one;
        }
    }

    private void Blinks()
    {
        foreach (var item in enables)
        {
            item.Blink();
        }
    }

    /// <summary>
    /// New hand powers may match the last load, so the marks are rebuilt.
    /// </summary>
    public void OnCreatedPower(EnergyData energyData)
    {
        RefreshMarks();
    }

    public void OnCreatedPowerPreview(EnergyDataPreview energyDataPreview)
    {
    }

    /// <summary>
    /// A power whose value rises may start or stop matching, so the marks are rebuilt.
    /// </summary>
    public void OnPowerPointUp(PowerController powerController)
    {
        RefreshMarks();
    }

    public void OnPowerPointUpPreview(EnergyDataPreview energyDataPreview)
    {
    }

    public void OnProcessInited()
    {
        InitToCenter();
    }
}
