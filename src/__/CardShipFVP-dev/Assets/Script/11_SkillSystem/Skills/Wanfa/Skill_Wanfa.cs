/// <summary>
/// When a same-side cannon loads power whose value or powerFunc result reaches args[0], loads an
/// extra args[1] power into this skill's own unit and plays the skill text; the preview handler
/// only loads preview power.
/// </summary>
public class Skill_Wanfa : ShipUnitSkill,IPowerLoaded
{
    #region 玩法

    public void OnPowerLoaded(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController)) return;
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon) return;
        // Either test passing is enough: with args[0] 5, a power of 3 whose powerFunc returns 6
        // still triggers.
        if (
            powerData.power >= args[0]
            ||
            powerData.powerFunc != null && powerData.powerFunc(powerData) >= args[0]
            )
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[1]), false);
            //播放文本流
            SkillTextFlow();
        }
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController)) return;
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon) return;
        if (
            powerData.power >= args[0]
            ||
            powerData.powerFunc != null && powerData.powerFunc(powerData) >= args[0]
            )
        {
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[1]));
        }
    }

    #endregion 玩法
}
