/*
 * Offered only while UnitData.CheckDegradeableNum is above 0. Do hangs the option up and opens the
 * change-unit panel. The panel's Change callback returns a clone of the chosen unit, one level
 * lower, with the args added as slot refits.
 */
using System.Linq;

public class OC_DegradeAndSlotRefit : OptionContent
{
    public override bool Check()
    {
        if (UnitData.CheckDegradeableNum() > 0)
            return true;
        return false;
    }

    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<ChangeUnitPanel>(FilePath.changeUnitPanel, UI_Layer.Middle, (panel) =>
        {
            panel.Init(Change, ToEventOver, ToEventCancel, option.des, 1, false);
        });
    }

    UnitData Change(UnitData unitData)
    {
        var clone = UnitData.Clone(unitData);
        // A clone that cannot level down gives null, and no refits are applied.
        if (!clone.LvDown())
            return null;


        // ToList, from System.Linq, turns the int args array into the list the refit call takes.
        clone.CloneSlotRefitsAndAdd(args.ToList());

        return clone;
    }
}
