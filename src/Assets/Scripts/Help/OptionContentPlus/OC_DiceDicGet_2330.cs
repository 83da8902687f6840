/*
 * Reads a power value and a power colour stored under keys 2330 and 2331. If either is missing it
 * hides the option; otherwise it fills the [0-0] and [0-1] placeholders. On Do it adds both values
 * to the current player ship's power and colour weights and posts an info message for each.
 */
using UnityEngine;

public class OC_DiceDicGet_2330 : OptionContent
{
    int power;
    int powerColor;
    public override void OnOptionInit(ref string des)
    {
        base.OnOptionInit(ref des);
        power = GetDicValue(2330);
        powerColor = GetDicValue(2331);
        // A stored value of -1 is treated as no stored value. Hiding here keeps the unfilled
        // placeholders out of view, and the fields are left holding -1.
        if (power == -1 || powerColor == -1)
        {
            option.isHide = true;
            return;
        }
        Replayce(ref des, "[0-0]", power.ToString());
        Replayce(ref des, "[0-1]", PowerData.GetPowerColorDes((PowerColor)powerColor));
    }
    public override void Do()
    {
        AddNextDesTranslatedRalace(power.ToString());
        // The power part runs first: next-description text, the weight, then the info message. The
        // colour part follows in a different order, with the info message first.
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddPowerWeight(power);

        Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Core/Info/Point/NormalAdd"), power));
        Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Core/Info/Color/NormalAdd"), PowerData.GetPowerColorDes((PowerColor)powerColor)));
        AddNextDesTranslatedRalace(PowerData.GetPowerColorDes((PowerColor)powerColor));
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddPowerColorWeight((PowerColor)powerColor);
    }
}
