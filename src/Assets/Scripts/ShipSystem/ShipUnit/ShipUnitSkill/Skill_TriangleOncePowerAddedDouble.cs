/*
 * When triangled, clears the unit's Buff_Triangle once flag and loads, as added power, the total
 * from GetUnitPowerAddedTotal. For example, with 3 added power already held it loads 3 more. The
 * preview does the same on the preview flag with a preview load.
 */
using UnityEngine;

/// <summary>
/// 将已获得的额外能量再次装填
/// </summary>
public class Skill_TriangleOncePowerAddedDouble : ShipUnitSkill,ITriangle
{
    private Buff_Triangle triangle;
    private Animator a;
    
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        // Read at setup, so the unit must already carry Buff_Triangle when it is initialised.
        triangle = GetBuff<Buff_Triangle>();
        a = FindModPartComponentByName<Animator>();
    }

    public void OnTriangle()
    {
        triangle.once.Value = false;
        int num = shipUnitController.powerDataContainer.GetUnitPowerAddedTotal();
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, num), false);
        if (a!=null)
        {
            a.SetTrigger("Trigger");
        }
        SkillTextFlow();
    }

    public void OnTrianglePreview()
    {
        triangle.oncePreview.Value = false;
        int num = shipUnitController.powerDataContainer.GetUnitPowerAddedTotal();
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded,num));
    }
}
