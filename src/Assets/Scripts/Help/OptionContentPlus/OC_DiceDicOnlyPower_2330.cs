/*
 * Power-only variant of the key 2330/2331 dice reward. It reads the power from key 2330, hides the
 * option when none is stored, shows it in [0], and on Do adds it to the ship's power weight with
 * an info message.
 */
using UnityEngine;

public class OC_DiceDicOnlyPower_2330 : OptionContent
{
    int power;
    public override void OnOptionInit(ref string des)
    {
        base.OnOptionInit(ref des);
        power = GetDicValue(2330);
        // The power key holds -1 until a roll stores a value.
        if (power == -1)
        {
            option.isHide = true;
            return;
        }
        Replayce(ref des, "[0]", power.ToString());
    }
    public override void Do()
    {
        AddNextDesTranslatedRalace(power.ToString());
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddPowerWeight(power);

        Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Core/Info/Point/NormalAdd"), power));
    }
}
