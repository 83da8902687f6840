/// <summary>
/// Check draws unitChoiceNum + args[0] - 2 choices, limited by args[2] and args[3], and fails on an
/// empty result; e.g. args[0] of 3 gives unitChoiceNum + 1. Do hangs the option up, shows them with
/// args[1] and ends the event when closed. It relies on the list Check stored.
/// </summary>
public class OC_Choices : OptionContent
{
    System.Collections.Generic.List<UnitData> datas;
    public override bool Check()
    {
        datas = RandomTypes.RandomByChoicesByRandomType(Define.defineValue.unitChoiceNum + args[0] - 2, (RandomRareLimit)args[2], (RandomUnitLimit)args[3]);
        if (datas.Count == 0)
            return false;

        return true;
    }
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<WantedManager>.Instance().
            ShowChioces(datas, args[1], null,
            (bool chosen) =>
            {
                ToEventOver();
            });
    }
}
