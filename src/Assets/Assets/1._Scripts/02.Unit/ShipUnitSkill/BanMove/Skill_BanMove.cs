/*
 * When a ship of the other flag moves, this unit gains args[0] added power and shows text, and on
 * the player's turn the enemy AI also yells. The preview path applies the same gain as preview
 * power only, with no text or yell.
 */
using Lean.Localization;

public class Skill_BanMove : ShipUnitSkill, IMove
{
    public void OnMove(ShipController shipController, int y)
    {
        if (!IsSameFlag(shipController))
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));

            if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.PlayerTurn)
            {
                (this.shipController as EnemyShipController).AIController.Yell("CustomYell/507_1", "CustomYell/507_2", "CustomYell/507_3");               
            }

            SkillTextFlow("SkillTextFlow/PowerAdded");
        }
    }

    public void OnMovePreview(ShipController shipController, int y)
    {
        if (!IsSameFlag(shipController))
        {
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
        }
    }
}
