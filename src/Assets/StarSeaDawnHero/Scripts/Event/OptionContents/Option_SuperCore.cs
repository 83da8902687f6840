/*
 * Shifts the current player ship's core weights: one point comes off the lowest power and the
 * lowest power colour, and the highest of each gets one more. Check requires at least two entries
 * in each list. Do sorts each list ascending, removes index 0, then adds another weight for the
 * last entry, and shows a localized core info message at each step.
 */
using Lean.Localization;
using System.Collections.Generic;
using UnityEngine;

public class OC_SuperCore : OptionContent
{
    public override bool Check()
    {
        // With only one entry, removing index 0 would empty the list and the later Count - 1
        // lookup would fail.
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights.Count <= 1)
        {
            return false;
        }

        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights.Count <= 1)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        //最低功率减少一个点
        //最低普遍类型减一个点
        //最高功率增加1个点
        //最高普遍类型增加1个点


        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights.Sort((p1, p2) =>
        {
            return p1.power.CompareTo(p2.power);
        });

        // The removed value is captured before the removal so the message names it.
        string power = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights[0].power.ToString();
        Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/NormalRemove"), power));

        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.RemovePowerWeightAt(0);

        // The list is read again after the removal, so the last entry is the highest remaining
        // power.
        List<PowerWeight> powerWeights = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights;
        string power2 = powerWeights[powerWeights.Count - 1].power.ToString();
        Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/NormalAdd"), power2));
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddPowerWeight(powerWeights[powerWeights.Count - 1].power);




        // Colours follow the same steps, ordered by the powerColor comparison and shown through
        // PowerData.GetPowerColorDes.
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights.Sort((p1, p2) =>
        {
            return p1.powerColor.CompareTo(p2.powerColor);
        });

        string color = PowerData.GetPowerColorDes(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights[0].powerColor);
        Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Color/NormalRemove"), color));

        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.RemovePowerColorWeightAt(0);

        List<PowerColorWeight> powerColors = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights;
        string color2 = PowerData.GetPowerColorDes(powerColors[powerColors.Count - 1].powerColor);
        Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Color/NormalAdd"), color2));
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddPowerColorWeight(powerColors[powerColors.Count - 1].powerColor);
    }
}
