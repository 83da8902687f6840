/*
 * Each finished bounty event and each event over adds args[0] coins to the wanted process. The
 * same amount is added to count, which keeps a running total.
 */
using MoonFramework;

/// <summary>
/// 休假酬金
/// </summary>
public class TS_VacationEventOverCoin : TreasureSkill, IEventOver, IBountyEventFinished
{
    public void OnBountyEventFinished()
    {
        Singleton<WantedManager>.Instance().wantedProcess.AddCoin(args[0]);
        count.Value += args[0];
        Blink();
    }

    public void OnEventOver()
    {
        Singleton<WantedManager>.Instance().wantedProcess.AddCoin(args[0]);
        count.Value += args[0];
        Blink();
    }
}
