/*
 * Adds an inactiveLoad event subscription on top of the base battle-skill hooks and removes it in
 * RemoveBattleSkill, so the two overrides must stay paired.
 */
using UnityEngine;

public class AIC_LockEnemyUnit : AIController
{
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        Singleton<EventCenter>.Instance().AddEventListener<EnergyData, ShipUnitController>(EventName.inactiveLoad, Try);
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<EnergyData, ShipUnitController>(EventName.inactiveLoad, Try);
    }

    /// <summary>
    /// Reacts only to units of the other flag whose energy has a power controller, and yells one
    /// line with a two-second lock.
    /// </summary>
    public void Try(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (IsSameFlag(shipUnitController))
        {
            return;
        }
        if (energyData.powerController == null)
        {
            return;
        }

        Yell("CustomYell/203_1", 2);
    }
}
