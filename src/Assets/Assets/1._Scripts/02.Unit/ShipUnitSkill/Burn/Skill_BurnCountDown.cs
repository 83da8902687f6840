/*
 * When power is loaded into this unit itself, it picks a random opposite-side unit that has slots
 * and no burn buff. It plays caster and target effects and burns that unit. With no candidate
 * nothing happens.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class Skill_BurnCountDown : ShipUnitSkill, IPowerLoaded
{
    /// <summary>
    /// Scratch list reused on every call.
    /// </summary>
    List<ShipUnitController> list = new List<ShipUnitController>();

    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        // Cleared first so candidates from an earlier load never carry over.
        list.Clear();

        foreach (ShipUnitController e in GetOppositeShipUnits())
        {
            // Slotless units and units already burning are skipped, so this skill never adds a
            // second burn.
            if (e.GetSlotNum() > 0 && e.GetBuff<Buff_Burn>() == null)
            {
                list.Add(e);
            }
        }
     
        if (list.Count > 0)
        {
            ShipUnitController select = list.GetRandom();

            Singleton<UIManager>.Instance().VFXEffect("Skill/BurnCaster", shipUnitController.transform.position, 2f);
            Singleton<UIManager>.Instance().VFXEffect("Skill/BurnTarget", select.transform.position, 2f);
            select.AddBuff<Buff_Burn>();
   
            SkillTextFlow();
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
    }
}
