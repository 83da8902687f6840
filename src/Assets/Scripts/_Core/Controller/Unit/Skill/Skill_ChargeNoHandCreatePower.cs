/*
 * The skill uses num as an armed flag: charging sets it and the end of clear-load resets it, and
 * the animator's "Tri" trigger fires on each change of state. While armed during the player turn,
 * Check runs after a charge, after a destroyed power core and after each finished power load. Each
 * time, it creates one power if the hand holds none. Check never disarms, so one charge can create
 * power again each time the hand empties in that turn. The preview path mirrors this with
 * numPreview and the preview hand count.
 */
using TMPro;
using UnityEngine;
/// <summary>
/// 无法抽到能量时，创造1点能量
/// </summary>
/// 附加上此技能的单位
public class Skill_ChargeNoHandCreatePower : ShipUnitSkill, ICharge, IDestroyPowerCore, IPowerLoadedAfter, IClearLoadEnd
{
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        animator = FindModPartComponentByName<Animator>();
    }
    Animator animator;

    public void OnCharge()
    {
        if (num.Value != 1)
        {
            num.Value = 1;
            if (animator != null)
            {
                animator.SetTrigger("Tri");
            }
        }
        SkillTextFlow();
        Check();
    }

    public void OnChargePreview()
    {
        if (numPreview.Value != 1)
        {
            numPreview.Value = 1;
        }
        CheckPreview();
    }

    public void OnDestroyPowerCore(EnergyData energyData)
    {
        Check();
    }

    public void OnDestroyPowerCorePreview(EnergyDataPreview energyData)
    {
        CheckPreview();
    }

    public void OnPowerLoadedAfter(PowerData powerData)
    {
        Check();
    }

    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        CheckPreview();
    }

    private void Check()
    {
        // The checks go in order: armed, player turn, empty hand. Any failing check ends the
        // method without creating power.
        if (num.Value != 1)
        {
            return;
        }
        if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn)
        {
            return;
        }
        if (Singleton<PowerManager>.Instance().GetHandPowersNum() != 0)
        {
            return;
        }
        //此时手里没有能量 
        CreatePower();
    }

    private void CheckPreview()
    {
        if (numPreview.Value != 1)
        {
            return;
        }
        if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn)
        {
            return;
        }
        if (Singleton<PowerManager>.Instance().GetHandPowersNumPreview() != 0)
        {
            return;
        }
        CreatePowerPreview();
    }

    public void OnClearLoadEnd()
    {
        if (num.Value == 1)
        {
            num.Value = 0;
            if (animator != null)
            {
                animator.SetTrigger("Tri");
            }
        }
    }
}
