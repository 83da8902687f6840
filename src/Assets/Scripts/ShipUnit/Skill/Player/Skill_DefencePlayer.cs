/*
 * At init, a damaged-replace callback is registered on every line container of the ship, and the
 * callbacks are removed when the battle skill is removed. The callback returns 1 for the container
 * of this unit's row. For other rows, or once this unit is in shipUnitControllersRemove, it passes
 * the incoming result through unchanged.
 */
using UnityEngine;
using Tool.Database;
/// <summary>
/// 此机体所在行受伤转换为护盾
/// </summary>
public class Skill_DefencePlayer : ShipUnitSkill
{      //只有自身死亡，会中断
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        foreach (var kvp in shipController.powerDataLineContainers)
        {
            kvp.Value.AddDamagedReplaces(DamagedReplace);
        }
    }
    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        // Stops early when no ship controller is attached at removal time.
        if (shipController == null)
        {
            return;
        }
        foreach (var kvp in shipController.powerDataLineContainers)
        {
            kvp.Value.RemoveDamagedReplaces(DamagedReplace);
        }
    }
    private int DamagedReplace(PowerDataLineContainer powerDataLineContainer, int result)
    {
        if (shipController.shipUnitControllersRemove.Contains(shipUnitController))
        {
            return result;
        }
        if (powerDataLineContainer == GetPowerDataLineContainer(shipUnitController.coor.y))
        {
            // Any incoming value for this unit's row is replaced, so for example 7 becomes 1.
            return 1;
        }
        return result;
    }
}
