/*
 * Grants this unit added power of args[0] whenever another unit sharing its flag is destroyed.
 * Whenever power is loaded onto this unit, it removes the units that GetDirUnitsAction yields in
 * the Vector2Int.right direction with no tag limit. Each real handler has a Preview twin that runs
 * the same checks through the preview calls and shows no floating skill text.
 */
using UnityEngine;

public class Skill_DestroyFronAdded : ShipUnitSkill, IPowerLoaded, IDestroyUnit, IRangeEffectUnit
{
    public void OnDestroyUnit(ShipUnitController target)
    {
        if (!IsSameFlag(target))
        {
            return;
        }
        // Because of this self check, losing this unit itself grants nothing.
        if (target == shipUnitController)
        {
            return;
        }
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
        SkillTextFlow();
    }
    public void OnDestroyUnitPreview(ShipUnitController target)
    {
        if (!IsSameFlag(target))
        {
            return;
        }
        if (target == shipUnitController)
        {
            return;
        }
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
    }
    public void OnPowerLoaded(PowerData powerData)
    {
        // Power loaded onto other units is ignored; only loads onto this controller trigger the
        // removal.
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        GetDirUnitsAction(unit => shipController.RemoveUnit(unit), ShipUnitTag.NoLimit, Vector2Int.right);
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        GetDirUnitsAction(unit => shipController.RemoveUnitPreview(unit), ShipUnitTag.NoLimit, Vector2Int.right);
    }

    /// <summary>
    /// Uses the same direction and tag arguments as OnPowerLoaded, so the reported units are the
    /// ones a load would remove.
    /// </summary>
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction(unit => action(unit), ShipUnitTag.NoLimit, Vector2Int.right);
    }
}
