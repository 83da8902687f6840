/*
 * Adds to the ship's power weights each power stored in the 2370 list under the slot numbers in
 * args, with a localized notice for each one.
 */
using System.Collections.Generic;

/// <summary>
/// arg[1,2,3] 可以复制的数量
/// </summary>
public class OC_2370_Copy : OptionContent
{
    public override void Do()
    {
        List<int> l = GetDicListValue(2370);
        for (int i = 0; i < args.Length; i++)
        {
            // Slots are numbered 1 to 3, so slot 2 reads l[1]; a slot repeated in args adds its
            // power twice.
            int num = l[args[i] - 1];
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddPowerWeight(num);
            Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Core/Info/Point/NormalAdd"), num));
        }
    }
}
