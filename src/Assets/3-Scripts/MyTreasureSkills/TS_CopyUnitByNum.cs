/*
 * On receiving its own treasure, adds up to args[0] randomly picked upgradeable units to the
 * inventory.
 */
using UnityEngine;
using static Tool.Database.DataShipUnitManager;
using Tool.Database;
using UnityEngine.Events;

/// <summary>
/// 复制火控仓若干
/// </summary>
public class TS_CopyUnitByNum : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            for (int i = 0; i < args[0]; i++)
            {
                UnitData unitData = OptionContent.GetRandomUpgradeableUnit();
                if (unitData != null)
                {
                    // The picked data goes through Clone before it is added. A null pick skips
                    // that iteration, so fewer than args[0] units may be added.
                    UnitData newData = Utils.UtilsClass.Clone(unitData);
                    Singleton<ItemManager>.Instance().AddItem(newData);
                }
            }
        }
    }
}
