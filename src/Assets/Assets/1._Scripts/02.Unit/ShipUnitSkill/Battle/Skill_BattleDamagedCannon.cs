/*
 * Loads two sprites at init. Before each player turn it compares the ship's HP ratio with a
 * percent threshold. The first time the ratio is at or below it, the unit gains added power once,
 * takes the active sprite and makes the AI yell.
 */
using Lean.Localization;
using UnityEngine;

public class Skill_BattleDamagedCannon : ShipUnitSkill, IPlayerTurnPre
{
    Sprite normalSprite;
    Sprite activeSprite;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);

        normalSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_broken_shell");
        activeSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_broken_shell_active");
    }

    public void OnPlayerTurnPre()
    {
        // Float division keeps the ratio fractional: 30 of 100 HP with args[0] = 40 gives 0.3 <=
        // 0.4, so the skill fires.
        if ((float)shipData.currentHP / (float)shipData.maxHP <= args[0] / 100f)
        {
            // num works as a once-only latch; after it is set to 1 the block never runs again.
            if (num.Value == 0)
            {
                num.Value = 1;
                shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[1]));
                ChangeSprite(activeSprite);
                SkillTextFlowSpecial();
                (shipController as EnemyShipController).AIController.Yell("CustomYell/503_1", 1);
            }
        }
    }
}
