/// <summary>
/// Lowers the ship's max move by its own value, e.g. a max of 6 is given as -6.
/// </summary>
public class OC_ClearMoveMax : OptionContent
{
    public override void Do()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxMove(-Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxMove);
    }
}
