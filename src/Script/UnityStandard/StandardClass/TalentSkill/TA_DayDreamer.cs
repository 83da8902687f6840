/// <summary>
/// After process init, sets the global vacation coin-to-days rate to args[0].
/// </summary>
public class TA_DayDreamer : TalentSkill, IProcessInitedAfter
{
    public void OnProcessInitedAfter()
    {
        Define.defineValue.vacationCoinToDaysRate = args[0];
    }
}
