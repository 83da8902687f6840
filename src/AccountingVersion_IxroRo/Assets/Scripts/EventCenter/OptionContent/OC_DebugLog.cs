/// <summary>
/// Writes each argument to DebugLog, one call per argument, in order.
/// </summary>
public class OC_DebugLog : OptionContent
{
    public override void Do()
    {
        foreach (var item in args)
        {
            DebugLog.Log(item);
        }
    }
}
