using UnityEngine;

/// <summary>
/// Before battle start, turns this unit into a copy of the support unit to its right, taking its
/// data and skill but keeping its own slot refit types. When that neighbour is itself an imitation,
/// it copies instead the last occupied cell the helper lists to that neighbour's right. The
/// original data is restored through destroyCallback.
/// </summary>
public class Skill_Imitation : ShipUnitSkill, IBattleStartPre, IRangeEffectUnit
{
    /// <summary>
    /// This unit's own data, saved before the copy so Reset can put it back.
    /// </summary>
    UnitData data;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        spriteChangeable = false;
    }
    public void OnBattleStartPre()
    {
        SkillTextFlow();
        OnRangeEffectUnit((unit) =>
        {
            // num.Value becomes 1 after the first copy, so later units from the range callback are
            // skipped.
            if (num.Value == 1) return;
            if (unit.skill is Skill_Imitation)
            {
                var list = GetCellsByDirTarget(unit, Vector2Int.right);
                if (list.Count != 0)
                {
                    foreach (var shipCell in list)
                    {
                        if (shipCell.shipUnitController != null)
                        {
                            // The loop keeps overwriting, so the last occupied cell in the list
                            // wins.
                            unit = shipCell.shipUnitController;
                        }
                    }
                }
            }
            data = shipUnitController.unitData;

            shipUnitController.unitData = UnitData.Clone( unit.unitData);
            shipUnitController.unitData.slotRefitTypes = data.slotRefitTypes;
            shipUnitController.ReplaceSkill(unit.unitData.GetData());
            shipUnitController.skill.spriteChangeable = false;
            // The new skill gets the init that this skill got, followed by OnInitProperty(false).
            shipUnitController.skill.OnInitController(shipUnitController);
            shipUnitController.skill.OnInitProperty(false);
            shipUnitController.destroyCallback += Reset;

            // The copied skill's pre-battle hooks are called at once, in Before-then-Pre order.
            if (shipUnitController.skill is IBattleStartPreBefore)
            {
                (shipUnitController.skill as IBattleStartPreBefore).OnBattleStartPreBefore();
            }
            if (shipUnitController.skill is IBattleStartPre)
            {
                (shipUnitController.skill as IBattleStartPre).OnBattleStartPre();
            }

            num.Value = 1;
        });
        // RemoveListener runs after the copy attempt.
        RemoveListener();
    }

    void Reset()
    {
        shipUnitController.unitData = data;

        shipUnitController.destroyCallback -= Reset;
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction((unit) =>
        {
            action(unit);
        }, ShipUnitTag.Support, Vector2Int.right);
    }
}
