/*
 * At battle end, if the ship has no moves left, calls SetMove_Normal(1) and flashes.
 */
using Utils;

public class TS_NoMoveAddMove : TreasureSkill, IBattleEnd
{
    public void OnBattleEnd()
    {
        if(shipData.currentMove == 0)
        {
            shipData.SetMove_Normal(1);
            Blink();
        }
    }
}
