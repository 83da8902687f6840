/*
 * At the hook after the player turn's pre-phase, if the ship's current HP is at or below args[0],
 * loads args[1] extra power into every cannon and flashes. The range hook highlights those same
 * cannons.
 */
using Utils;

//商店遗物 船血量小于自定义时副炮有额外能量
public class TS_ImpassePower : TreasureSkill, IPlayerTurnPreAfter, IRangeEffectUnit
{

    public void OnPlayerTurnPreAfter()
    {
        // The test is inclusive: with args[0] = 10, HP 10 triggers and HP 11 does not.
        if (shipData.currentHP <= args[0])
        {
            foreach (ShipUnitController cannon in GetShipCannons())
            {
                cannon.LoadPower(new PowerData(PowerDataType.PowerExtra, args[1]), false);
            }
            Blink();
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController cannon in GetShipCannons())
        {
            action.Invoke(cannon);
        }
    }
}
