/*
 * At setup, registers DamagedReplace on the power line container for its row and keeps that
 * container, so RemoveListener unregisters the same handler from the same container. The handler
 * always returns 1.
 */
using UnityEngine;

/// <summary>
/// 受到装填时额外计算1次分数
/// </summary>
public class Skill_Defence : ShipUnitSkill
{
    private PowerDataLineContainer data;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        data = GetPowerDataLineContainer(shipUnitController.coor.y);
        data.AddDamagedReplaces(DamagedReplace);
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        data.RemoveDamagedReplaces(DamagedReplace);
    }
    int DamagedReplace(PowerDataLineContainer data, int result)
    {
        return 1;
    }
}
