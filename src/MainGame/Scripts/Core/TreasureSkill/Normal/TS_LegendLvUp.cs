/*
 * Each time a unit whose data has Rare equal to 2 is added, upgrades it through
 * UnitData.UpgradePlayerUnit and flashes.
 */
using Utils;

//收获橙色角色加1级或2级
public class TS_LegendLvUp : TreasureSkill, IAddAUnit
{
    public void OnAddAUnit(UnitData unitData)
    {
        if (unitData.GetData().Rare == 2)
        {
            UnitData.UpgradePlayerUnit(unitData);
            Blink();
        }
    }

}
