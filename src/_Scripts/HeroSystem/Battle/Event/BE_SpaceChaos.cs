/*
 * Before each player turn, either the own cannons or the own supports are picked at random. Those
 * units are then shuffled among the cells they already occupy, and the swaps are performed through
 * shipController.Exchange.
 */
using System.Collections.Generic;
using UnityEngine;

public class BE_SpaceChaos : BattleEventSkill, IPlayerTurnPre
{
    
    private Dictionary<Vector2Int, ShipUnitController> temp = new Dictionary<Vector2Int, ShipUnitController>();
    public void OnPlayerTurnPre()
    {
        temp.Clear();
        List<ShipUnitController> shipUnits;
        if (Utils.UtilsClass.RandomRange(0,2)==0)
        {
            shipUnits = GetShipCannons();
        }
        else
        {
            shipUnits = GetShipSupports();
        }

        if (shipUnits.Count ==0)
        {
            return;
        }

        List<ShipCell> cells = new List<ShipCell>();
        foreach (var shipUnit in shipUnits)
        {
            cells.Add(shipUnit.shipCell);
        }
        
        Utils.UtilsClass.ShuffleList(shipUnits);
        Utils.UtilsClass.ShuffleList(cells);
        
       
        // Unit i is paired with shuffled cell i. If that cell is the unit's own, it moves to the
        // end of the list and the next cell takes slot i. At the last index the moved cell comes
        // back to the same slot, so the final unit can keep its place.
        for (int i = 0; i < shipUnits.Count; i++)
        {
            if (!temp.ContainsValue(shipUnits[i]))
            {
                if (shipUnits[i].coor==cells[i].coor)
                {
                    var c=cells[i];
                    cells.RemoveAt(i);
                    cells.Add(c);
                }
                temp.Add(cells[i].coor, shipUnits[i]);
            }
        }
        
        foreach (var kvp in temp)
        {
            shipController.Exchange(kvp.Key, kvp.Value.coor);
        }
    }
}
