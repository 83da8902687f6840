/*
 * After this treasure is added, the next added unit whose data has at least one power slot gets an
 * AddPurple slot refit. The treasure then disables itself.
 */
using Utils;

public class TS_NextUnitAddPurple : TreasureSkill, IAddAUnit, IAdd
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
        // A unit without power slots leaves the one-shot armed for the next unit.
        if (count.Value == 1 && unitData.GetData().PowerSlot.Length > 0)
        {
            count.Value--;
            unitData.slotRefitTypes.Add(SlotRefitType.AddPurple);
            Blink();
            itemTreasure.DisableTreasure();

        }
    }
}
