/*
 * Collects the cannons on each battle line where the player lost. At the hook after the player
 * turn's pre-phase, loads args[0] extra power into each of them. The list is emptied only in
 * OnPlayerTurn, so what is paid depends on the order in which those two hooks run.
 */
using System.Collections.Generic;
using Utils;

public class TS_LosePower : TreasureSkill, ILoseListener, IPlayerTurnPreAfter, IPlayerTurn, IRangeEffectUnit
{
    List<ShipUnitController> cannonList = new List<ShipUnitController>();

    public void OnLoseListener(BattleResultInfo battleResultInfo)
    {
        // Converts the battle-grid row to the player ship's row before looking up the cannons on
        // that line.
        foreach (ShipUnitController shipUnitController in GetShipCannonsByLine(Singleton<BattleManager>.Instance().GetPlayerShipYByBattleGridY(battleResultInfo.y)))
        {
            cannonList.Add(shipUnitController);

        }
    }

    public void OnPlayerTurn()
    {
        // Drops the collected cannons so they are not paid again on later turns.
        cannonList.Clear();
    }

    public void OnPlayerTurnPreAfter()
    {
        foreach (ShipUnitController shipUnitController in cannonList)
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
        }
    }



    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach(ShipUnitController cannon in GetShipCannons())
        {
            action.Invoke(cannon);
        }
    }
}
