/*
 * After this treasure is added, the next added unit at level 1 levels up once and the treasure
 * disables itself. Units above level 1 leave it armed.
 */
using Utils;

public class TS_NextUnitUpgrade : TreasureSkill, IAddAUnit, IAdd
{


    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            count.Value = 1;
        }
    }

    public void OnAddAUnit(UnitData unitData)
    {
        if (unitData.lv == 1 && count.Value == 1)
        {
            count.Value--;
            unitData.LvUp();
            Blink();
            itemTreasure.DisableTreasure();
        }

    }
}
