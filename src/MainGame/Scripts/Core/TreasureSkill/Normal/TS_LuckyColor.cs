/*
 * When this treasure is the one added, adds the color numbered args[0] to the current player
 * ship's power color weights and shows a notice. It then removes the first White weight entry it
 * finds, with a second notice.
 */
using Lean.Localization;
using Utils;
public class TS_LuckyColor : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        // This check limits the effect to the moment this treasure itself is added.
        if (this.itemTreasure == itemTreasure)
        {
            Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Color/NormalAdd"), PowerData.GetPowerColorDes((PowerColor)args[0])));
            // args[0] is cast to PowerColor, so it must hold a valid color value.
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddPowerColorWeight((PowerColor)args[0]);
            foreach(PowerColorWeight powerColorWeight in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights)
            {
                if (powerColorWeight.powerColor == PowerColor.White)
                {
                    Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Color/NormalRemove"), PowerData.GetPowerColorDes(powerColorWeight.powerColor)));
                    Singleton<ShipDatasManager>.Instance().currentPlayerShipData.RemovePowerColorWeight(powerColorWeight);
                    // Returning right after the removal stops the loop over the collection it just
                    // changed, and removes at most one White entry.
                    return;
                }
            }
        }

    }
}
