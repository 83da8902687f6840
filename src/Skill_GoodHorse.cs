/*
 * Outside the turn calculation phases, each power change moves this unit to the enemy line of the
 * battle result whose playerTotal is lowest, when that differs from its current row. Outside
 * preview it swaps cells for real; in preview it teleports through EnemyShipController, and
 * OnPreviewEnd teleports it back to the coordinate saved at OnPreviewStart.
 */
using UnityEngine;

public class Skill_GoodHorse : ShipUnitSkill, IPowerChange, IRangeEffectSelfUnit, IPreviewEnd, IPreviewStart
{
    /// <summary>
    /// Coordinate to restore after preview; set by OnPreviewStart.
    /// </summary>
    Vector2Int initCoor = Vector2Int.down;
    BattleResultInfo min;
    public void OnPowerChange()
    {
        // Power changes during calculation never move the unit.
        if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.TurnCaculate
             || Singleton<BattleManager>.Instance().turnStatus == TurnStatus.TurnCaculateEnd) return;
        if (!Singleton<PreviewManager>.Instance().isPreviewing)
        {
            if (GetMin())
            {
                shipController.Exchange(shipUnitController.coor, new Vector2Int(shipUnitController.coor.x, min.enemyLine));
                SkillTextFlow();
            }
        }
        else
        {
            if (GetMin())
            {
                (shipController as EnemyShipController).StartTeleportForce(shipUnitController.shipCell.coor, new Vector2Int(shipUnitController.coor.x, min.enemyLine));
            }
        }
    }

    /// <summary>
    /// Starts from this unit's own line result, or null if that result has no player ship. Any
    /// result with both ships and a strictly lower playerTotal replaces it, so ties keep the
    /// earlier one: totals 5, 3, 3 pick the first 3. Returns false when nothing qualifies or the
    /// pick is already this unit's row.
    /// </summary>
    public bool GetMin()
    {
        min = GetBattleResultInfo();
        if (min != null && min.playerShipController == null) min = null;
        foreach (var item in Singleton<BattleManager>.Instance().battleResultInfos)
        {
            if (item.Value.enemyShipController != null && item.Value.playerShipController != null)
            {
                if (min == null)
                {
                    min = item.Value;
                }
                else
                {
                    if (item.Value.playerTotal < min.playerTotal)
                    {
                        min = item.Value;
                    }
                }
            }
        }
        if (min == null) return false;
        if (min.enemyLine == shipUnitController.coor.y)
        {
            return false;
        }
        return true;
    }

    public void OnPreviewEnd()
    {
        (shipController as EnemyShipController).StartTeleportForce(shipUnitController.shipCell.coor, initCoor);
        Singleton<BattleManager>.Instance().UpdateInfoForce();
    }

    public void OnPreviewStart(ShipUnitController shipUnitController)
    {
        initCoor = this.shipUnitController.coor;
    }

    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        // Only opposite units with at least one slot are reported.
        foreach (var item in GetOppositeShipUnits())
        {
            if (item.unitSlots.Count > 0)
                action(item);
        }
    }
}
