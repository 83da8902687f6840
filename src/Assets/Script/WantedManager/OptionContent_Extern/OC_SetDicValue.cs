/// <summary>
/// Option whose Do passes args[0] and args[1] to the inherited SetDicValue.
/// </summary>
public class OC_SetDicValue : OptionContent
{
    public override void Do()
    {
        SetDicValue(args[0], args[1]);
    }
}
