/// <summary>
/// When battle start is over, deals a separate DamageMaker hit with value 1 to the opposing ship
/// for each stored item unit; for example, five units give five hits. It blinks once if there was
/// at least one unit.
/// </summary>
public class TA_DamageEnemyByUnit : TalentSkill, IBattleStartEndAfterOver
{
    public void OnBattleStartEndAfterOver()
    {
        var count = Singleton<ItemManager>.Instance().itemUnits.Count;
        if(count>0)
        {
            for (int i = 0; i < count; i++)
            {
                DamageMaker damageMaker = new DamageMaker(OppositeController(), shipController, 1);
                damageMaker.Damage();
            }
            Blink();
        }
    }
}
