/*
 * When a vacation ends with currentDays still above zero, grants args[0] coins and adds them to
 * count. With zero or fewer days left, it does nothing.
 */
using MoonFramework;
using Utils;

public class TS_VacationOverLeftCoin : TreasureSkill, IVacationEnd
{
    public void OnVacationEnd()
    {
        if (Singleton<WantedManager>.Instance().wantedProcess.currentDays<=0)
        {
            return;
        }
        Singleton<WantedManager>.Instance().wantedProcess.AddCoin(args[0]);
        count.Value += args[0];
        Blink();
    }
}
