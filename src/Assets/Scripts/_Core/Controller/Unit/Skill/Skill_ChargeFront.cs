/// <summary>
/// 战斗开始前，为装备前方的所有拥有【充能】技能的设备额外叠X层【充能】
/// </summary>
/// 附加上此技能的单位,
public class Skill_ChargeFront : ShipUnitSkill, IPlayerTurnPre, IRangeEffectUnit
{
    public void OnPlayerTurnPre()
    {
        OnRangeEffectUnit(delegate (ShipUnitController unit)
        {
            // Adds args[0] to the Buff_Charge count of each unit to the right whose skill
            // implements ICharge. Such units are expected to carry Buff_Charge, since GetBuff's
            // result is used unchecked.
            unit.GetBuff<Buff_Charge>().count.Value += args[0];
        });
        SkillTextFlow();
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction(delegate (ShipUnitController unit)
        {
            if (unit.skill is ICharge)
            {
                action.Invoke(unit);
            }
        }, ShipUnitTag.NoLimit, new UnityEngine.Vector2Int[] { UnityEngine.Vector2Int.right });
    }
}
