/*
 * Puts the unit to sleep at battle start and again once it has been active for three player turns,
 * adding one sleep count each time.
 */
using UnityEngine;

public class Skill_Sleep : ShipUnitSkill, IBattleStart,IPlayerTurnInit
{
    int awakeTurn = 0;
    private Animator animator;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        this.animator =  this.FindModPartComponentByName<Animator>();
    }
    
    public void OnBattleStart()
    {
        Sleep();
    }

    public void OnPlayerTurnInit()
    {
        if (shipUnitController.shipUnitActive)
        {
            awakeTurn++;
        }
        // awakeTurn counts the player turns the unit begins active. The first turn plays Trigger1;
        // the third exceeds 2 and calls Sleep, which resets the counter to 0, and then Trigger2
        // plays.
        if (awakeTurn > 2)
        {
            Sleep();
            if (animator != null)
            {
                animator.SetTrigger("Trigger2");
            }
        }
        else if (awakeTurn == 1)
        {
            if (animator != null) animator.SetTrigger("Trigger1");
        }
    }

    void Sleep()
    {
        awakeTurn = 0;
        SkillTextFlow("SkillTextFlow/Sleep");
        this.AddBuff<Buff_Sleep>().count.Value += 1;
    }
}
