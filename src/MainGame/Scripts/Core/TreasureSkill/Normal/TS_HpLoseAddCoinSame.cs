/*
 * When a battle ends, passes args[0] to SetHP_Normal on the ship data, then flashes.
 */
using Utils;

public class TS_HpLoseAddCoinSame : TreasureSkill, IBattleEnd
{
    public void OnBattleEnd()
    {
        this.shipData.SetHP_Normal(this.args[0]);
        this.Blink();
    }

}
