using UnityEngine;

public class EnergyDataLoadInfo
{
    /// <summary>
    /// 是否完结 完结的不能继续使用
    /// </summary>
    public bool loadOver;
    /// <summary>
    /// 是否可读取
    /// </summary>
    public bool loadable = true;
    /// <summary>
    /// 为true则为空核心，优化性能用
    /// </summary>
    public bool emptySlot;
}
