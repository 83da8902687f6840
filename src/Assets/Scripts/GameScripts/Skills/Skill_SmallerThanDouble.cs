/*
 * After a power load on its own unit, loads the same amount again as PowerExtra if the amount is
 * no more than args[0]. The preview hook applies the same test to the preview.
 */
using UnityEngine;

/// <summary>
/// 扭曲空间 加载的能量小于等于参数时，额外加载同等能量
/// </summary>
public class Skill_SmallerThanDouble : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        // The bound is inclusive: with args[0] = 3, a load of 3 becomes 6 in total, while a load
        // of 4 gets nothing extra.
        if (powerData.power <= args[0])
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, powerData.power), false);
            SkillTextFlow();
        }
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        if (powerData.power <= args[0])
        {
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, powerData.power));
        }
    }
}
