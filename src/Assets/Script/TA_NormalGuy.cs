/*
 * Counts added units of rarity 0 and grants a random rarity-1 treasure for every three counted,
 * with the slot showing progress such as "2/3".
 */
using Tool.Database;
using UnityEngine;

public class TA_NormalGuy : TalentSkill, IAddAUnit
{
    public override void Init(ShipData shipData, Talent talent, DataTalent dataTalent)
    {
        base.Init(shipData, talent, dataTalent);

        SignProcessText();
    }

    protected override void ProcessText()
    {
        if (slotResult != null)
        {
            slotResult.processText.text = $"{count.GetPrivateValue()}/{3}";
        }
    }

    public void OnAddAUnit(UnitData unitData)
    {
        if (unitData.GetData().Rare != 0)
        {
            return;
        }
        count.Value++;
        Check();

        Blink();
    }

    /// <summary>
    /// Subtracts 3 per payout and recurses while the count stays at 3 or more and a treasure was
    /// returned.
    /// </summary>
    void Check()
    {
        if (count.Value >= 3)
        {
            count.Value -= 3;
            var list = RandomTypes.RandomByTreasureByRandomType(RandomRareLimit.OnlyRare_1);
            if (list != null)
            {
                Singleton<ItemManager>.Instance().AddTreasure(list, 1);
                Check();
            }
        }
    }
}
