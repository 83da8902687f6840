/*
 * A countdown that punishes the player for loading power. When the countdown fires, a counter
 * starts at args[0]. Each player-side load that comes from a power controller lowers it and
 * refreshes a tip. At zero, every power in hand is locked, and isLock also locks powers created
 * afterwards. The next player turn init clears both the lock and the trigger. Mod parts 0 to 3
 * show the state: part 0 while armed, and parts 1 to 3 lighting up as the counter falls.
 */
using Lean.Localization;
using UnityEngine;

public class Skill_CDLockEnemy : ShipUnitSkill, ICountDown, IPlayerTurnInit, IPowerLoaded, ICreatePower, IBattleStart, IRangeEffectSelfUnit
{
    /// <summary>
    /// Set when the counter reaches zero. While true, OnCreatePower locks each new power, until the
    /// next player turn init resets it.
    /// </summary>
    private bool isLock;

    /// <summary>
    /// True from the countdown firing until the next player turn init. It gates counting in
    /// OnPowerLoaded and the visuals in RefreshObj.
    /// </summary>
    private bool trigger;

    private Animator animator;

    /// <summary>
    /// Display parts found by name in OnBattleStart. RefreshObj calls SetActive on them directly,
    /// so they must exist before it runs.
    /// </summary>
    GameObject Obj_0;
    GameObject Obj_1;
    GameObject Obj_2;
    GameObject Obj_3;

    public void OnBattleStart()
    {
        animator = FindShipControllerMod<Animator>();

        if (animator != null)
        {
            animator.SetTrigger("Tri");
        }
        
        Obj_0 = FindModPartByName("0");
        Obj_1 = FindModPartByName("1");
        Obj_2 = FindModPartByName("2");
        Obj_3 = FindModPartByName("3");
        RefreshObj();
    }

    public void OnCountDown()
    {
        trigger = true;
        // Restarts the counter. With args[0] = 3, three player loads from the hand trigger the
        // lock.
        num.Value = args[0];
        Singleton<UIManager>.Instance().ShowTips(true, string.Format(LeanLocalization.GetTranslationText("ExtraDes/92078_1"), num.Value));

        (shipController as EnemyShipController).AIController.Yell("CustomYell/904_1", 1);
        RefreshObj();
    }

    private void RefreshObj()
    {
        // Not armed means all four parts are hidden and the counter is ignored.
        if (trigger)
        {
            Obj_0.SetActive(true);
        }
        else
        {
            Obj_0.SetActive(false);
            Obj_1.SetActive(false);
            Obj_2.SetActive(false);
            Obj_3.SetActive(false);
            return;
        }

        // Counter 3 lights none of parts 1 to 3, 2 lights part 1, 1 lights parts 1 and 2, and 0
        // lights all three. Other values leave these parts as they were.
        if (num.Value == 3)
        {
            Obj_1.SetActive(false);
            Obj_2.SetActive(false);
            Obj_3.SetActive(false);
        }
        else if (num.Value == 2)
        {
            Obj_1.SetActive(true);
            Obj_2.SetActive(false);
            Obj_3.SetActive(false);
        }
        else if (num.Value == 1)
        {
            Obj_1.SetActive(true);
            Obj_2.SetActive(true);
            Obj_3.SetActive(false);
        }
        else if (num.Value == 0)
        {
            Obj_1.SetActive(true);
            Obj_2.SetActive(true);
            Obj_3.SetActive(true);
        }
    }

    public void OnCreatePower(EnergyData energyData)
    {
        if (isLock)
        {
            // Powers created while the lock holds start locked, which complements the hand-wide
            // lock set in OnPowerLoaded.
            energyData.powerController.locked = true;
        }
    }

    public void OnCreatePowerPreview(EnergyDataPreview energyDataPreview)
    {
        
    }

    public void OnPlayerTurnInit()
    {
        if (isLock)
        {
            isLock = false;
        }

        if (trigger)
        {
            trigger = false;
        }

        // Both flags are false here, so this hides every part.
        RefreshObj();
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (!trigger)
        {
            return;
        }

        // Only loads whose source carries a power controller count; loads with no source are
        // ignored.
        if (powerData.from == null)
        {
            return;
        }
                
        if (powerData.from.powerController == null)
        {
            return;
        }
        
        // Only loads into units of player-flagged ships lower the counter.
        if (powerData.shipUnitController.shipController.playerflag)
        {
            num.Value--;

            if (num.Value > 0)
            {
                Singleton<UIManager>.Instance().ShowTips(true, string.Format(LeanLocalization.GetTranslationText("ExtraDes/92078_1"), num.Value));
            }
            else
            {             
                // Locks the powers already in hand; OnCreatePower covers those created later this
                // turn.
                var energyDatas = Singleton<PowerManager>.Instance().GetHandPowers();

                if (energyDatas.Count > 0)
                {
                    foreach (var e in energyDatas)
                    {
                        e.powerController.locked = true;
                    }
                }
                
                SkillTextFlowSpecial();

                isLock = true;
            }
        }

        RefreshObj();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
    }

    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        // Range covers every opposite-ship unit that has at least one slot.
        foreach (var item in OppositeShip().shipData.GetShipUnits())
        {
            if (item.unitSlots.Count > 0)
            {
                action(item);
            }
        }
    }
}
