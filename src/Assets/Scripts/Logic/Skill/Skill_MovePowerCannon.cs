/*
 * Whenever this skill's own ship moves, by any amount y, loads args[0] extra power into this unit
 * with skill text; moves of other ships are ignored, and preview loads preview power.
 */
using UnityEngine;

public class Skill_MovePowerCannon : ShipUnitSkill, IMove
{
    public void OnMove(ShipController shipController, int y)
    {
        if (shipController != this.shipController) return;

        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
        SkillTextFlow();
    }

    public void OnMovePreview(ShipController shipController, int y)
    {
        if (shipController != this.shipController) return;

        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
    }
}
