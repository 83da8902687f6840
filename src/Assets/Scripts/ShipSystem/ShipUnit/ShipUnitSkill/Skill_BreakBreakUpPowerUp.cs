/*
 * On a break, loads one added power into every cannon on its own ship, has the enemy AI yell and
 * shows skill text. OnBreakPreview previews the same gain, and OnRangeEffectUnit reports those
 * cannons.
 */
using System;

/// <summary>
/// 断线时为己方所有火炮增加能量
/// </summary>
public class Skill_BreakBreakUpPowerUp : ShipUnitSkill,IBreak,IRangeEffectUnit
{
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var cannon in GetShipCannons())
        {
            action.Invoke(cannon);
        }
    }
    
    public void OnBreak()
    {
        foreach (var cannon in GetShipCannons())
        {
            cannon.LoadPower(new PowerData(PowerDataType.PowerAdded,1), false);
        }
        ((EnemyShipController) shipController).AIController.Yell(new []{"CustomYell/204_1","CustomYell/204_2"});
        SkillTextFlowSpecial();
    }
    public void OnBreakPreview()
    {
        foreach (var cannon in GetShipCannons())
        {
            cannon.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded,1));
        }
    }
}
