/*
 * Check searches the held treasures for the entry nearest the end of the list whose Rare equals
 * args[0] and keeps it. It fails when there are no treasures or no match. Do then adds one more
 * copy of the kept treasure.
 */
using Tool.Database;

/// <summary>
/// 复制最近一件指定稀有度的遗物
/// </summary>
public class OC_CopyLastTreasureByRare : OptionContent
{
    DataTreasure target;
    public override bool Check()
    {
        var treasures = Singleton<ItemManager>.Instance().treasures;
        if (treasures.Count == 0)
            return false;

        target = null;
        // Scanning backwards finds the match nearest the end first, e.g. rares 1, 2, 1 with
        // args[0] of 1 pick index 2.
        for (int i = treasures.Count - 1; i >= 0; i--)
        {
            if (treasures[i].dataTreasure.Rare == args[0])
            {
                target = treasures[i].dataTreasure;
                break;
            }
        }

        if (target == null)
            return false;

        return true;
    }
    public override void Do()
    {
        if (target != null)
            Singleton<ItemManager>.Instance().AddTreasure(target,1);
    }
}
