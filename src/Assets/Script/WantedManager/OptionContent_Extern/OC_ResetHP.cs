/// <summary>
/// 重置损伤值
/// </summary>
public class OC_ResetHP : OptionContent
{
    public override void Do()
    {
        // Passes the missing amount, not maxHP: maxHP 10 and currentHP 6 give 4.
        ShipDatasManager.Instance().currentPlayerShipData.SetHP_Normal(ShipDatasManager.Instance().currentPlayerShipData.maxHP - ShipDatasManager.Instance().currentPlayerShipData.currentHP);
    }
}
