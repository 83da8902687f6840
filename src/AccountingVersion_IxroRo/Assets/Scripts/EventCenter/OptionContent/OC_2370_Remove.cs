/*
 * For each slot number in args, reads the stored 2370 power and removes one ship power weight
 * carrying that value, with a notice; a slot whose value no weight has removes nothing.
 */
using System.Collections.Generic;

/// <summary>
/// arg[1,2,3] 可以减掉的数量
/// </summary>
public class OC_2370_Remove : OptionContent
{
    public override void Do()
    {
        List<int> l = GetDicListValue(2370);
        for (int i = 0; i < args.Length; i++)
        {
            int num = l[args[i] - 1];
            foreach (var item in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights)
            {
                if (item.power == num)
                {
                    Singleton<ShipDatasManager>.Instance().currentPlayerShipData.RemovePowerWeight(item);
                    Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Core/Info/Point/NormalRemove"), item.power));
                    // Stopping at the first match removes only the earliest weight with that
                    // power, even when several share it.
                    break;
                }
            }
        }
    }
}
