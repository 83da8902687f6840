/// <summary>
/// Appends the three stored 2370 powers to the next description in slot order, putting "*" for each
/// whose flag at index 3 to 5 is still 0; any argument at all reveals all three, e.g. list [2, 5,
/// 7, 0, 1, 0] without arguments gives *, 5, *.
/// </summary>
public class OC_2370_SetNextString : OptionContent
{
    public override void Do()
    {
        var fInfo = GetDicListValue(2370);
        //判断是否输出*
        var add1 = fInfo[3];
        var add2 = fInfo[4];
        var add3 = fInfo[5];
        if (args.Length != 0)
        {
            //如果有参数则全部可知
            add1 = 1;
            add2 = 1;
            add3 = 1;
        }

        //依次获取还是啥的
        if (add1 == 0)
            AddNextDesTranslatedRalace("*");
        else
            AddNextDesTranslatedRalace(fInfo[0].ToString());
        if (add2 == 0)
            AddNextDesTranslatedRalace("*");
        else
            AddNextDesTranslatedRalace(fInfo[1].ToString());
        if (add3 == 0)
            AddNextDesTranslatedRalace("*");
        else
            AddNextDesTranslatedRalace(fInfo[2].ToString());
    }
}
