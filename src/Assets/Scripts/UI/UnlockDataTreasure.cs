/*
 * Pairs one DataTreasure with its unlock flag; the constructor only stores both values.
 */
using Tool.Database;

/// <summary>
/// 图鉴中的宝物及其解锁状态
/// </summary>
public class UnlockDataTreasure
{
    public DataTreasure dataTreasure;
    public bool unlock;

    public UnlockDataTreasure(DataTreasure dataTreasure, bool unlock)
    {
        this.dataTreasure = dataTreasure;
        this.unlock = unlock;
    }
}
