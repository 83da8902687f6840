/*
 * When triangled, adds a public source to this unit's Buff_PowerRate, plays the Tri animation and
 * shows skill text. The next player turn init plays Tri again. The preview adds a preview source
 * instead.
 */
using UnityEngine;

/// <summary>
/// 额外增加能量倍率
/// </summary>
public class Skill_TriangleDoublePowerCannon : ShipUnitSkill,ITriangle,IPlayerTurnInit
{
    private Animator a;
    /// <summary>
    /// Set only when the animator exists, so turn init never fires Tri without one.
    /// </summary>
    private bool tri;
    
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        a = FindModPartComponentByName<Animator>();
    }
    
    public void OnPlayerTurnInit()
    {
        if (tri&&a!=null)
        {
            a.SetTrigger("Tri");
            tri = false;
        }
    }
    
    public void OnTriangle()
    {
        shipUnitController.AddBuff<Buff_PowerRate>().AddSourcePublic();
        if (a!=null)
        {
            a.SetTrigger("Tri");
            tri = true;
        }
        SkillTextFlow();
    }
    public void OnTrianglePreview()
    {
        shipUnitController.AddBuffPreview<Buff_PowerRate>().AddSourcePublicPreview();
    }
}
