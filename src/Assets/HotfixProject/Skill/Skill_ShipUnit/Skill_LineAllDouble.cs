/*
 * Keeps a Buff_PowerRate, sourced from this skill, on every cannon of either ship that
 * IsTargetSameLine accepts, checked each frame in OnUpdater. targets records which cannons hold
 * the source, so buffs change only when a cannon enters or leaves the line. targetsPreview is a
 * copy taken at preview start and tracks the preview source separately. When this unit is
 * destroyed the source is withdrawn from every tracked cannon; in a preview, destroyThisTurn stops
 * further preview updates.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_LineAllDouble : ShipUnitSkill, IUpdater, IRangeEffectUnit, IPreviewStart
    , IDestroyUnit
{
    /// <summary>
    /// A unit is held here only while it is on the line. The bool is true once the source has been
    /// added, and the entry is removed when the unit leaves the line.
    /// </summary>
    Dictionary<ShipUnitController, bool> targets = new Dictionary<ShipUnitController, bool>();
    Dictionary<ShipUnitController, bool> targetsPreview = new Dictionary<ShipUnitController, bool>();

    /// <summary>
    /// OnUpdater dereferences this field, so InitBattleSkill must run before the first update.
    /// </summary>
    BattleManager battleManager;

    bool destroyThisTurn;

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        // Both maps are emptied when the battle skill initialises, so no entries from an earlier
        // battle carry over.
        targets.Clear();
        targetsPreview.Clear();
        battleManager = BattleManager.Instance();
    }

    public void OnPreviewStart(ShipUnitController shipUnitController)
    {
        // The preview state starts as a copy of the real one, so preview checks change only what
        // differs from the current board.
        targetsPreview.Clear();
        foreach (var ma in targets)
        {
            targetsPreview.Add(ma.Key, ma.Value);
        }

        // Reset at each preview start, so a destruction shown in an earlier preview doesn't freeze
        // this one.
        destroyThisTurn = false;
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipCannonsByLine(shipUnitController.coor.y))
        {
            action(unit);
        }

        // The opposite ship's row, from OppositeShipY, is included only when an enemy ship exists.
        if (BattleManager.Instance().enemyShip != null)
        {
            foreach (var unit in GetOppositeCannonsByLine(OppositeShipY()))
            {
                action(unit);
            }
        }
    }

    public void OnUpdater()
    {
        // No buff changes run outside an active battle, at battle end or during turn calculation,
        // so buffs stay as they are in those phases.
        if (battleManager.battleOver || !battleManager.inBattle)
        {
            return;
        }
        if (battleManager.turnStatus == TurnStatus.BattleEnd || battleManager.turnStatus == TurnStatus.TurnCaculate)
        {
            return;
        }

        // Each frame updates either the real map or the preview map, never both; while previewing,
        // only targetsPreview changes.
        if (!PreviewManager.Instance().isPreviewing)
        {
            foreach (var unit in GetShipCannons())
            {
                CheckUnit(unit);
            }

            foreach (var unit in GetOppositeShipCannons())
            {
                CheckUnit(unit);
            }
        }
        else
        {
            // Once this unit's destruction has been previewed, the preview no longer re-adds the
            // sources that OnDestroyUnitPreview removed.
            if (destroyThisTurn)
            {
                return;
            }
            foreach (var unit in GetShipCannons())
            {
                CheckUnitPreview(unit);
            }

            foreach (var unit in GetOppositeShipCannons())
            {
                CheckUnitPreview(unit);
            }
        }
    }

    void CheckUnit(ShipUnitController unit)
    {
        // Four cases: tracked and on the line with no source yet adds it; tracked and off the line
        // removes the source if held and drops the entry; untracked and on the line adds and
        // tracks it; untracked and off the line does nothing.
        if (targets.ContainsKey(unit))
        {
            if (IsTargetSameLine(unit))
            {
                if (targets[unit] == false)
                {
                    unit.AddBuff<Buff_PowerRate>().AddSource(this);
                    targets[unit] = true;
                }
            }
            else
            {
                if (targets[unit] == true)
                {
                    var buff = unit.GetBuff<Buff_PowerRate>();
                    if (buff != null)
                    {
                        buff.RemoveSource(this);
                    }
                }
                targets.Remove(unit);
            }
        }
        else if (IsTargetSameLine(unit))
        {
            unit.AddBuff<Buff_PowerRate>().AddSource(this);
            targets.Add(unit, true);
        }
    }

    void CheckUnitPreview(ShipUnitController unit)
    {
        if (targetsPreview.ContainsKey(unit))
        {
            if (IsTargetSameLine(unit))
            {
                if (targetsPreview[unit] == false)
                {
                    unit.AddBuffPreview<Buff_PowerRate>().AddSourcePreview(this);
                    targetsPreview[unit] = true;
                }
            }
            else
            {
                if (targetsPreview[unit] == true)
                {
                    // The buff comes from GetBuff and only its preview source is removed, so the
                    // real source is untouched.
                    var buff = unit.GetBuff<Buff_PowerRate>();
                    if (buff != null)
                    {
                        buff.RemoveSourcePreview(this);
                    }
                }
                targetsPreview.Remove(unit);
            }
        }
        else if (IsTargetSameLine(unit))
        {
            unit.AddBuffPreview<Buff_PowerRate>().AddSourcePreview(this);
            targetsPreview.Add(unit, true);
        }
    }

    public void OnDestroyUnit(ShipUnitController target)
    {
        if (target != shipUnitController)
        {
            return;
        }
        // Only the sources are removed; targets keeps its entries.
        foreach (var unit in targets)
        {
            var buff = unit.Key.GetBuff<Buff_PowerRate>();
            if (buff != null)
            {
                buff.RemoveSource(this);
            }
        }
    }

    public void OnDestroyUnitPreview(ShipUnitController target)
    {
        if (target != shipUnitController)
        {
            return;
        }
        // Set before the sources are removed, so OnUpdater stops re-adding preview sources for the
        // rest of this preview.
        destroyThisTurn = true;
        foreach (var unit in targetsPreview)
        {
            var buff = unit.Key.GetBuff<Buff_PowerRate>();
            if (buff != null)
            {
                buff.RemoveSourcePreview(this);
            }
        }
    }
}
