/*
 * Option that charges args[0] star coins to handle the first unit ID queued in the global list
 * under key 1720. Check requires that the balance covers the cost unless creditCard is set, that
 * the list is non-empty, and that GetUnit resolves its first ID. Do then charges and removes that
 * first ID.
 */
using Lean.Localization;
using System.Collections.Generic;

/// <summary>
/// 从有等待加入的队伍移除的船只有一个+3个星币
/// </summary>
public class OC_StarCoin_1720 : OptionContent
{
    private UnitData unitData;

    public override bool Check()
    {
        if (Singleton<WantedManager>.Instance().wantedProcess.starCoin - args[0] < 0 && !Define.defineValue.creditCard)
        {
            return false;
        }

        List<int> unitIDs = GetDicListValueGlobal(1720);

        if(unitIDs == null||unitIDs.Count == 0)
        {
            return false;
        }

        int unitID = unitIDs[0];
        unitData = GetUnit(unitID);

        if(unitData !=null)
        {
            return true;
        }

        return false;
    }

    public override void Do()
    {
        if (-args[0] > 0)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(-args[0]);
        }
        else
        {
            Singleton<WantedManager>.Instance().wantedProcess.CostCoin(args[0]);
        }

        // Removing index 0 makes the next Check look at the following queued ID.
        RemoveDicListValueGlobal(1720, 0);

    }


    
}
