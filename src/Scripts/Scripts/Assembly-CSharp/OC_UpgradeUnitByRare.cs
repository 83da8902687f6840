/*
 * Lets the player level up one chosen unit whose rarity equals args[0]. Check passes when any
 * upgradeable unit has that rarity. In the panel, Change returns null for units of other rarities
 * and for units that cannot level up; otherwise it returns the levelled clone.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;

public class OC_UpgradeUnitByRare : OptionContent
{
    public override bool Check()
    {
        foreach(UnitData unitData in UnitData.GetUpgradeableUnitData())
		{
            if (unitData.GetData().Rare == args[0])
            {
                return true;
            }
        }

        return false;
    }

    public override void Do()
    {
        option.isHangUp = true;

        Singleton<UIManager>.Instance().ShowPanel<ChangeUnitPanel>(FilePath.changeUnitPanel, UI_Layer.Middle, (panel) =>
        {
            panel.Init(Change, ToEventOver, ToEventCancel, option.des, Define.defineValue.upgradeLimit);
        });
    }

    UnitData Change(UnitData unitData)
    {
        // Rarity is tested before cloning, so units of other rarities are rejected without
        // creating a clone.
        if(unitData.GetData().Rare != args[0])
        {
            return null;
        }

        UnitData target = UnitData.Clone(unitData);

        if (!target.LvUp())
        {
            return null;
        }

        return target;
    }
}
