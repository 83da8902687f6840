/*
 * Loads extra power of args[0] onto this unit whenever purple power is created during the player's
 * turn; creation at any other turn status is ignored.
 */
using UnityEngine;

public class Skill_GenerateSence : ShipUnitSkill, ICreatedPower
{
    public void OnCreatedPower(EnergyData energyData)
    {
        if (BattleManager.Instance().turnStatus != TurnStatus.PlayerTurn)
        {
            return;
        }
        if (energyData.powerColor == PowerColor.Purple)
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
            SkillTextFlow();
        }
    }

    public void OnCreatedPowerPreview(EnergyDataPreview energyDataPreview)
    {
        if (BattleManager.Instance().turnStatus != TurnStatus.PlayerTurn)
        {
            return;
        }
        // A preview whose showPowerColor is false gets no bonus, even if its powerColor field is
        // purple.
        if (energyDataPreview.showPowerColor == false)
        {
            return;
        }
        if (energyDataPreview.powerColor == PowerColor.Purple)
        {
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
    }
}
