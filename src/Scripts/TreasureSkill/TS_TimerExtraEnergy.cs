/*
 * When this treasure itself is added, raises both the per-turn power count and the starting power
 * count in the global define values by one.
 */
using Utils;

public class TS_TimerExtraEnergy : TreasureSkill,IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            Define.defineValue.powerNumEveryTurn++;
            Define.defineValue.powerInitNum++;
        }
    }
}
