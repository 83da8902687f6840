/*
 * Gates the 2370 option group. Check fails while the player ship has fewer than three power
 * weights. On the first check that passes, while list 2370 is still null or empty, it draws three
 * weights through UtilsClass.RandomValues and stores their powers in ascending order. It then
 * stores three zero flags after them. The other 2370 options read this layout: indices 0 to 2 hold
 * the powers and 3 to 5 their visibility flags.
 */
using System.Collections.Generic;
using Utils;

public class OC_2370_Init : OptionContent
{
    public override bool Check()
    {
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights.Count < 3)
            return false;

        var l = GetDicListValue(2370);
        if (l == null || l.Count == 0)
        {
            //从power中随机3个放入
            l = new List<int>();
            var target = UtilsClass.RandomValues(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights, 3);
            foreach (var item in target)
                l.Add(item.power);
            // Sorting fixes which value each slot shows, e.g. drawn powers 7, 2, 5 become slots 1,
            // 2, 3 holding 2, 5, 7.
            l.Sort();
            foreach (var item in l)
                SetDicListValue(2370, item);
            //序号（1,2,3）对应数值是否可见的标记，初始为0
            foreach (var item in l)
                SetDicListValue(2370, 0);
        }
        return true;
    }
}
