/*
 * In round 1's player turn, loads White energy with value args[0] into each unit from
 * GetShipCenterUnit and flashes once per unit. The two range hooks split the centre cells. A cell
 * with no unit, or with a unit that has no slots, is marked as an error cell. Units that have
 * slots are highlighted instead.
 */
using Utils;
public class TS_LoadCenter : TreasureSkill, IPlayerTurn, IRangeEffectUnit, IRangeEffectErrorCell
{

    public void OnPlayerTurn()
    {

        // Only round 1 qualifies; every later turn does nothing.
        if (Singleton<BattleManager>.Instance().round == 1)
        {
            //三七线空单位载入白色一级能量获得能量
            foreach (ShipUnitController shipUnitController in this.GetShipCenterUnit())
            {
                shipUnitController.LoadEnergy(new EnergyData(args[0], PowerColor.White));
                this.Blink();
            }
        }
    }

    public void OnRangeEffectErrorCell(System.Action<ShipCell> action)
    {
        foreach (ShipCell cell in GetShipCenterCell())
        {
            // The null check runs first, so the slot count is read only on an existing unit.
            if (cell.shipUnitController == null || cell.shipUnitController.unitSlots.Count == 0)
            {
                action.Invoke(cell);
            }
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController shipUnitController in this.GetShipCenterUnit())
        {
            if (shipUnitController.unitSlots.Count > 0)
            {
                action.Invoke(shipUnitController);
            }
        }
    }
}
