/*
 * Lets the player raise one chosen unit by a level through the unit change panel. The option is
 * offered only while some unit is upgradeable. The panel receives Change as the converter and the
 * upgrade limit from Define.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;

public class OC_UpgradeUnit : OptionContent
{
    public override bool Check()
    {
        if (UnitData.GetUpgradeableUnitData().Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public override void Do()
    {
        option.isHangUp = true;

        Singleton<UIManager>.Instance().ShowPanel<ChangeUnitPanel>(FilePath.changeUnitPanel, UI_Layer.Middle, (panel) =>
        {
            panel.Init(Change, ToEventOver, ToEventCancel, option.des, Define.defineValue.upgradeLimit);
        });
    }

    /// <summary>
    /// Returns null when the cloned unit cannot level up; otherwise it returns the levelled clone.
    /// </summary>
    UnitData Change(UnitData unitData)
    {
        UnitData target = UnitData.Clone(unitData);
        if (!target.LvUp())
        {
            return null;
        }
        return target;
    }
}
