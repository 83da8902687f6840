/*
 * Alternates powerNumEveryTurn between odd and even rounds. Round 1 adds 2 to powerInitNum, round
 * 2 lowers the per-turn count by 2, and from then on num, which tracks the net change, swings it
 * by 4 each round. With a base of 5, the per-turn value reads 3 in round 2, 7 in round 3 and 3 in
 * round 4.
 */
using Utils;

public class TS_Oddeven : TreasureSkill, IPlayerTurnInit
{
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        // num holds this skill's net change to powerNumEveryTurn and starts at 0 each battle.
        num.Value = 0;
    }

    //传进来的turn是已经更新过round的了
    public void OnPlayerTurnInit()
    {
        if (Singleton<BattleManager>.Instance().round % 2 == 0)
        {
            if (Singleton<BattleManager>.Instance().round == 2)
            {
                // num becomes -2 here, which arms the +4 swing for round 3.
                Singleton<PowerManager>.Instance().powerNumEveryTurn -= 2;
                num.Value -= 2;
            }
            else if (num.Value == 2)
            {
                // This runs only when the previous odd round left num at +2, so the swing cannot
                // apply twice in a row.
                Singleton<PowerManager>.Instance().powerNumEveryTurn -= 4;
                num.Value -= 4;
            }
        }
        else
        {
            if (Singleton<BattleManager>.Instance().round == 1)
            {
                // Round 1 raises the initial count instead, and leaves num at 0.
                Singleton<PowerManager>.Instance().powerInitNum += 2;
            }
            else if (num.Value == -2)
            {
                Singleton<PowerManager>.Instance().powerNumEveryTurn += 4;
                num.Value += 4;
            }
        }
    }

}
