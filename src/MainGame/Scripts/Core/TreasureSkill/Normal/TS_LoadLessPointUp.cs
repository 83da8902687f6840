/*
 * After load clearing ends, if the hand holds at least args[0] powers, raises every hand power's
 * value by one and flashes once.
 */
using Utils;

public class TS_LoadLessPointUp : TreasureSkill, IClearLoadEnd
{
    public void OnClearLoadEnd()
    {
        // With args[0] = 4, four or more powers in hand trigger the bonus.
        if (Singleton<PowerManager>.Instance().GetHandPowersNum() >= args[0])
        {
            foreach (EnergyData data in Singleton<PowerManager>.Instance().GetHandPowers())
            {
                data.power++;
            }
            Blink();
        }
    }

}
