/*
 * Computes damage that would leave the ship at 1 HP and shows it in index 0. Do passes minus that
 * damage to SetHP_Normal.
 */
using UnityEngine;

public class OC_LoseHpToOne : OptionContent
{
    int damage;
    bool indexShow = true;
    public override void OnOptionInit(ref string des)
    {
        if(Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentHP > 1)
        {
            // With current HP 7, damage is 6; at 1 HP or less, damage stays at its previous value.
            damage = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentHP - 1;
        }
        indexShow = ReplayceIndex(0, ref des, damage.ToString());
    }
    public override void Do()
    {
        // When ReplayceIndex returned false, damage is recomputed from current HP at the moment of
        // choosing.
        if (!indexShow && Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentHP > 1)
        {
            damage = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.currentHP - 1;
        }
        if (damage != 0)
        {
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetHP_Normal(-damage);
        }
    }
}
