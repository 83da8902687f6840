using UnityEngine;

/// <summary>
/// At battle start, loads args[0] as PowerAdded power into each cannon to the right, showing the
/// skill text once per cannon.
/// </summary>
public class Skill_FrontAddedPowerBattleStart : ShipUnitSkill, IBattleStart, IRangeEffectUnit
{
    public void OnBattleStart()
    {
        OnRangeEffectUnit((unit) =>
        {
            unit.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
            SkillTextFlow();
        });
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction((unit) =>
        {
            action(unit);
        }, ShipUnitTag.Cannon, Vector2Int.right);
    }
}
