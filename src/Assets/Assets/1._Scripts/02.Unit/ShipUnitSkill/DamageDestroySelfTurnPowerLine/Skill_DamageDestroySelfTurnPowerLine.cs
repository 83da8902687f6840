/*
 * Adds up the damage this unit takes on losses and removes the unit from its ship once the sum
 * reaches args[1]. A text part shows the sum as current/max through a callback. On countdown,
 * every unit in this unit's row (same y) gets args[0] extra power. The range effect lists the
 * cannons in that row.
 */
using UnityEngine;
using TMPro;

public class Skill_DamageDestroySelfTurnPowerLine : ShipUnitSkill, ILose , ICountDown, IRangeEffectUnit
{
    private TextMeshPro text;

    DynamicValue<int> currentDamage = new DynamicValue<int>(0);
    DynamicValue<int> maxDamage = new DynamicValue<int>(0);

    public void OnCountDown()
    {
        foreach (var item in GetShipUnitsByLine(shipUnitController.coor.y))
        {
            item.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
        }

        SkillTextFlow();
    }

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);

        text = this.FindModPartComponentByName<TextMeshPro>("Text");

        // Exposes both counters as extra arguments.
        extraArgs.Add(currentDamage);
        extraArgs.Add(maxDamage);

        // The max shown in the text is the same threshold OnLose checks.
        maxDamage.Value = args[1];
        // The callback is hooked before the reset, so later changes refresh the text.
        currentDamage.callback += UpdateSpecial;

        currentDamage.Value = 0;
    }
    
    public void OnLose(DamageMaker damageMaker)
    {
        currentDamage.Value += damageMaker.damage;

        // With args[1] = 10, losses of 4 and then 6 reach 10 and remove the unit.
        if (currentDamage.Value >= args[1])
        {
            shipController.RemoveUnit(shipUnitController);
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in GetShipUnitsByLine(shipUnitController.coor.y))
        {
            if (item.shipUnitTag == ShipUnitTag.Cannon)
            {
                action(item);
            }
        }
    }

    void UpdateSpecial()
    {
        if (this.text != null)
        {
            this.text.text = $"{currentDamage.Value}/{maxDamage.Value}";
        }
    }
}
