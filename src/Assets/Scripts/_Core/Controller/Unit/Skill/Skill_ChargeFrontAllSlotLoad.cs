/// <summary>
/// 前方所有设备
/// 充能1-5
/// </summary>
/// 附加上此技能的单位,
public class Skill_ChargeFrontAllSlotLoad : ShipUnitSkill, ICharge, IRangeEffectUnit
{
    public void OnCharge()
    {
        OnRangeEffectUnit(delegate (ShipUnitController unit)
        {
            // Each target unit gets five LoadEnergy calls in falling order: 5, 4, 3, 2, 1. Text
            // flows once per target, so it does not flow at all when no unit to the right has
            // slots.
            for (int i = 5; i > 0; i--)
            {
                unit.LoadEnergy(new EnergyData(i));
            }
            SkillTextFlow();
        });
    }

    public void OnChargePreview()
    {
        OnRangeEffectUnit(delegate (ShipUnitController unit)
        {
            for (int i = 5; i > 0; i--)
            {
                unit.LoadEnergyPreview(new EnergyData(i));
            }
        });
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction(delegate (ShipUnitController unit)
        {
            // Targets are units of any tag in the Vector2Int.right direction whose GetSlotNum() is
            // above zero.
            if (unit.GetSlotNum() > 0)
            {                
                action.Invoke(unit);
            }
        }, ShipUnitTag.NoLimit, new UnityEngine.Vector2Int[] { UnityEngine.Vector2Int.right });
    }
}
