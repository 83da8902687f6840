/// <summary>
/// Each coin spend calls SetHP_Normal with args[0], whatever amount was spent.
/// </summary>
public class TA_CostStarRecover : TalentSkill, ICostCoin
{
    public void OnCostCoin(int costNum)
    {
        shipData.SetHP_Normal(args[0]);
        Blink();
    }
}
