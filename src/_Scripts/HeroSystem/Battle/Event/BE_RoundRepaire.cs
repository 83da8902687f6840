/// <summary>
/// At the player turn init of round args[0], both ships are restored to full HP. At round args[0]+1
/// the event is over.
/// </summary>
public class BE_RoundRepaire:BattleEventSkill,IPlayerTurnInit
{
    public void OnPlayerTurnInit()
    {
       if (BattleManager.Instance().round==args[0])
       {
           shipData.SetHP_Battle(shipData.maxHP);
           OppositeData().SetHP_Battle(OppositeData().maxHP);
           Blink();
       }
       else     if (BattleManager.Instance().round==args[0]+1)
       {
           SetOver();
       }
    }
}
