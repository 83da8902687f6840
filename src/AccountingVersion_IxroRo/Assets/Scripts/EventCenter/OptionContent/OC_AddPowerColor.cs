/*
 * Adds one power color weight of the color args[0], cast to PowerColor, and shows that color's
 * description both in a notice and in the next text.
 */
using UnityEngine;

/// <summary>
/// 增加参数指定的颜色
/// </summary>
public class OC_AddPowerColor : OptionContent
{
    public override void Do()
    {
        Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Core/Info/Color/NormalAdd"), PowerData.GetPowerColorDes((PowerColor)args[0])));        
        AddNextDesTranslatedRalace(PowerData.GetPowerColorDes((PowerColor)args[0]));
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddPowerColorWeight((PowerColor)args[0]);
    }
}
