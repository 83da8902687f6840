/// <summary>
/// Option whose Do only calls the inherited SetBountyFinished.
/// </summary>
public class OC_SetBountyFinished : OptionContent
{
    public override void Do()
    {
        SetBountyFinished();
    }
}
