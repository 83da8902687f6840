/*
 * Tracks how many treasures the item manager holds and shows that number on the talent slot. At
 * battle start it creates one power for each full group of args[0] treasures.
 */
using UnityEngine;

public class TA_TreasureCollector : TalentSkill, IBattleStart, IAdd
{
    public override void Init(ShipData shipData, Talent talent, Tool.Database.DataTalent dataTalent)
    {
        base.Init(shipData, talent, dataTalent);
        SignProcessText();
        Check();
    }

    protected override void ProcessText()
    {
        if (slotResult != null)
        {
            slotResult.processText.text = count.Value.ToString();
        }
    }

    void Check()
    {
        // Runs at Init and on every OnAdd, so the shown count follows the treasure list as
        // treasures are gained.
        count.Value = Singleton<ItemManager>.Instance().treasures.Count;
    }

    public void OnBattleStart()
    {
        int times = Singleton<ItemManager>.Instance().treasures.Count;

        // Integer division drops the remainder. With 7 treasures and args[0] = 3, times is 2, so
        // two powers are created and Blink runs once.
        times /= args[0];

        if (times > 0)
        {
            for (int i = 0; i < times; i++)
            {
                CreatePower();
            }

            Blink();
        }
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        Check();
    }
}
