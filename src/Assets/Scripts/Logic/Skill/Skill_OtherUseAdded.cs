/// <summary>
/// Whenever a use by a same-flag unit is reported to OnUseListener, loads one added power into this
/// skill's own unit; the range shows units whose skill is IUse or that carry Buff_Use. The passed
/// action is not invoked here.
/// </summary>
public class Skill_OtherUseAdded : ShipUnitSkill, IUseListener, IRangeEffectSelfUnit
{
    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in GetShipUnits())
        {
            if (item.skill is IUse || item.GetBuff<Buff_Use>() != null)
            {
                action(item);
            }
        }
    }

    public void OnUseListener(ShipUnitController shipUnitController, System.Action action)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }
        this.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, 1));
        SkillTextFlow();
    }

    public void OnUseListenerPreview(ShipUnitController shipUnitController, System.Action action)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }
        this.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, 1));
    }
}
