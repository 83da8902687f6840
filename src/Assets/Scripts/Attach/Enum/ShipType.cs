/// <summary>
/// 船的类型
/// </summary>
public enum ShipType
{
/// <summary>
/// 平料
/// </summary>
    None,
    /// <summary>
    /// 盾船
    /// </summary>
    Shield,
    /// <summary>
    /// 交换船
    /// </summary>
    Exchange
}
