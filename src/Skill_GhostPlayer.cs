/*
 * Makes damage on this unit's row count as 1 until the ship first takes real damage on a battle
 * line. The skill then shuts off for the rest of that turn and the next, and re-enables at the
 * second player turn init after the trigger. num.Value holds the state, 0 active and 1 spent, and
 * the replacer registered on every power-line container reads it.
 */
using UnityEngine;

public class Skill_GhostPlayer : ShipUnitSkill, ITurnCaculate_Damaged, IPlayerTurnInit
{
    /// <summary>
    /// Label shown in the skill's extra arguments; kept in step with num.Value.
    /// </summary>
    DynamicValue<string> activeDesc = new DynamicValue<string>("SkillTextFlow/Enable");

    /// <summary>
    /// Set during the triggering turn so the very next OnPlayerTurnInit skips re-enabling.
    /// </summary>
    public bool triggerTurn;

    private Sprite normalSprite;
    private Sprite activeSprite;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        extraArgs.Add(activeDesc);
        foreach (var item in shipController.powerDataLineContainers)
        {
            // Registered on every container, but ActiveDamagedReplace only changes the one for
            // this unit's row.
            item.Value.AddDamagedReplaces(ActiveDamagedReplace);
        }

        normalSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_ghost");
        activeSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_ghost_inactive");

        // Starts each battle active.
        num.Value = 0;
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        // The early return keeps unregistering away from a missing ship.
        if (shipController == null) return;
        foreach (var item in shipController.powerDataLineContainers)
        {
            item.Value.RemoveDamagedReplaces(ActiveDamagedReplace);
        }
    }

    private int ActiveDamagedReplace(PowerDataLineContainer powerDataLineContainer, int result)
    {
        if (num.Value == 1)
        {
            return result;
        }

        // A unit that is being removed no longer shields its row.
        if (shipController.shipUnitControllersRemove.Contains(shipUnitController))
        {
            return result;
        }

        if (powerDataLineContainer == GetPowerDataLineContainer(shipUnitController.coor.y))
        {
            return 1;
        }

        return result;
    }

    public void OnTurnCaculate_Damaged(DamageMaker damageMaker, int damage)
    {
        // Only positive damage to this ship that comes from a battle line spends the skill, and
        // only while it is active and not already triggered this turn.
        if (num.Value == 0 && !triggerTurn && damageMaker.battleResultInfo != null && damageMaker.target == shipController
            && IsBattleInfoLine(damageMaker.battleResultInfo) && damage > 0)
        {
            activeDesc.Value = "SkillTextFlow/Disable";
            SkillTextFlow("SkillTextFlow/Disable");
            ChangeSprite(activeSprite);

            num.Value = 1;
            triggerTurn = true;
        }
    }

    public void OnPlayerTurnInit()
    {
        if (num.Value == 1)
        {
            // The first init after triggering only clears the flag; the second one restores the
            // sprite and re-enables.
            if (triggerTurn)
            {
                triggerTurn = false;
            }
            else
            {
                ChangeSprite(normalSprite);
                num.Value = 0;

                activeDesc.Value = "SkillTextFlow/Enable";
                SkillTextFlowSpecial("SkillTextFlow/Enable");
            }
        }
    }
}
