/*
 * Keeps this unit asleep until it first loses. At the next end of turn calculation it wakes and
 * registers a replace that turns damage on its line into 0. The first break removes that replace
 * and puts the unit to sleep for good; fristBreak is never cleared, so the unit never wakes again.
 * activeDesc holds the Enable or Disable text for extraArgs.
 */
using UnityEngine;

public class Skill_ReactionDefence : ShipUnitSkill, ILose, IBreak, ITurnCaculateEnd, IBattleStart
{
    private bool lose;
    private bool fristBreak;
    private DynamicValue<string> activeDesc = new DynamicValue<string>("SkillTextFlow/Disable");
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        extraArgs.Add(activeDesc);
    }

    public void OnBattleStart()
    {
        AddBuff<Buff_Sleep>().SetSleepInfinite();
    }

    public void OnBreak()
    {
        fristBreak = true;
        GetPowerDataLineContainer(shipUnitController.coor.y).RemoveDamagedReplaces(DamagedReplace);
        AddBuff<Buff_Sleep>().SetSleepInfinite();
        SkillTextFlow("SkillTextFlow/Disable");
        activeDesc.Value = "SkillTextFlow/Disable";
    }

    public void OnLose(DamageMaker damageMaker)
    {
        lose = true;
    }

    public void OnTurnCaculateEnd()
    {
        // lose is never reset, so until the first break this block runs again at every turn
        // calculation end.
        if(lose && !fristBreak)
        {
            RemoveBuff<Buff_Sleep>();
            GetPowerDataLineContainer(shipUnitController.coor.y).AddDamagedReplaces(DamagedReplace);
            SkillTextFlow("SkillTextFlow/Enable");
            activeDesc.Value = "SkillTextFlow/Enable";
        }
    }

    private int DamagedReplace(PowerDataLineContainer powerDataLineContainer, int result)
    {
        return 0;
    }

    public void OnBreakPreview()
    {
    }
}
