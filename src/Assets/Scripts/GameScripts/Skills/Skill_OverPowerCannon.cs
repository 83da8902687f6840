/*
 * Gives this cannon extra power when its own battle row is winning. After power loads into its own
 * unit, it looks up the battle result for the row at the unit's y coordinate. If this unit's side
 * has the higher total on that row, it loads args[0] as extra power. The preview handler uses the
 * same rule but only adds to the preview.
 */
using UnityEngine;

public class Skill_OverPowerCannon : ShipUnitSkill, IPowerLoadedAfter
{
    public void OnPowerLoadedAfter(PowerData powerData)
    {
        // Other units' loads also reach this listener, so anything not loaded into this unit is
        // ignored.
        if (this.shipUnitController == powerData.shipUnitController)
        {
            var battleResultInfo = Singleton<BattleManager>.Instance().GetBattleResultInfosByPlayerShipY(shipUnitController.coor.y);
            // If no battle result exists for this row, no bonus is given.
            if (battleResultInfo != null)
            {
                // Ties never qualify. For example, playerTotal 5 against enemyTotal 5 gives
                // nothing on either side.
                if (isPlayer && battleResultInfo.playerTotal > battleResultInfo.enemyTotal)
                {
                    shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
                    SkillTextFlow();
                }
                else if (!isPlayer && battleResultInfo.playerTotal < battleResultInfo.enemyTotal)
                {
                    shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
                    SkillTextFlow();
                }
            }
        }
    }

    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        if (this.shipUnitController == powerData.shipUnitController)
        {
            var battleResultInfo = Singleton<BattleManager>.Instance().GetBattleResultInfosByPlayerShipY(shipUnitController.coor.y);
            if (battleResultInfo != null)
            {
                if (isPlayer && battleResultInfo.playerTotal > battleResultInfo.enemyTotal)
                {
                    // The condition mirrors the live handler so the preview predicts the same
                    // bonus.
                    shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
                }
                else if (!isPlayer && battleResultInfo.playerTotal < battleResultInfo.enemyTotal)
                {
                    shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
                }
            }
        }
    }
}
