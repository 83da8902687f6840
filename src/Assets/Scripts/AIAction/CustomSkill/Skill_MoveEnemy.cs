/*
 * When this unit's own power loads, moves the opposite controller by args[0]. The preview call
 * runs the matching move preview with the same amount.
 */
using UnityEngine;

public class Skill_MoveEnemy : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if(powerData.shipUnitController!=shipUnitController)
        {
            return;
        }

        OppositeController().OnMove(args[0]);
        SkillTextFlow();
    }

    

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        OppositeController().OnMovePreview(args[0]);
    }
}
