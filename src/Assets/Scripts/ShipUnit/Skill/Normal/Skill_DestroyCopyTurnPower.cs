/*
 * The skill has two effects. While in battle, it listens for destroyed units: when a same-side
 * unit is destroyed and its cell is left with no unit and marked Empty, a copy of this unit (same
 * id and level) is placed there. Before each player turn, every cannon among the ship's center
 * units gets args[0] extra power. The listeners are added in InitBattleSkill and removed in
 * RemoveBattleSkill, so the copying only works while the skill is active in battle.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 复制移除机体至后侧炮击类机体。
/// <para>args[0](int) = 改变的Power数值 = 2</para>
/// </summary>
public class Skill_DestroyCopyTurnPower : ShipUnitSkill, IPlayerTurnPre, IDestroyUnitAfter, IRangeEffectSelfUnit
{
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        // Registers both the real and the preview handlers with the shared EventCenter.
        Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.destroyUnitAfter, OnDestroyUnitAfter);
        Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.destroyUnitAfterPreview, OnDestroyUnitAfterPreview);
    }
    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        // Removes the same delegates that were added, so a removed skill stops copying units.
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.destroyUnitAfter, OnDestroyUnitAfter);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.destroyUnitAfterPreview, OnDestroyUnitAfterPreview);
    }

    public void OnDestroyUnitAfter(ShipUnitController target)
    {
        if (!IsSameFlag(target))
        {
            return;
        }
        // The copy is made only when the cell is both cleared of its controller and marked Empty;
        // a cell that has been refilled or changed status is left alone.
        if (target.shipCell.shipUnitController == null && target.shipCell.shipCellStatus == ShipCellStatus.Empty)
        {
            (shipController as PlayerShipController).ReplaceUnit(shipUnitController.unitData.id, shipUnitController.unitData.lv, target.shipCell.coor);
        }
    }
    public void OnDestroyUnitAfterPreview(ShipUnitController target)
    {
        if (!IsSameFlag(target))
        {
            return;
        }
        if (target.shipCell.shipUnitController == null && target.shipCell.shipCellStatus == ShipCellStatus.Empty)
        {
            (shipController as PlayerShipController).ReplaceUnitPreview(shipUnitController.unitData.id, shipUnitController.unitData.lv, target.shipCell.coor);
        }
    }

    public void OnPlayerTurnPre()
    {
        // Example: args[0] = 2 gives 2 PowerExtra to each center cannon. The skill text plays even
        // if no center unit is a cannon.
        foreach (var unit in GetShipCenterUnit())
        {
            if (unit.shipUnitTag == ShipUnitTag.Cannon)
            {
                unit.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
            }
        }
        SkillTextFlow();
    }

    /// <summary>
    /// Highlights the same center cannons that OnPlayerTurnPre charges.
    /// </summary>
    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipCenterUnit())
        {
            if (unit.shipUnitTag == ShipUnitTag.Cannon)
            {
                action(unit);
            }
        }
    }
}
