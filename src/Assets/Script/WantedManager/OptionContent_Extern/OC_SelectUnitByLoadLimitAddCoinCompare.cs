/*
 * Pays args[0] coins for a unit whose equip limit passes a comparison: args[1] is cast to
 * CompareTag and args[2] is the threshold. Select performs the test. It serves as the panel
 * filter, and Check runs it unit by unit, so the option appears only when some player unit would
 * be selectable. End adds the coins and appends the unit's name.
 */
using System.Collections.Generic;
using Lean.Localization;

/// <summary>
/// 选择对于搭载限制数获得金钱(比较)
/// </summary>
public class OC_SelectUnitByLoadLimitAddCoinCompare : OptionContent
{
    public override bool Check()
    {
        foreach (var a in UnitData.GetPlayerUnits())
        {
            if (Select(a) != null)
            {
                return true;
            }
        }
        return false;
    }

    public override void Do()
    {
        option.isHangUp = true;
        UIManager.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, (panel) =>
        {
            panel.Init(Select, End, ToEventOver, ToEventCancel, option.des, 1);
        });
    }
    
    private UnitData Select(UnitData unitData)
    {
        // With Greater and args[2] = 3, a limit of 4 returns the unit, and a limit of 3 falls
        // through to null.
        int limit = unitData.GetEquiptLimit();

        switch ((CompareTag)args[1])
        {
            case CompareTag.Equal:
                if (limit == args[2])
                {
                    return unitData;
                }
                break;

            case CompareTag.Greater:
                if (limit > args[2])
                {
                    return unitData;
                }
                break;

            case CompareTag.Less:
                if (limit < args[2])
                {
                    return unitData;
                }
                break;

            case CompareTag.GreaterEqual:
                if (limit >= args[2])
                {
                    return unitData;
                }
                break;

            case CompareTag.LessEqual:
                if (limit <= args[2])
                {
                    return unitData;
                }
                break;

            case CompareTag.NotEqual:
                if (limit != args[2])
                {
                    return unitData;
                }
                break;
        }

        // A CompareTag value outside the switch also reaches null, so no unit passes.
        return null;
    }

    private void End(List<UnitData> unitDatas)
    {
        WantedManager.Instance().wantedProcess.AddCoin(args[0]);
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitDatas[0].GetData().Name), RareColor.GetColorByRare(unitDatas[0].GetData().Rare));
    }
}
