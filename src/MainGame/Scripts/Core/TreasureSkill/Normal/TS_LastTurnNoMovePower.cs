/*
 * Gives every cannon args[0] extra power at the start of a player turn if the ship did not move in
 * the previous round. OnMove records each round in which a same-side ship moved. The record is
 * reset at battle start, and OnPlayerTurnPre checks whether round - 1 is in it.
 */
using Utils;
using System.Collections.Generic;

public class TS_LastTurnNoMovePower : TreasureSkill, IMove, IBattleStart, IPlayerTurnPre, IRangeEffectUnit
{

    /// <summary>
    /// Round numbers in which the ship moved; the Contains check stores each round at most once.
    /// </summary>
    List<int> moveRound = new List<int>();


    public void OnBattleStart()
    {
        moveRound.Clear();
        // Seeds the previous round as moved. If the round has not advanced by the first player
        // turn, its check of round - 1 finds this entry and gives no bonus.
        moveRound.Add(Singleton<BattleManager>.Instance().round - 1);
    }

    public void OnMove(ShipController shipController, int y)
    {
        if (this.IsSameFlag(shipController) && !moveRound.Contains(Singleton<BattleManager>.Instance().round))
        {
            moveRound.Add(Singleton<BattleManager>.Instance().round);
        }
    }

    public void OnMovePreview(ShipController shipController, int y)
    {
    }

    public void OnPlayerTurnPre()
    {
        // For example, in round 3 the bonus is paid only if 2 is not recorded.
        if (!moveRound.Contains(Singleton<BattleManager>.Instance().round - 1))
        {
            foreach (ShipUnitController cannon in GetShipCannons())
            {
                cannon.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
            }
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
