/*
 * Shifts the shared per-turn power count by args[0]; Check rejects shifts that would make it
 * negative.
 */
using UnityEngine;

public class OC_PowerInitTurnNum : OptionContent
{
    public override bool Check()
    {
        // Example: count 2 with args[0] of -3 gives -1, so false.
        if (Define.defineValue.powerNumEveryTurn + args[0] < 0)
        {
            return false;
        }
        return true;
    }
    public override void Do()
    {
        Define.defineValue.powerNumEveryTurn += args[0];
    }

}
