/*
 * Caps damage on this unit's line at 1 through a damage replace that is registered at init and
 * removed when the unit is destroyed. When the unit is lost, it takes itself off the ship and sets
 * num to 1 on every revenge cannon in that line.
 */
using UnityEngine;

public class Skill_OnceDefence : ShipUnitSkill, ILose, IDestroyUnit
{
    public void OnDestroyUnit(ShipUnitController target)
    {
        if (target != shipUnitController)
        {
            return;
        }

        GetPowerDataLineContainer(shipUnitController.coor.y).RemoveDamagedReplaces(Damaged);
    }

    public void OnDestroyUnitPreview(ShipUnitController target)
    {
    }
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        GetPowerDataLineContainer(shipUnitController.coor.y).AddDamagedReplaces(Damaged);
        CreateMaterial();
    }

    private int Damaged(PowerDataLineContainer powerDataLineContainer, int input)
    {
        // Ignores its input, so any damage passing through the line's container becomes 1.
        return 1;
    }

    public void OnLose(DamageMaker damageMaker)
    {
        shipController.RemoveUnit(shipUnitController);
        
        
        var res = GetShipUnitsByLine(shipUnitController.coor.y);
        foreach (ShipUnitController shipUnit in res)
        {
            if (shipUnit.skill is Skill_RevengeCannon)
            {
                shipUnit.skill.num.Value = 1;
            }
        }
        SkillTextFlow();
    }
}
