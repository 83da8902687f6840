/*
 * Gives this ship a battle shield of args[0] and blinks when a triangle trigger fires on a unit
 * that IsSameFlag accepts. A matching preview path marks the same heal on the controller. The
 * range effect passes each ship unit whose skill implements ITriangle to the callback.
 */
using System;
using MoonFramework;
using Utils;

public class TS_TiangleShield : TreasureSkill,ITriangleTriggerListener,IRangeEffectSelfUnit
{
    public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
    {
        foreach (ShipUnitController shipUnitController in GetShipUnits())
        {
            if (shipUnitController.skill is ITriangle)
            {
                action(shipUnitController);
            }
        }
    }

    public void OnTriangleTriggerListener(ShipUnitController shipUnitController)
    {
        if (IsSameFlag(shipUnitController))
        {
            // The real trigger sets the shield on shipData, while the preview below only marks
            // args[0] on shipController, so both must use the same amount.
            shipData.SetCurrentShield_Battle(args[0]);
            Blink();
        }
    }

    public void OnTriangleTriggerListenerPreview(ShipUnitController shipUnitController)
    {
        if (IsSameFlag(shipUnitController))
        {
            shipController.SignShieldHealPreview(args[0]);
            BlinkPreview();
        }
    }
}
