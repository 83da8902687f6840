/*
 * Adds a PowerExtra entry worth args[0] only while every unit from GetShipUnits shares this unit's
 * id, switching to the active sprite and showing the special text when that starts. Otherwise the
 * entry is worth 0 and the normal sprite returns.
 */
using System;
using UnityEngine;
using Object = System.Object;

public class Skill_SnapLast : ShipUnitSkill
{
    Sprite normalSprite;
    Sprite activeSprite;

    /// <summary>
    /// change remembers which sprite is shown, so the sprite swap and the special text fire only
    /// when the state flips, not on each evaluation.
    /// </summary>
    bool change = false;
    
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);

        var powerData = new PowerData(PowerDataType.PowerExtra, 0);
        powerData.powerExtraFunc = PowerExtra;
        shipUnitController.LoadPower(powerData, true);
        normalSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/"+"cannon_terminator");
        activeSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/"+"cannon_terminator_active");
        
        change = false;
    }

    public int PowerExtra(PowerData powerData)
    {
        var list = GetShipUnits();
        // A single unit with a different id is enough to return 0. For example, three cannons of
        // this id plus one other unit give 0.
        foreach (var unit in list)
        {
            if (unit.unitData.id != shipUnitController.unitData.id)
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
            SkillTextFlowSpecial();
        }

        return args[0];
    }
}
