/// <summary>
/// 增益技能A：友方单位获得增益时，额外装载X层充能
/// </summary>
/// 附加上此技能的单位
public class Skill_AddedAndAddPower : ShipUnitSkill, IPowerAddedAdd, IRangeEffectUnit
{
    public void OnPowerAddedAdd(PowerData powerData, int add)
    {
        // Only units on this unit's side count. The extra PowerExtra load goes to the unit that
        // just received the PowerAdded, not to this unit.
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
        SkillTextFlow();
    }

    /// <summary>
    /// The check matches OnPowerAddedAdd, but the load goes through LoadPowerPreview so the real
    /// unit state is untouched.
    /// </summary>
    public void OnPowerAddedAddPreview(PowerData powerData, int add)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController item in GetShipCannons())
        {
            action.Invoke(item);
        }
    }
}
