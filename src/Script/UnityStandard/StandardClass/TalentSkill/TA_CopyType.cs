
/// <summary>
/// After each battle against a Boss enemy, adds extra event item 510 to the current wanted, at most
/// twice in total as tracked by count.
/// </summary>
public class TA_CopyType : TalentSkill, IBattleEnd
{
    public void OnBattleEnd()
    {
        if ((Singleton<BattleManager>.Instance().enemyShip.shipData as EnemyShipData).enemyType == EnemyType.Boss)
        {
            if (count.Value >= 2)
            {
                return;
            }
            count.Value++;
            Singleton<WantedManager>.Instance().wantedProcess.currentWanted.AddExtraEventItem(510);
        }
    }
}
