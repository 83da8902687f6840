/*
 * Whenever a unit of Rare 2 is added, adds a clone of it to the items. Clones are kept in a static
 * list shared by all instances, so a clone passed back in is not copied again.
 */
using System.Collections.Generic;

public class TA_Copylegend : TalentSkill, IAddAUnit
{
    private static List<UnitData> copys = new List<UnitData>();

    public void OnAddAUnit(UnitData unitData)
    {
        if (unitData.GetData().Rare != 2) return;

        if (copys.Contains(unitData)) return;

        UnitData newUnit = Utils.UtilsClass.Clone(unitData);
        copys.Add(newUnit);
        Singleton<ItemManager>.Instance().AddItem(newUnit);
        Blink();
    }
}
