/// <summary>
/// 当玩家操作id存在生物则不显示/发生
/// </summary>
public class OC_Close_CheckUnitFalse : OptionContent
{
    UnitData unitData;
    /// <summary>
    /// The unit for id args[0] is looked up once at setup, and Check reuses that result.
    /// </summary>
    public override void OnOptionInit(ref string des)
    {
        unitData = GetUnit(args[0]);
    }
    public override bool Check()
    {
        // An existing unit both hides the option and fails the check.
        if (unitData != null)
        {
            option.isHide = true;
            return false;
        }
        return true;
    }
}
