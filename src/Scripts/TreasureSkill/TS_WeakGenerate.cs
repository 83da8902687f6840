/*
 * Before each player turn, creates a White power of size args[0] and blinks.
 */
using MoonFramework;
using UnityEngine;

public class TS_WeakGenerate : TreasureSkill, IPlayerTurnPre
{
    public void OnPlayerTurnPre()
    {
        PowerColor powerColor = PowerColor.White;
        CreatePower(args[0], powerColor,true);
        Blink();
    }
}
