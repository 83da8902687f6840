/*
 * Attaches a zero-value extra power whose value is computed by PowerExtra. That value is args[0]
 * while every unit GetShipUnits returns has this unit's id, and 0 otherwise.
 */
using UnityEngine;
public class Skill_SnapLastPlayer : ShipUnitSkill
{
    Sprite normalSprite;
    Sprite activeSprite;
    /// <summary>
    /// Tracks the sprite state so sprites switch and the skill text shows only on transitions.
    /// </summary>
    bool change;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        PowerData powerData = new PowerData(PowerDataType.PowerExtra, 0);
        // The actual amount comes from this callback, not from the 0 given to the constructor.
        powerData.powerExtraFunc = PowerExtra;
        shipUnitController.LoadPower(powerData, true);
        normalSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_terminator");
        activeSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_terminator_active");
        change = false;
    }

    public int PowerExtra(PowerData powerData)
    {
        foreach (var item in GetShipUnits())
        {
            // Any unit with a different id makes the bonus 0. An empty collection yields args[0].
            if (item.unitData.id != shipUnitController.unitData.id)
            {
                if (change)
                {
                    ChangeSprite(normalSprite);
                    change = false;
                }
                return 0;
            }
        }

        if (!change)
        {
            ChangeSprite(activeSprite);                    
            change = true;
            SkillTextFlow();
        }
        return args[0];
    }
}
