/*
 * Adds args[0] to the power of every purple core that is created. The preview version applies only
 * when the preview shows both color and power and the color is purple.
 */
using UnityEngine;

/// <summary>
/// 【紫核”产生时，额外生成n能量
/// </summary>
public class TS_GoldAngle : TreasureSkill, ICreatedPower
{
    public void OnCreatedPower(EnergyData energyData)
    {
        if(energyData.powerColor == PowerColor.Purple)
        {
            energyData.power += args[0];
            Blink();
        }
    }
    public void OnCreatedPowerPreview(EnergyDataPreview energyDataPreview)
    {
        if(energyDataPreview.showPowerColor && energyDataPreview.showPower && energyDataPreview.powerColor == PowerColor.Purple)
        {
            energyDataPreview.power += args[0];
            BlinkPreview();
        }
    }
}
