/*
 * At init, adds a permission buff to this unit; nothing else.
 */
using UnityEngine;

public class Skill_EnemyLoadEmpty : ShipUnitSkill
{
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        AddBuff<Buff_Permission>();
    }
}
