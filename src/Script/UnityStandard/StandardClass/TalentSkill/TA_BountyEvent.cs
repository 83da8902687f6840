/// <summary>
/// Adds one bounty event, with ID args[0], to the wanted process when the process initializes.
/// </summary>
public class TA_BountyEvent : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        Singleton<WantedManager>.Instance().wantedProcess.AddBountyEvent(args[0]);
    }
}
