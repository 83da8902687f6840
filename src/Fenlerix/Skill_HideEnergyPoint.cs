/*
 * Runs every update to hide the values of the player's hand energy. While previewing, preview
 * points lose both their number and their colour. Otherwise every point shows the leftmost point's
 * power, and all points except the leftmost hide their number.
 */
using UnityEngine;
using UnityEngine.Events;

//•	【其他】[战斗开始]：玩家的能量点只会显示最左侧能量点的数值。[觉醒]：“让你看见数字对我又什么意义？”
public class Skill_HideEnergyPoint:ShipUnitSkill, IBattleStart,IUpdater
{
    EnergyData energyData;

    public void OnBattleStart()
    {
        SkillTextFlowSpecial();
    }

    public void OnUpdater()
    {
        if (Singleton<PreviewManager>.Instance().isPreviewing)
        {
            var targets = Singleton<PowerManager>.Instance().GetHandPowersPreview();
            foreach (EnergyDataPreview energyDataPreview in targets)
            {
                energyDataPreview.showPower = false;
                energyDataPreview.showPowerColor = false;
            }
            // Returning here keeps the live hand from being changed during a preview.
            return;
        }

        energyData = Singleton<PowerManager>.Instance().GetLeftestHandPowerEnergyData();
        foreach (EnergyData data in Singleton<PowerManager>.Instance().GetHandPowers())
        {
            // Only the leftmost point keeps its number visible.
            data.powerController.hideNum = data != energyData;
            // Every point is given the leftmost value, so a hidden number cannot reveal its own
            // value.
            data.powerController.SetText(energyData.power);
        }
    }
}
