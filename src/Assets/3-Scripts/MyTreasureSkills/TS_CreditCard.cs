/*
 * Enables the credit-card flag when added. At the start of a boss battle, it turns a negative
 * star-coin balance into self-damage.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 信用卡，boss战开始时若星币为负，造成其一半（取整）的伤害并将星币归零
/// </summary>
public class TS_CreditCard : TreasureSkill, IAdd, IBattleStart
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            Define.defineValue.creditCard = true;
        }
    }

    public void OnBattleStart()
    {
        if (Singleton<BattleManager>.Instance().enemyType == EnemyType.Boss)
        {
            if (Singleton<WantedManager>.Instance().wantedProcess.starCoin < 0)
            {
                // The damage is half the debt, truncated, and the ship deals it to itself. For
                // example, -7 coins gives (int)3.5 = 3 damage, and the balance is then set to 0.
                DamageMaker damageMaker = new DamageMaker(shipController, shipController, (int)((-Singleton<WantedManager>.Instance().wantedProcess.starCoin)/2f), null);
                damageMaker.Damage(true);
                Singleton<WantedManager>.Instance().wantedProcess.SetCoin(0);
                Blink();
            }
        }
    }
}
