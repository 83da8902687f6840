/*
 * When power is loaded into this unit, it creates power of the same color at twice the loaded
 * amount; for example, 3 loaded gives 6 created. The preview mirrors this, and no skill text
 * plays.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 增加能量格在此槽生成=暂存数值*2(不受其他技能影响)
/// </summary>
public class Skill_DoublePoint : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (shipUnitController != powerData.shipUnitController)
        {
            return;
        }
        CreatePower(powerData.power * 2, powerData.powerColor);
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (shipUnitController != powerData.shipUnitController)
        {
            return;
        }
        CreatePowerPreview(powerData.power * 2, powerData.powerColor);
    }

}
