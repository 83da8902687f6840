/// <summary>
/// 图鉴中的部件及其解锁状态
/// </summary>
public class UnlockUnitData
{
    public UnitData unitData;
    public bool unlock;

    /// <summary>
    /// Stores the unit data and the unlock flag unchanged; ShowCaseUnitCell.Refresh takes the same
    /// pair.
    /// </summary>
    public UnlockUnitData(UnitData unitData, bool unlock)
    {
        this.unitData = unitData;
        this.unlock = unlock;
    }
}
