/*
 * Activates order cannons on the enemy grid in a pattern that repeats every six rounds.
 * OnBattleStart fills the coordinate lists once through SetArray. Each player turn start then
 * picks a list from the round number, activates every order-cannon unit at those coordinates, and
 * yells a skill text on rounds 2 and 3 of the cycle.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrderAIC_1 : AIController, IPlayerTurnInit, IBattleStart
{
    /// <summary>
    /// Cell coordinates on a 5 by 5 grid (0 to 4 on each axis), one list per round of the cycle;
    /// SetArray adds nothing to listTurn2, so rounds with key 2 only show their text.
    /// </summary>
    List<Vector2Int> listTurn1 = new List<Vector2Int>();
    List<Vector2Int> listTurn2 = new List<Vector2Int>();
    List<Vector2Int> listTurn3 = new List<Vector2Int>();
    List<Vector2Int> listTurn4 = new List<Vector2Int>();
    List<Vector2Int> listTurn5 = new List<Vector2Int>();
    List<Vector2Int> listTurn6 = new List<Vector2Int>();
    public void OnBattleStart()
    {
        SetArray();
    }

    public void OnPlayerTurnInit()
    {
        var listCurrent = new List<Vector2Int>();
        // For example, round 6 gives key 0 and uses listTurn6, while round 7 gives key 1 and
        // restarts the cycle; cases 0 to 5 cover every non-negative round.
        var key = Singleton<BattleManager>.Instance().round % 6;
        string skillTextKey = null;
        switch (key)
        {
            case 1:
                listCurrent = listTurn1;
                break;
            case 2:
                listCurrent = listTurn2;
                skillTextKey = "SkillTextFlow/Skill_ControlCenter1";
                break;
            case 3:
                listCurrent = listTurn3;
                skillTextKey = "SkillTextFlow/Skill_ControlCenter2";
                break;
            case 4:
                listCurrent = listTurn4;
                break;
            case 5:
                listCurrent = listTurn5;
                break;
            case 0:
                listCurrent = listTurn6;
                break;
        }

        for (int i = 0; i < listCurrent.Count; i++)
        {
            // Empty cells return null and are skipped, as are units whose skill is not an order
            // cannon.
            var unit = shipData.FindShipUnitByCoor(listCurrent[i].x, listCurrent[i].y);
            if (unit != null && unit.skill is Skill_OrderCannon orderCannon)
            {
                orderCannon.SetActive();
            }
        }

        // On keys other than 2 and 3 the text key stays null, and Yell returns early without
        // setting the lock.
        Yell(skillTextKey);
    }


    /// <summary>
    /// Appends to the lists, so it relies on running once; OnBattleStart is its caller here.
    /// </summary>
    void SetArray()
    {
        // Round 1 uses columns 0 and 4 at rows 1 to 3, the centre, and columns 1 and 3 at rows 0,
        // 1, 3 and 4, which makes 15 cells.
        listTurn1.Add(new Vector2Int(0, 1));
        listTurn1.Add(new Vector2Int(0, 2));
        listTurn1.Add(new Vector2Int(0, 3));
        listTurn1.Add(new Vector2Int(2, 2));
        listTurn1.Add(new Vector2Int(4, 1));
        listTurn1.Add(new Vector2Int(4, 2));
        listTurn1.Add(new Vector2Int(4, 3));
        listTurn1.Add(new Vector2Int(1, 0));
        listTurn1.Add(new Vector2Int(1, 1));
        listTurn1.Add(new Vector2Int(1, 3));
        listTurn1.Add(new Vector2Int(1, 4));
        listTurn1.Add(new Vector2Int(3, 0));
        listTurn1.Add(new Vector2Int(3, 1));
        listTurn1.Add(new Vector2Int(3, 3));
        listTurn1.Add(new Vector2Int(3, 4));

        // Round 3 uses every cell except the centre (2, 2), which is 25 minus 1, or 24 cells.
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                if (i == 2 && j == 2)
                {
                    continue;
                }
                listTurn3.Add(new Vector2Int(i, j));
            }
        }
        
        // Round 4 uses 9 cells: (2, 0), (2, 4), the centre, and rows 1 to 3 of columns 1 and 3.
        listTurn4.Add(new Vector2Int(2, 0));
        listTurn4.Add(new Vector2Int(2, 4));
        listTurn4.Add(new Vector2Int(1, 1));
        listTurn4.Add(new Vector2Int(1, 2));
        listTurn4.Add(new Vector2Int(1, 3));
        listTurn4.Add(new Vector2Int(2, 2));
        listTurn4.Add(new Vector2Int(3, 1));
        listTurn4.Add(new Vector2Int(3, 2));
        listTurn4.Add(new Vector2Int(3, 3));
        
        // Round 5 uses 14 cells: (2, 1), (2, 3), the corners, the edge midpoints on columns 0 and
        // 4, and rows 1 to 3 of columns 1 and 3.
        listTurn5.Add(new Vector2Int(2, 1));
        listTurn5.Add(new Vector2Int(2, 3));
        listTurn5.Add(new Vector2Int(0, 0));
        listTurn5.Add(new Vector2Int(0, 2));
        listTurn5.Add(new Vector2Int(0, 4));
        listTurn5.Add(new Vector2Int(4, 0));
        listTurn5.Add(new Vector2Int(4, 2));
        listTurn5.Add(new Vector2Int(4, 4));
        listTurn5.Add(new Vector2Int(1, 1));
        listTurn5.Add(new Vector2Int(1, 2));
        listTurn5.Add(new Vector2Int(1, 3));
        listTurn5.Add(new Vector2Int(3, 1));
        listTurn5.Add(new Vector2Int(3, 2));
        listTurn5.Add(new Vector2Int(3, 3));
        
        // Round 6 uses a 9-cell diamond around the centre.
        listTurn6.Add(new Vector2Int(2, 0));
        listTurn6.Add(new Vector2Int(1, 1));
        listTurn6.Add(new Vector2Int(3, 1));
        listTurn6.Add(new Vector2Int(0, 2));
        listTurn6.Add(new Vector2Int(2, 2));
        listTurn6.Add(new Vector2Int(4, 2));
        listTurn6.Add(new Vector2Int(1, 3));
        listTurn6.Add(new Vector2Int(3, 3));
        listTurn6.Add(new Vector2Int(2, 4));
    }
}
