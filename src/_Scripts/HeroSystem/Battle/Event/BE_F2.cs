/*
 * Before each player turn, one random own unit that has slots and no Buff_Link yet is given a
 * Buff_Link, so linked units accumulate turn by turn. Nothing happens once every eligible unit is
 * linked.
 */
using System.Collections.Generic;
using Utils;

public class BE_F2 : BattleEventSkill, IPlayerTurnPre
{
    private List<ShipUnitController> list = new List<ShipUnitController>();

    public void OnPlayerTurnPre()
    {
        list.Clear();

        foreach (var shipUnitController in GetShipUnits())
        {
            if (shipUnitController.unitSlots.Count > 0 && shipUnitController.GetBuff<Buff_Link>() == null)
            {
                list.Add(shipUnitController);
            }
        }

        if (list.Count>0)
        {
            list.GetRandom().AddBuff<Buff_Link>();
            Blink();
        }
    }
}
