/*
 * On countdown, adds a public source to a power-rate buff on this unit and swaps to the active
 * crit sprite. After turn calculation, the plain crit sprite returns.
 */
using UnityEngine;

public class Skill_CriticalCannon : ShipUnitSkill, ICountDown, ITurnCaculateEnd
{
    /// <summary>
    /// Marks that the active sprite is showing and needs to be swapped back.
    /// </summary>
    private bool isCrit;

    public void OnTurnCaculateEnd()
    {
        if (isCrit)
        {
            ChangeSprite("Sprites/Units/cannon_crit");
            isCrit = false;
        }
    }

    void ICountDown.OnCountDown()
    {
        shipUnitController.AddBuff<Buff_PowerRate>().AddSourcePublic();
        
        ChangeSprite("Sprites/Units/cannon_crit_active");

        isCrit = true;

        SkillTextFlowSpecial();
    }
}
