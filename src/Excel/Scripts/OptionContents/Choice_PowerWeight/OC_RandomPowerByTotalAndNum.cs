/*
 * Grants extra power points as one random split of a total (args[0]) over a count (args[1]). The
 * splits are generated only while the counter under key 1700 is -1 and are cached in a static
 * dictionary keyed by that total. Each init takes and removes one split and writes its values into
 * indexed placeholders. Do adds each value as a new power weight without clearing the existing
 * ones.
 */
using System.Collections.Generic;
using Utils;

public class OC_RandomPowerByTotalAndNum : OptionContent
{
    static Dictionary<int, List<List<int>>> dic = new();

    List<int> result;
    public override void OnOptionInit(ref string des)
    {
        if (GetDicValue(1700) == -1)
        {
            dic.Clear();
            List<List<int>> list = UtilsClass.RandomNumByRangeAndTotalAndNum(1, 9, args[0], args[1], 20);
            dic.Add(args[0], list);
            SetDicValue(1700, 1);
        }

        result = dic[args[0]].GetRandom();//从这些随机结果里随机一个
        dic[args[0]].Remove(result);

        for (int i = 0; i < result.Count; i++)
        {
            ReplayceIndex(i, ref des, result[i].ToString());
        }
    }

    public override void Do()
    {
        foreach (var item in result)
        {
            ShipDatasManager.Instance().currentPlayerShipData.AddPowerWeight(item);
            UIManager.Instance().CreateCoreInfo(string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Core/Info/Point/NormalAdd"), item));
        }
    }
}
