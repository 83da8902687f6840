using UnityEngine;

/// <summary>
/// On use, turns every purple hand power white with +args[0] power and every blue one white with
/// +args[1]. Each update keeps the Buff_Use usable only while the hand holds some purple or blue
/// power; when none is left it disables the buff and ends any running preview.
/// </summary>
public class Skill_HandToWhite : ShipUnitSkill, IUse, IUpdater
{
    Buff_Use buff;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        buff = GetBuff<Buff_Use>();
        if (buff != null)
        {
            // Sets the buff's sameTimeOrder to 1 when the buff is found at init.
            buff.sameTimeOrder = 1;
        }
    }
    public void OnUse()
    {
        foreach (var energyData in Singleton<PowerManager>.Instance().GetHandPowers())
        {
            if (energyData.powerColor == PowerColor.Purple)
            {
                energyData.power += args[0];
                energyData.powerColor = PowerColor.White;
            }
            else if (energyData.powerColor == PowerColor.Blue)
            {
                energyData.power += args[1];
                energyData.powerColor = PowerColor.White;
            }
        }
        SkillTextFlow();
    }

    public void OnUpdater()
    {
        if (buff == null)
        {
            // The buff may be missing at init, so the lookup is retried every update.
            buff = GetBuff<Buff_Use>();
        }
        if (buff == null) return;
        foreach (var energyData in Singleton<PowerManager>.Instance().GetHandPowers())
        {
            if (energyData.powerColor == PowerColor.Purple || energyData.powerColor == PowerColor.Blue)
            {
                // One purple or blue power is enough; the return skips the disabling step below.
                buff.useable = true;
                return;
            }
        }
        // Disabling and ending the preview run once, on the change from usable to not usable, not
        // on every update.
        if (buff.useable)
        {
            buff.useable = false;
            if (Singleton<PreviewManager>.Instance().isPreviewing)
            {
                Singleton<PreviewManager>.Instance().EndPreview();
            }
        }
    }

    public void OnUsePreview()
    {
        // Same conversion on the preview hand copies, so a preview shows the result without
        // touching real powers.
        foreach (var energyDataPreview in Singleton<PowerManager>.Instance().GetHandPowersPreview())
        {
            if (energyDataPreview.powerColor == PowerColor.Purple)
            {
                energyDataPreview.power += args[0];
                energyDataPreview.powerColor = PowerColor.White;
            }
            else if (energyDataPreview.powerColor == PowerColor.Blue)
            {
                energyDataPreview.power += args[1];
                energyDataPreview.powerColor = PowerColor.White;
            }
        }
    }
}
