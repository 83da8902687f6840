/*
 * Each time a white power lands in a same-side unit in the left direction from this skill's unit,
 * loads args[0] more white energies of the same power into that unit. The preview handler does the
 * same through LoadEnergyPreview without playing the skill text. Each energy it creates, real or
 * preview, goes into selfCreateEnergy, and a loaded power whose from is in that list is ignored,
 * so its own loads do not set it off again.
 */
using Febucci.UI.Core.Parsing;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static UnityEngine.EventSystems.EventTrigger;

/// <summary>
/// 相邻我方单位的弹药槽会依次自动大小为爆发等级并多次填装白色弹药
/// </summary>
public class Skill_WhiteLoadTimes : ShipUnitSkill, IPowerLoadedAfter, IRangeEffectUnit
{
    #region 玩法

    public void OnPowerLoadedAfter(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController)) return;
        if (powerData.powerColor != PowerColor.White) return;
        if (selfCreateEnergy.Contains(powerData.from)) return;//无限弹药的能力
        OnRangeEffectUnit(delegate (ShipUnitController unit)
        {
            if (unit == powerData.shipUnitController)
            {
                // Example: with args[0] 2 and a white 3 loaded, two more white 3 energies go into
                // the same unit, and the skill text plays once, on the first.
                for (int i = 0; i < args[0]; i++)
                {
                    EnergyData energyData = new EnergyData(powerData.power, powerData.powerColor);
                    // Recorded before LoadEnergy, so if that load raises the loaded event again at
                    // once, the check on from already finds the energy.
                    selfCreateEnergy.Add(energyData);
                    unit.LoadEnergy(energyData, null);
                    if (i == 0)
                    {
                        //播放文本流
                        SkillTextFlow();
                    }
                }
            }
        });
    }
    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController)) return;
        if (powerData.powerColor != PowerColor.White) return;
        if (selfCreateEnergy.Contains(powerData.from)) return;//无限弹药的能力
        OnRangeEffectUnit(delegate (ShipUnitController unit)
        {
            if (unit == powerData.shipUnitController)
            {
                for (int i = 0; i < args[0]; i++)
                {
                    EnergyData energyData = new EnergyData(powerData.power, powerData.powerColor);
                    selfCreateEnergy.Add(energyData);
                    unit.LoadEnergyPreview(energyData, null);
                }
            }
        });
    }

    #endregion 玩法
    /// <summary>
    /// Only the unit in the left direction counts, with no tag filter.
    /// </summary>
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction(delegate (ShipUnitController unit)
        {
            action(unit);
        }, ShipUnitTag.NoLimit, Vector2Int.left);
    }
    // 用来检测有没有已经赛到炮台里面过，防止制造无限死循环
    List<EnergyData> selfCreateEnergy = new List<EnergyData>();
}
