/*
 * Charges a move cost that doubles with each use, counted in the global key 520.
 */
using UnityEngine;

public class OC_Move_520 : OptionContent
{
    int cost;
    int times;

    public override void OnOptionInit(ref string des)
    {
        // -1 means never used; it is stored as 0 so later reads see a count.
        times = GetDicValueGlobal(520);
        if (times == -1)
        {
            times = 0;
            SetDicValueGlobal(520, times);
        }

        cost = args[0];
        // args[0] 2 with times 3 gives 2, 4, 8, 16, so the cost is 16.
        for (int i = 0; i < times; i++)
        {
            cost *= 2;
        }
        ReplayceIndex(0, ref des, cost.ToString());

    }
    public override bool Check()
    {
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentMove - cost < 0)
        {
            return false;
        }
        return true;
    }
    public override void Do()
    {
        // The count is raised before paying, so the next init shows twice this cost.
        times++;
        SetDicValueGlobal(520, times);
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMove_Normal(-cost);
    }
}
