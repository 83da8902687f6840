/// <summary>
/// 前方设备获得增益
/// </summary>
/// 附加上此技能的单位,
public class Skill_ChargeFrontAdded : ShipUnitSkill, ICharge, IRangeEffectUnit
{
    public void OnCharge()
    {
        // On charge, every cannon in the Vector2Int.right direction gets args[0] PowerAdded.
        // OnChargePreview repeats this through LoadPowerPreview, and both go through
        // OnRangeEffectUnit, so the range view lists exactly these cannons.
        OnRangeEffectUnit(delegate (ShipUnitController unit)
        {
            unit.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
        });
        SkillTextFlow();
    }

    public void OnChargePreview()
    {
        OnRangeEffectUnit(delegate (ShipUnitController unit)
        {
            unit.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
        });
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction(delegate (ShipUnitController unit)
        {
            action.Invoke(unit);
        }, ShipUnitTag.Cannon, new UnityEngine.Vector2Int[] { UnityEngine.Vector2Int.right });
    }
}
