/// <summary>
/// At the player turn init of round args[0], args[1] damage is dealt to both the opposing enemy
/// ship and this ship, and then the opponent's break system is triggered. At round args[0]+1 the
/// event is over.
/// </summary>
public class BE_MeteoriteFall : BattleEventSkill, IPlayerTurnInit
{
    public void OnPlayerTurnInit()
    {
        if (BattleManager.Instance().round == args[0])
        { 
            var oppo=(OppositeController() as EnemyShipController);
            new DamageMaker(oppo, null, args[1]).Damage(true);
            new DamageMaker(shipController, null, args[1]).Damage(true);
            oppo.breakSystem.Break();
            Blink();
        }

        if (BattleManager.Instance().round == args[0] + 1)
        {
            SetOver();
        }
    }
}
