/*
 * After this treasure is added, the next added unit is cloned with UtilsClass.Clone and the copy
 * is handed to the item manager. The treasure then disables itself.
 */
using Utils;
public class TS_NextUnitCopy : TreasureSkill, IAddAUnit, IAdd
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
        if (count.Value == 1)
        {
            // count is decremented first, so if adding the copy reaches this hook again, count is
            // already 0.
            count.Value--;
            Singleton<ItemManager>.Instance().AddItem(UtilsClass.Clone(unitData));
            Blink();
            itemTreasure.DisableTreasure();

        }
    }
}
