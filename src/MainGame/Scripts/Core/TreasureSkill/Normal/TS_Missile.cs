/*
 * At each player turn pre-phase, deals args[0] through a DamageMaker built with the opposite
 * controller and this ship, then flashes.
 */
using Utils;

public class TS_Missile : TreasureSkill, IPlayerTurnPre
{
    public void OnPlayerTurnPre()
    {
        DamageMaker damageMaker = new DamageMaker(OppositeController(), shipController, args[0]);
        damageMaker.Damage(true);

        Blink();

    }

}
