/*
 * Upgrades a single unit through the change panel and marks the bounty finished when the event
 * ends, unless the event ended by cancelling.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;

public class OC_UpgradeUnit_Bounty : OptionContent
{
    /// <summary>
    /// Reset in each Do and set by ToEventCancel; ToEventOver reads it to decide whether the bounty
    /// is finished.
    /// </summary>
    bool cancel;

    public override void Do()
    {
        option.isHangUp = true;

        cancel = false;

        Singleton<UIManager>.Instance().ShowPanel<ChangeUnitPanel>(FilePath.changeUnitPanel, UI_Layer.Middle, (panel) =>
        {
            panel.Init(Change, ToEventOver, ToEventCancel, option.des, Define.defineValue.upgradeLimit);
        });
    }

    UnitData Change(UnitData unitData)
    {
        UnitData target = UnitData.Clone(unitData);
        if (!target.LvUp())
        {
            return null;
        }
        return target;
    }

    protected override void ToEventCancel()
    {
        base.ToEventCancel();
        cancel = true;
    }

    protected override void ToEventOver()
    {
        // If cancel ran before this, the bounty is not set. If the event ends directly,
        // SetBountyFinished runs before base.ToEventOver.
        if (!cancel)
        {
            SetBountyFinished();
        }

        base.ToEventOver();
    }
}
