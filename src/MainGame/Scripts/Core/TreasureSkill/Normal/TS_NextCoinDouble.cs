/*
 * Adding this treasure arms a one-shot through count. The next addCoinPre event multiplies the
 * coin gain, flashes and disables the treasure. The listener is attached in InitNormalSkill and
 * detached in RemoveNormalSkill.
 */
using Utils;
public class TS_NextCoinDouble : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            count.Value = 1;
        }
    }

    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener<DynamicValue<int>>(EventName.addCoinPre, OnAddCoin);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<DynamicValue<int>>(EventName.addCoinPre, OnAddCoin);
    }

    public void OnAddCoin(DynamicValue<int> addNum)
    {
        if (count.Value == 1)
        {
            count.Value--;
            // Adds args[0] times the amount: with args[0] = 1, 10 coins become 20.
            addNum.Value += addNum.Value * args[0];
            Blink();
            itemTreasure.DisableTreasure();

        }
    }


}
