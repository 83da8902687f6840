/*
 * Refunds one use on the first Skill_ReplaceHand unit used in each player turn by lowering its
 * Buff_Use count by 1. list holds the units already refunded and is cleared at player turn init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 面具的<fakemask>“不过是假脸罢了”。每回合首个面具装配失序使用次数不消失
/// </summary>
public class TS_FakeMask : TreasureSkill, IUseListener, IPlayerTurnInit
{
    private List<ShipUnitController> list = new List<ShipUnitController>();
    public void OnPlayerTurnInit()
    {
        list.Clear();
    }
    public void OnUseListener(ShipUnitController shipUnitController, Action action)
    {
        if (list.Contains(shipUnitController))
            return;
        if (shipUnitController.skill is Skill_ReplaceHand)
        {
            var buff = shipUnitController.GetBuff<Buff_Use>();
            list.Add(shipUnitController);
            buff.count.Value -= 1;
            Blink();
        }        
    }

    /// <summary>
    /// The preview path checks list but never adds to it, so it lowers the preview count for any
    /// unit not yet refunded in real play.
    /// </summary>
    public void OnUseListenerPreview(ShipUnitController shipUnitController, Action action)
    {
        if (list.Contains(shipUnitController))
            return;
        if (shipUnitController.skill is Skill_ReplaceHand)
        {
            var buff = shipUnitController.GetBuff<Buff_Use>();
            buff.countPreview.Value -= 1;
            Blink();
        }
    }
}
