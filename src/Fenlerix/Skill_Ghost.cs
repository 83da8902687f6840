/*
 * Works as a one-shot damage shield on the line at this unit's row. num.Value 0 means ready and 1
 * means spent. While it is ready, ActiveDamagedReplace forces that line's damage result to 1. The
 * first positive hit on this ship, on a line it reports, spends the shield. The shield resets on
 * the second player turn init after that, with the sprite and description switching along with it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

//•	【魔法】[战斗开始]：获得1（土豆2）回合光环：该回合的下一个主炮位置受到的伤害转移到幽灵上
public class Skill_Ghost : ShipUnitSkill, ITurnCaculate_Damaged, IPlayerTurnInit
{

    /// <summary>
    /// Marks the turn in which the shield was spent, so the next player turn init skips the reset.
    /// </summary>
    public bool triggerTurn = false;

    /// <summary>
    /// Exposed through extraArgs; holds either the Enable or the Disable text key.
    /// </summary>
    DynamicValue<string> activeDesc = new DynamicValue<string>("SkillTextFlow/Enable");

    Sprite normalSprite;
    Sprite activeSprite;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);

        extraArgs.Add(activeDesc);

        foreach (var item in shipController.powerDataLineContainers)
        {
            item.Value.AddDamagedReplaces(ActiveDamagedReplace);
        }

        normalSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_ghost");
        activeSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_ghost_inactive");
        // Starts ready.
        num.Value = 0;
    }

    protected override  void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        if(shipController == null) { return;
        }
        foreach (var item in shipController.powerDataLineContainers)
        {
            item.Value.RemoveDamagedReplaces(ActiveDamagedReplace);
        }
    }

    private int ActiveDamagedReplace(PowerDataLineContainer powerDataLineContainer,int result)
    {
        // A spent shield leaves every line's result untouched.
        if(num.Value == 1)
        {
            return result;
        }
        if(shipController.shipUnitControllersRemove.Contains(shipUnitController))
        {
            return result;
        }
        if(powerDataLineContainer == GetPowerDataLineContainer(shipUnitController.coor.y))
        {
            // Example: a result of 5 on the ghost's row becomes 1.
            return 1;
        }
        return result;
    }

    public void OnTurnCaculate_Damaged(DamageMaker damageMaker, int damage)
    {
        if (num.Value == 0)
        {
            if (triggerTurn == false)
            {
                if (damageMaker.battleResultInfo != null)
                {
                    if (damageMaker.target == shipController)
                    {
                        if (IsBattleInfoLine(damageMaker.battleResultInfo))
                        {
                            // Only positive damage spends the shield. Zero damage keeps it ready.
                            if (damage > 0)
                            {
                                activeDesc.Value = "SkillTextFlow/Disable";
                                SkillTextFlow("SkillTextFlow/Disable");
                                ChangeSprite(activeSprite);
                                num.Value = 1;
                                triggerTurn = true;
                            }
                        }
                    }

                }
            }
        }      
    }

    public void OnPlayerTurnInit()
    {
        if(num.Value == 1)
        {
            // Trace: spent during turn N's resolution. The init of turn N+1 only clears
            // triggerTurn, and the init of turn N+2 restores the ready state.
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
