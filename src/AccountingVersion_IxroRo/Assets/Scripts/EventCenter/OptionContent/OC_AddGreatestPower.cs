/// <summary>
/// Sorts the ship's power weights in place by ascending power, so the list stays reordered, then
/// adds one more weight equal to the largest power and names it in the next description and a
/// notice; e.g. powers 3, 9, 4 add another 9. At least one weight is expected.
/// </summary>
public class OC_AddGreatestPower : OptionContent
{
    public override void Do()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights.Sort((p1, p2) => p1.power.CompareTo(p2.power));
        var ws = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights;
        string added = ws[ws.Count - 1].power.ToString();
        AddNextDesTranslatedRalace(added);
        Singleton<UIManager>.Instance().CreateCoreInfo(string.Format(Lean.Localization.LeanLocalization.GetTranslationText("Core/Info/Point/NormalAdd"), added));
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddPowerWeight(ws[ws.Count - 1].power);
    }
}
