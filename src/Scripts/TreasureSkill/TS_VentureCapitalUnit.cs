/*
 * While the treasure is active, counts battle ends. When the count equals args[0], it adds one
 * extra event item to the current wanted, chosen by args[1] and args[2], and then disables the
 * treasure.
 */
using MoonFramework;

public class TS_VentureCapitalUnit : TreasureSkill, IBattleEnd
{
    public void OnBattleEnd()
    {
        if (itemTreasure.activeStatus)
        {
            
            count.Value++;
            if (count.Value==args[0])
            {
                // With args[1] equal to 1, only args[2] values of 1 or 2 add an item (1534 or
                // 1535). Any other args[2] adds nothing, but the treasure is still disabled below.
                if (args[1]==1)
                {
                    if (args[2]==1)
                    {
                        Singleton<WantedManager>.Instance().wantedProcess.currentWanted.AddExtraEventItem(1534);
                    }
                    else if(args[2]==2)
                    {
                        Singleton<WantedManager>.Instance().wantedProcess.currentWanted.AddExtraEventItem(1535);
                    }
                }
                else
                {
                    // For any other args[1], args[2] of 1 gives 1536, 2 gives 1537, and any other
                    // value gives 1538.
                    if (args[2]==1)
                    {
                        Singleton<WantedManager>.Instance().wantedProcess.currentWanted.AddExtraEventItem(1536);
                    }
                    else if(args[2]==2)
                    {
                        Singleton<WantedManager>.Instance().wantedProcess.currentWanted.AddExtraEventItem(1537);
                    }
                    else
                    {
                        Singleton<WantedManager>.Instance().wantedProcess.currentWanted.AddExtraEventItem(1538);
                    }

                }

                itemTreasure.DisableTreasure();
            }
        }
    }
}
