/*
 * Hides player units under mist and blocks input to them. At init it caches the player ship and
 * the mist skills on the enemy units, then registers a late-update listener that removal
 * unregisters. Each LateUpdate re-enables every player unit's button and then disables it again
 * for units under an open mist. At the end of the player's first round, it turns on the ship
 * model's Mist and MistFast effects in their closed state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.VFX;

public class MistAIC : AIController , IPlayerTurnEnd
{
    /// <summary>
    /// Filled once at init, so mist skills on units that appear afterwards are not tracked.
    /// </summary>
    List<Skill_Mist> mistskills = new List<Skill_Mist>();
    private PlayerShipController player;
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        player = Singleton<BattleManager>.Instance().playerShip;
        foreach (var unit in Singleton<BattleManager>.Instance().enemyShip.shipUnitControllers)
        {
            if (unit.skill is Skill_Mist)
            {
                mistskills.Add(unit.skill as Skill_Mist);
            }
        }
        Singleton<MonoManager>.Instance().AddLateUpdateListener(LateUpdater);
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<MonoManager>.Instance().RemoveLateUpdateListener(LateUpdater);
    }

    /// <summary>
    /// Making every unit interactable first lets a unit regain input in the same frame that no open
    /// mist matches its position; the nested loops then switch off the covered ones.
    /// </summary>
    void LateUpdater()
    {
        foreach (var unit in player.shipUnitControllers)
        {
            unit.shipUnitVisual.buttonExtension.interactable = true;
        }
        
        foreach (var unit in player.shipUnitControllers)
        {
            if (unit == null)
            {
                continue;
            }

            foreach (var mist in mistskills)
            {
                foreach (var item in mist.mists)
                {
                    // A mist counts only while its object is active and its RareColor.open flag is
                    // set; Vector3 == compares positions within a small tolerance, not exactly.
                    if (item.gameObject.activeSelf && item.GetBool(RareColor.open) && item.transform.position == unit.transform.position)
                    {
                        foreach (var slot in unit.unitSlots)
                        {
                            // Highlighted slots of a covered unit get SetColor called, clearing
                            // the highlight look while the unit is hidden.
                            if (slot.slotVisual.highlight)
                            {
                                slot.slotVisual.SetColor();
                            }
                        }

                        unit.shipUnitVisual.buttonExtension.interactable = false;
                    }
                }
            }
        }
    }
    
    public void OnPlayerTurnEnd()
    {
        // Acts only when round is 1, so the effects are switched on once.
        if (Singleton<BattleManager>.Instance().round == 1)
        {
            // Find returns null when the model has no child of that name, so each effect is
            // optional; the first child holds the VisualEffect, which starts with Open false and
            // its own first child hidden.
            var modTransform = shipController.shipVisual.shipMod.transform.Find("Mist");
            if (modTransform != null)
            {
                modTransform.gameObject.SetActive(true);
                var mist = modTransform.GetChild(0).GetComponent<VisualEffect>();
                mist.SetBool("Open", false);
                mist.transform.GetChild(0).gameObject.SetActive(false);
            }
             
            var modTransformFast = shipController.shipVisual.shipMod.transform.Find("MistFast");
            if (modTransformFast != null)
            {
                modTransformFast.gameObject.SetActive(true);
                var mist = modTransformFast.GetChild(0).GetComponent<VisualEffect>();
                mist.SetBool("Open", false);
                mist.transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }
}
