/// <summary>
/// Check draws unitChoiceNum + 1 unit choices limited by the rarity in args[0] and the unit limit
/// in args[1], and fails when none come back. Do hangs the option up, shows those choices and ends
/// the event when the choice closes, whether or not one was taken. Do uses the list that Check
/// stored, so Check must run first.
/// </summary>
public class OC_Choice : OptionContent
{
    System.Collections.Generic.List<UnitData> datas;
    public override bool Check()
    {
        datas = RandomTypes.RandomByChoicesByRandomType(Define.defineValue.unitChoiceNum + 1, (RandomRareLimit)args[0], (RandomUnitLimit)args[1]);
        if (datas.Count == 0)
            return false;

        return true;
    }
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<WantedManager>.Instance().
            ShowChioce(datas, null,
            (bool chosen) =>
            {
                ToEventOver();
            });
    }
}
