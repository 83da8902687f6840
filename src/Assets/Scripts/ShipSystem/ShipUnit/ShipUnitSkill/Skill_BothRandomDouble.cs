/*
 * When power is loaded into this skill's own unit, picks one random cannon on the opposite ship
 * and one on its own ship and adds a public source to each one's Buff_PowerRate.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;

/// <summary>
/// 随机翻倍敌我方任意1门火炮的能量倍率
/// </summary>
public class Skill_BothRandomDouble : ShipUnitSkill,IPowerLoaded
{
    /// <summary>
    /// Scratch list reused by RandomAddRate; it is cleared on each call, so candidates from one
    /// side never carry into the other.
    /// </summary>
    private List<ShipUnitController> list = new List<ShipUnitController>();
    
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        RandomAddRate(GetOppositeShipCannons());
        RandomAddRate(GetShipCannons());
        SkillTextFlowSpecial();
    }

    private void RandomAddRate(List<ShipUnitController> cannons)
    {
        list.Clear();
        foreach (var c in cannons)
        {
            if (c.GetBuff<Buff_PowerRate>() == null)
            {
                list.Add(c);
            }
        }

        // Buffed cannons become candidates only when every cannon already has the buff; an empty
        // cannon list adds nothing.
        if (list.Count == 0)
        {
            foreach (var c in cannons)
            {
                if (c.GetBuff<Buff_PowerRate>() != null)
                {
                    list.Add(c);
                }
            }
        }

        if (list.Count > 0)
        {
            list.GetRandom().AddBuff<Buff_PowerRate>().AddSourcePublic();
        }
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
    }
}
