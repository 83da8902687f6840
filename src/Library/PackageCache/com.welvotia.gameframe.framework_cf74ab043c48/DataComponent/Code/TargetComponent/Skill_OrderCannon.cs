/*
 * Keeps a cannon asleep with zero power until SetActive is called. Battle start loads one
 * PowerData at power 0 and stores args[0] as the wake value. SetActive removes the sleep buff and
 * raises that same entry to args[0]. Each turn-calculation end sets it back to 0 and puts the
 * cannon to sleep again.
 */
using System;
using UnityEngine;
using Object = System.Object;

public class Skill_OrderCannon : ShipUnitSkill, IBattleStart, ITurnCaculateEnd
{
    private PowerData selfPower = new PowerData(PowerDataType.Power, 0);
    private int powerNum;
    private Animator animator;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        this.animator =  this.FindModPartComponentByName<Animator>();
    }

    public void OnBattleStart()
    {
        this.AddBuff<Buff_Sleep>().SetSleepInfinite();
        shipUnitController.LoadPower(selfPower);
        this.powerNum = args[0];
    }

    public void OnTurnCaculateEnd()
    {
        this.AddBuff<Buff_Sleep>().SetSleepInfinite();
        this.selfPower.power = 0;
        this.animator.SetTrigger("Sleep");
    }
    
    public void SetActive()
    {
        if (this.RemoveBuff<Buff_Sleep>())
        {
            this.animator.SetTrigger("Wake");
        }
        this.selfPower.power = this.powerNum;
    }
}
