/*
 * Creates a core when a turn calculation lowers the enemy break count by 3 or more from the
 * snapshot held in caculate. The snapshot is taken at controller init and retaken at each player
 * turn init except the first. The check runs on the turnCaculateEndAfter event, which is
 * subscribed only while the battle skill is active.
 */
using UnityEngine;

/// <summary>
/// 每次休整破击点+3时，额外+1#（在之前的回合修改）
/// </summary>
public class TS_FullBreakGenerate : TreasureSkill, IPlayerTurnInit
{
    int caculate;
    public override void OnInitController(ShipController shipController)
    {
        base.OnInitController(shipController);
        caculate = Singleton<BattleManager>.Instance().enemyShip.breakSystem.breakCount.Value;
        init = false;
    }
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.turnCaculateEndAfter, OnTurnCaculateEndAfter);
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.turnCaculateEndAfter, OnTurnCaculateEndAfter);
    }
    bool init = false;
    public void OnPlayerTurnInit()
    {
        if (!init)//第一个回合，不执行这个
        {
            init = true;
            return;
        }
        caculate = Singleton<BattleManager>.Instance().enemyShip.breakSystem.breakCount.Value;
    }

    public void OnTurnCaculateEndAfter()
    {
        // For example, a snapshot of 5 with the count now at 2 gives 5 - 2 = 3, which meets the
        // threshold.
        if (caculate - Singleton<BattleManager>.Instance().enemyShip.breakSystem.breakCount.Value >= 3)
        {
            CreatePower();
            Blink();
        }
    }
}
