/*
 * Each time this unit's added power grows, loads another args[0] as PowerAdded. The skill records
 * its own extras so it never reacts to them.
 */
using System.Collections.Generic;

/// <summary>
/// 累计技能
/// </summary>
public class Skill_SelfAddedExtra : ShipUnitSkill, IPowerAddedAdd
{
    // 只记录 extra 对象
    List<PowerData> extras = new List<PowerData>();

    public void OnPowerAddedAdd(PowerData powerData, int add)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        // Power this skill created is skipped, which stops it chaining off its own extra if
        // loading it raises this hook again.
        if (extras.Contains(powerData)) return;

        var extra = new PowerData(PowerDataType.PowerAdded, args[0]);
        // Recorded before loading, so the guard is already in place during LoadPower.
        extras.Add(extra);
        shipUnitController.LoadPower(extra, false);
        SkillTextFlow();
    }

    public void OnPowerAddedAddPreview(PowerData powerData, int add)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        if (extras.Contains(powerData)) return;

        var extra = new PowerData(PowerDataType.PowerAdded, args[0]);
        extras.Add(extra);
        shipUnitController.LoadPowerPreview(extra);
    }
}
