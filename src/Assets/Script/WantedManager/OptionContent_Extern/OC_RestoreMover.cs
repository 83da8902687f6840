/// <summary>
/// Calls SetMove_Normal with the ship's whole maxMove instead of a deficit.
/// </summary>
public class OC_RestoreMover : OptionContent
{
    public override void Do()
    {
        ShipDatasManager.Instance().currentPlayerShipData.SetMove_Normal(ShipDatasManager.Instance().currentPlayerShipData.maxMove);
    }
}
