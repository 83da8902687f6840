/// <summary>
/// 移除所有移动力<br/>
/// </summary>
public class OC_ClearMove : OptionContent
{
    public override void Do()
    {
        // The negated current move is passed, e.g. -4 for a move of 4, cancelling all of it.
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMove_Normal(-Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentMove);
    }
}
