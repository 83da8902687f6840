/*
 * Colour-only variant of the key 2330/2331 dice reward. It reads the colour from key 2331 and
 * shows it in the [0] placeholder. On Do it posts the colour info message, appends it to the next
 * description and adds the colour to the ship's power colour weight.
 */
using UnityEngine;

public class OC_DiceDicOnlyPowerColor_2330 : OptionContent
{
    int powerColor;
    public override void OnOptionInit(ref string des)
    {
        base.OnOptionInit(ref des);
        powerColor = GetDicValue(2331);
        // -1 means no colour has been stored yet, so the option is hidden.
        if ( powerColor == -1)
        {
            option.isHide = true;
            return;
        }
        Replayce(ref des, "[0]", PowerData.GetPowerColorDes((PowerColor)powerColor));
    }
    public override void Do()
    {
        Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Core/Info/Color/NormalAdd"), PowerData.GetPowerColorDes((PowerColor)powerColor)));
        AddNextDesTranslatedRalace(PowerData.GetPowerColorDes((PowerColor)powerColor));
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddPowerColorWeight((PowerColor)powerColor);
    }
}
