/*
 * At each player turn init this enemy unit follows its ship's TransferAIC transfer-attack flag.
 * When the flag is set, an inactive unit loses its sleep buff and shows an enable text. When the
 * flag is clear, an active unit gets an infinite sleep. Any unit still inactive then charges
 * args[0] added power.
 */
using Lean.Localization;

public class Skill_AttackModeCannon : ShipUnitSkill, IPlayerTurnInit
{
    public void OnPlayerTurnInit()
    {
        TransferAIC transferAIC = (shipController as EnemyShipController).AIController as TransferAIC;

        if (transferAIC.transferAttcak)
        {
            if (!shipUnitController.shipUnitActive)
            {
                RemoveBuff<Buff_Sleep>();
          
                SkillTextFlow("SkillTextFlow/Enable");
            }
        }
        else
        {
            if (shipUnitController.shipUnitActive)
            {
                Buff_Sleep buff_Sleep = AddBuff<Buff_Sleep>();
                buff_Sleep.SetSleepInfinite();
            }
        }

        // This check runs after the toggle above, so a unit put to sleep this turn charges at
        // once.
        if (!shipUnitController.shipUnitActive)
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
            SkillTextFlow("SkillTextFlow/Charge");
        }
    }
}
