/*
 * Drives a boss that fires its order cannons in a fixed six-round cycle. At battle start it fills
 * six lists of grid coordinates. At the start of each player turn it picks one list by round
 * number and activates every Skill_OrderCannon ship standing on those cells. On two of the six
 * rounds it also shows a skill text line. OnBattleStart has to run first, because until SetArray
 * runs the lists are empty and the turn handler activates nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrderAIC_boss1 : AIController, IPlayerTurnInit, IBattleStart
{
    /// <summary>
    /// One list per round of the six-round cycle. The order of fields does not match round % 6
    /// directly: listTurn6 is used when the remainder is 0.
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
        List<Vector2Int> currentOrder = new List<Vector2Int>();
        // Gives the cycle position. For example, round 6 gives 0 and uses listTurn6, and round 7
        // gives 1 and starts again at listTurn1.
        int mod = Singleton<BattleManager>.Instance().round % 6;
        // Stays null on every remainder except 2 and 3, so only those rounds pass a text key to
        // Yell.
        string yell = null;
        switch (mod)
        {
            case 1:
                currentOrder = listTurn1;
                break;
            case 2:
                currentOrder = listTurn2;
                yell = "SkillTextFlow/Skill_ControlCenter1";
                break;
            case 3:
                currentOrder = listTurn3;
                yell = "SkillTextFlow/Skill_ControlCenter2";
                break;
            case 4:
                currentOrder = listTurn4;
                break;
            case 5:
                currentOrder = listTurn5;
                break;
            case 0:
                currentOrder = listTurn6;
                break;

        }
        for (int i = 0; i < currentOrder.Count; i++)
        {
            // A coordinate with no ship returns null and is skipped. This is how destroyed or
            // absent ships drop out of the pattern.
            var ship = shipData.FindShipUnitByCoor(currentOrder[i].x, currentOrder[i].y);
            if (ship != null)
            {
                // Ships whose skill is not an order cannon are ignored even when they sit on a
                // listed cell.
                if (ship.skill is Skill_OrderCannon)
                {
                    (ship.skill as Skill_OrderCannon).SetActive();
                }
            }
        }
        // Runs after the activation loop on every round, including rounds where yell is null.
        Yell(yell, 1.0f);
    }

    /// <summary>
    /// Each call appends to the lists and never clears them, so the patterns depend on being built
    /// once per controller.
    /// </summary>
    void SetArray()
    {
        listTurn1.Add(new Vector2Int(0, 1));
        listTurn1.Add(new Vector2Int(0, 2));
        listTurn1.Add(new Vector2Int(0, 3));

        listTurn1.Add(new Vector2Int(2, 1));
        listTurn1.Add(new Vector2Int(2, 3));

        listTurn1.Add(new Vector2Int(4, 1));
        listTurn1.Add(new Vector2Int(4, 2));
        listTurn1.Add(new Vector2Int(4, 3));

        listTurn1.Add(new Vector2Int(1, 0));
        listTurn1.Add(new Vector2Int(1, 2));
        listTurn1.Add(new Vector2Int(1, 4));

        listTurn1.Add(new Vector2Int(3, 0));
        listTurn1.Add(new Vector2Int(3, 2));
        listTurn1.Add(new Vector2Int(3, 4));

        listTurn2.Add(new Vector2Int(2, 1));
        listTurn2.Add(new Vector2Int(2, 2));
        listTurn2.Add(new Vector2Int(2, 3));

        // Adds all 25 cells of the 5x5 grid, x and y from 0 to 4, so round 3 of the cycle
        // activates every order cannon on the board.
        for (int x = 0; x < 5; x++)
        {
            for (int y = 0; y < 5; y++)
            {
                listTurn3.Add(new Vector2Int(x, y));
            }
        }

        // Round 4 of the cycle uses 10 cells, mostly the two inner columns x = 1 and x = 3.
        listTurn4.Add(new Vector2Int(2, 0));
        listTurn4.Add(new Vector2Int(2, 4));

        listTurn4.Add(new Vector2Int(0, 1));
        listTurn4.Add(new Vector2Int(0, 3));

        listTurn4.Add(new Vector2Int(1, 1));
        listTurn4.Add(new Vector2Int(1, 2));
        listTurn4.Add(new Vector2Int(1, 3));

        listTurn4.Add(new Vector2Int(3, 1));
        listTurn4.Add(new Vector2Int(3, 2));
        listTurn4.Add(new Vector2Int(3, 3));




        // Round 5 of the cycle lists 15 cells, covering corners, edge midpoints and the inner
        // cells.
        listTurn5.Add(new Vector2Int(2, 1));
        listTurn5.Add(new Vector2Int(2, 2));
        listTurn5.Add(new Vector2Int(2, 3));

        listTurn5.Add(new Vector2Int(0, 0));
        listTurn5.Add(new Vector2Int(0, 2));
        listTurn5.Add(new Vector2Int(0, 4));

        listTurn5.Add(new Vector2Int(1, 2));
        listTurn5.Add(new Vector2Int(3, 2));

        listTurn5.Add(new Vector2Int(4, 0));
        listTurn5.Add(new Vector2Int(4, 2));
        listTurn5.Add(new Vector2Int(4, 4));

        listTurn5.Add(new Vector2Int(1, 1));
        listTurn5.Add(new Vector2Int(1, 3));

        listTurn5.Add(new Vector2Int(3, 1));
        listTurn5.Add(new Vector2Int(3, 3));

        // Used when round % 6 is 0, which is every sixth round.
        listTurn6.Add(new Vector2Int(1, 0));
        listTurn6.Add(new Vector2Int(3, 0));

        listTurn6.Add(new Vector2Int(1, 1));
        listTurn6.Add(new Vector2Int(3, 1));

        listTurn6.Add(new Vector2Int(0, 2));
        listTurn6.Add(new Vector2Int(2, 2));
        listTurn6.Add(new Vector2Int(4, 2));

        listTurn6.Add(new Vector2Int(1, 3));
        listTurn6.Add(new Vector2Int(3, 3));

        listTurn6.Add(new Vector2Int(1, 4));
        listTurn6.Add(new Vector2Int(3, 4));

    }
}
