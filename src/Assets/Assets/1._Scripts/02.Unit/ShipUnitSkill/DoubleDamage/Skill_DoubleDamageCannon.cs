/*
 * At the end of each turn calculation, counts the units in the opposite row given by
 * OppositeShipY() that carry a grip buff. It loads args[0] added power per such unit into this
 * one; with none, nothing loads. The range effect highlights every gripped unit on the opposite
 * ship.
 */
using System.Collections.Generic;

public class Skill_DoubleDamageCannon : ShipUnitSkill, ITurnCaculateEnd, IRangeEffectUnit
{
    private List<Buff_Grip> list = new List<Buff_Grip>();

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in OppositeShip().shipData.GetShipUnits())
        {
            Buff_Grip buff_Grip = item.GetBuff<Buff_Grip>();

            if (buff_Grip != null)
            {
                action(item);
            }
        }
    }

    public void OnTurnCaculateEnd()
    {
        list.Clear();

        foreach (var item in GetOppositeShipUnitsByLine(OppositeShipY()))
        {
            Buff_Grip buff_Grip = item.GetBuff<Buff_Grip>();

            if (buff_Grip != null)
            {
                list.Add(buff_Grip);
            }
        }

        if (list.Count == 0)
        {
            return;
        }

        // Two gripped units with args[0] = 3 load 6 power.
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, list.Count * args[0]));
        SkillTextFlow();
        list.Clear();
    }
}
