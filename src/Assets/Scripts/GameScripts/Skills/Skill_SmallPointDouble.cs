/*
 * On each full load, adds a Buff_PowerRate source to this unit. The sprite shows the active look
 * while the buff is present and is refreshed at each player turn init.
 */
using UnityEngine;

public class Skill_SmallPointDouble : ShipUnitSkill, ILoadFull, IPlayerTurnInit
{
    public void OnLoadFull()
    {
        shipUnitController.AddBuff<Buff_PowerRate>().AddSourcePublic();
        SkillTextFlow();
        SetSprite();
    }

    private void SetSprite()
    {
        // The sprite follows whether the buff is currently present, not whether this skill added
        // it.
        if(this.GetBuff<Buff_PowerRate>() != null)
        {
            ChangeSprite("Sprites/Units/cannon_micro_reactor_active");
        }
        else
        {
            ChangeSprite("Sprites/Units/cannon_micro_reactor");
        }
    }

    public void OnLoadFullPreview()
    {
        shipUnitController.AddBuffPreview<Buff_PowerRate>().AddSourcePublicPreview();
    }

    public void OnPlayerTurnInit()
    {
        // Refreshed here so the sprite returns to normal once the buff is gone.
        SetSprite();
    }
}
