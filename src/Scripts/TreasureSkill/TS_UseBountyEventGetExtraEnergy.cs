/*
 * Counts bounty events finished since the last battle. At battle start it creates two powers per
 * count, so 3 events give 6 powers. Every battle end resets the count to 0.
 */
using MoonFramework;
using Utils;

public class TS_UseBountyEventGetExtraEnergy : TreasureSkill, IBountyEventFinished, IBattleStart, IBattleEnd
{
    public void OnBattleEnd()
    {
        count.Value = 0;
    }

    public void OnBattleStart()
    {
        if (count.Value > 0)
        {
            for (int i = 0; i < count.Value*2; i++)
            {
                CreatePower();
            }
            Blink();
        }
    }

    public void OnBountyEventFinished()
    {
        count.Value += 1;
        Blink();
    }
}
