/*
 * When this treasure is the one added, adds power weight args[0] to the current player ship and
 * shows a localized notice containing that value.
 */
using Lean.Localization;
using Utils;
public class TS_LuckyNum : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
        {
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddPowerWeight(args[0]);
            Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/NormalAdd"), args[0]));
        }
    }
}
