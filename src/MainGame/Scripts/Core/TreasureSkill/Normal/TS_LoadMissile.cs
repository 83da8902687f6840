/*
 * When a Purple power is loaded into a same-side unit, builds a DamageMaker with the opposite
 * controller, this ship and args[0], deals the damage and flashes. The preview path only marks
 * args[0] as pending damage on the opponent.
 */
using Utils;

public class TS_LoadMissile : TreasureSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if(!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        // Any color other than Purple returns here, so most loads do nothing.
        if(powerData.powerColor != PowerColor.Purple)
        {
            return;
        }
        DamageMaker damageMaker = new DamageMaker(OppositeController(), shipController, args[0]);
        damageMaker.Damage(true);

        Blink();

    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.powerColor != PowerColor.Purple)
        {
            return;
        }
        OppositeController().SignDamagePreview(args[0]);

    }
}
