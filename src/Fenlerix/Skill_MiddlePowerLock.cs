/*
 * After each hand power creation, destruction or load, locks every power in the player's hand and
 * then unlocks the leftmost and rightmost ones. The preview hooks do nothing, and OnBattleStart
 * only shows text.
 */
using UnityEngine;
using UnityEngine.Events;

//•	【炸弹妖精】[战斗开始]：玩家的手牌只有最左侧和最右侧的能量点会有作用，其他能量点会被锁定，无法发动。
public class Skill_MiddlePowerLock:ShipUnitSkill,IPowerLoaded,ICreatePower,IDestroyPowerCore,IBattleStart
{

    public void OnBattleStart()
    {
        SkillTextFlowSpecial();
    }

    public void OnCreatePower(EnergyData energyData)
    {
        RefreshLockPower();
    }

    public void OnCreatePowerPreview(EnergyDataPreview energyDataPreview)
    {
    }

    public void OnDestroyPowerCore(EnergyData energyData)
    {
        RefreshLockPower();
    }

    public void OnDestroyPowerCorePreview(EnergyDataPreview energyData)
    {
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        RefreshLockPower();

    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
    }

    void RefreshLockPower()
    {
        var list = Singleton<PowerManager>.Instance().GetHandPowers();
        // Locking everything first clears any state left by earlier refreshes.
        for (int i = 0; i < list.Count; i++)
        {
            list[i].powerController.locked = true;
        }
        // Example: a hand of 5 leaves indices 1 to 3 locked. A hand of 1 or 2 stays fully
        // unlocked.
        if (list.Count>0)
        {
            list[0].powerController.locked = false;
            list[list.Count - 1].powerController.locked = false;
        }
    }

}
