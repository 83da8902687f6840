/// <summary>
/// args[0] 序号（1,2,3），将对应数值设为可见
/// </summary>
public class OC_2370_ShowNum : OptionContent
{
    public override void Do()
    {
        SetDicListValue(2370, 2+args[0], 1);
    }
}
