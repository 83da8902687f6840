/// <summary>
/// Sorts the ship's power color weights in place by their PowerColor value, then adds one more
/// weight of the last, highest color, naming it by its color description in the next text and a
/// notice. The list keeps the new order afterwards, and at least one color weight is expected.
/// </summary>
public class OC_AddGreatestPowerColor : OptionContent
{
    public override void Do()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights.Sort((p1, p2) => p1.powerColor.CompareTo(p2.powerColor));
        var ws = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights;
        string added = PowerData.GetPowerColorDes(ws[ws.Count - 1].powerColor);
        AddNextDesTranslatedRalace(added);
        Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Core/Info/Color/NormalAdd"), added));
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddPowerColorWeight(ws[ws.Count - 1].powerColor);
    }
}
