/*
 * At player turn pre-after, loads args[0] PowerAdded into every cannon on this unit's ship and on
 * the opposite ship. The range view lists the opposite ship's cannons only when OppositeShip() is
 * not null, then lists this ship's own cannons.
 */
using UnityEngine;
/// <summary>
/// 战斧增益
/// </summary>
public class Skill_BattleAxeSupportPlayer : ShipUnitSkill, IPlayerTurnPreAfter, IRangeEffectUnit
{
    public void OnPlayerTurnPreAfter()
    {

        foreach (ShipUnitController item in GetShipCannons())
        {
            item.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
        }
        foreach (ShipUnitController item in OppositeShipCannons())
        {
            item.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
        }
        SkillTextFlow();
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        if (OppositeShip() != null)
        {
            foreach (ShipUnitController item in OppositeShip().shipData.GetShipCannons())
            {
                action.Invoke(item);
            }
        }
        foreach (ShipUnitController item in GetShipCannons())
        {
            action.Invoke(item);
        }
    }
}
