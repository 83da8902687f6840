/*
 * At the start of each player turn, if the shared counter num is 1, resets it, loads args[0] as
 * extra power and shows the active sprite; otherwise shows the normal sprite. Its range effect
 * covers units on this unit's line (coor.y) whose unit id is 92061.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Object = System.Object;

public class Skill_RevengeCannon : ShipUnitSkill,IPlayerTurnPre ,IRangeEffectSelfUnit
{
    Sprite normal;
    Sprite active;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        normal =Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/" + "cannon_revenge");
        active =Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/" + "cannon_revenge_active");

    }
    public void OnPlayerTurnPre()
    {
        // The bonus is spent once: resetting num to 0 means the next turn shows the normal sprite
        // unless num is set back to 1.
        if (num.Value == 1)
        {
            num.Value = 0;
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
            ChangeSprite(active);
        }
        else
        {
            ChangeSprite(normal);
        }
    }

    public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
    {
        var list = GetShipUnitsByLine(shipUnitController.coor.y);
        // The loop variable shadows the field. action receives each matching unit on the line,
        // which can include this unit itself.
        foreach (var shipUnitController in list)
        {
            if (shipUnitController.unitData.id == 92061)
            {
                action(shipUnitController);
            }
        }
    }
}
