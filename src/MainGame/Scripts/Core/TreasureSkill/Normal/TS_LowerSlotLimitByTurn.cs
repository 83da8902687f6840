/*
 * When battle start ends, lowers the rare of every slot on every support unit by one and flashes.
 * The range hook highlights the supports.
 */
using Utils;
public class TS_LowerSlotLimitByTurn : TreasureSkill, IBattleStartEnd, IRangeEffectUnit
{
    //提前战斗结束 一回合支援单位搜索槽减一
    public void OnBattleStartEnd()
    {
        foreach(ShipUnitController support in GetShipSupports())
        {
            foreach(ShipUnitSlot slot in  support.unitSlots)
            {
                // Each slot drops by one whatever its current rare; for example, rare 2 becomes 1.
                slot.SetRare(slot.rare - 1);
            }
        }
        // Flashes even when the ship has no supports.
        Blink();
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController support in GetShipSupports())
        {
            action.Invoke(support);
        }
    }
}
