/// <summary>
/// 重置移动力损伤值
/// </summary>
public class OC_ResetMove : OptionContent
{
    public override void Do()
    {
        var a = ShipDatasManager.Instance().currentPlayerShipData.maxMove - ShipDatasManager.Instance().currentPlayerShipData.currentMove;
        // Only a positive deficit is applied; maxMove 5 with currentMove 5 gives 0, and nothing is
        // called.
        if (a> 0)
        {
            ShipDatasManager.Instance().currentPlayerShipData.SetMove_Normal(a);
        }
    }
}
