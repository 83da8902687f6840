/*
 * Each player turn, this boss AI arms the order-cannon skill of ships on a set of grid cells
 * picked by the battle round, and for some rounds has the boss yell a skill text. OnBattleStart
 * fills six coordinate lists once through SetArray, and OnPlayerTurnInit then reads one of them
 * per turn. The lists repeat in a six-round cycle. If a turn starts before the lists are filled,
 * no cannon is armed.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrderAIC_boss5 : AIController, IPlayerTurnInit, IBattleStart
{
    /// <summary>
    /// One cell list per step of the six-round cycle, holding (x, y) board coordinates from 0 to 4;
    /// filled only by SetArray.
    /// </summary>
    List<Vector2Int> listTurn1 = new List<Vector2Int>();
    List<Vector2Int> listTurn2 = new List<Vector2Int>();
    List<Vector2Int> listTurn3 = new List<Vector2Int>();
    List<Vector2Int> listTurn4 = new List<Vector2Int>();
    List<Vector2Int> listTurn5 = new List<Vector2Int>();
    List<Vector2Int> listTurn6 = new List<Vector2Int>();

    public void OnBattleStart()
    {
        // Has to run before the first OnPlayerTurnInit, since that method only reads the lists
        // this call fills.
        SetArray();
    }

    public void OnPlayerTurnInit()
    {
        List<Vector2Int> currentTurn = new List<Vector2Int>();

        // The cycle repeats every six rounds: round 1 or 7 gives 1 (listTurn1), and round 6 or 12
        // gives 0 (listTurn6).
        var modRound = Singleton<BattleManager>.Instance().round % 6;

        // Only cycle steps 2 and 3 set a text path, so on the other steps Yell is passed null.
        string path = null;
        switch (modRound)
        {
            case 1:
                currentTurn = listTurn1;
                break;
            case 2:
                currentTurn = listTurn2;
                path = "SkillTextFlow/Skill_ControlCenter1";
                break;
            case 3:
                currentTurn = listTurn3;
                path = "SkillTextFlow/Skill_ControlCenter2";
                break;
            case 4:
                currentTurn = listTurn4;
                break;
            case 5:
                currentTurn = listTurn5;
                break;
            case 0:
                currentTurn = listTurn6;
                break;
            // Only reachable for a negative round; the list stays empty and nothing is armed.
            default:
                break;
        }

        // Cells with no ship, or with a ship whose skill is not an order cannon, are skipped, so a
        // pattern may arm fewer cannons than it has cells.
        for (var i = 0; i < currentTurn.Count; i++)
        {
            var ship = shipData.FindShipUnitByCoor(currentTurn[i].x, currentTurn[i].y);
            if (ship != null && ship.skill is Skill_OrderCannon)
            {
                (ship.skill as Skill_OrderCannon).SetActive();
            }
        }

        Yell(path);
    }

    /// <summary>
    /// The cells are laid out as hand-written patterns per cycle step, except step 3, which is
    /// built by a loop. Listing order inside a pattern has no effect, because each cell is handled
    /// on its own.
    /// </summary>
    void SetArray()
    {
        //round 1
        //1
        listTurn1.Add(new Vector2Int(0, 1));
        listTurn1.Add(new Vector2Int(0, 2));
        listTurn1.Add(new Vector2Int(0, 3));
        //2
        listTurn1.Add(new Vector2Int(2, 1));
        listTurn1.Add(new Vector2Int(2, 2));
        listTurn1.Add(new Vector2Int(2, 3));
        //3
        listTurn1.Add(new Vector2Int(4, 1));
        listTurn1.Add(new Vector2Int(4, 2));
        listTurn1.Add(new Vector2Int(4, 3));
        //4
        listTurn1.Add(new Vector2Int(1, 0));
        listTurn1.Add(new Vector2Int(1, 2));
        listTurn1.Add(new Vector2Int(1, 4));
        //5
        listTurn1.Add(new Vector2Int(3, 0));
        listTurn1.Add(new Vector2Int(3, 2));
        listTurn1.Add(new Vector2Int(3, 4));

        //round 2
        //1
        listTurn2.Add(new Vector2Int(2, 0));
        listTurn2.Add(new Vector2Int(2, 1));
        listTurn2.Add(new Vector2Int(2, 2));
        //2
        listTurn2.Add(new Vector2Int(0, 2));
        listTurn2.Add(new Vector2Int(2, 3));
        listTurn2.Add(new Vector2Int(2, 4));

        //round 3
        for (var i = 0; i < 5; i++)
        {
            for (var j = 0; j < 5; j++)
            {
                listTurn3.Add(new Vector2Int(i, j));
            }
        }

        //round 6
        //1
        listTurn6.Add(new Vector2Int(1, 0));
        listTurn6.Add(new Vector2Int(3, 0));

        listTurn6.Add(new Vector2Int(1, 1));
        listTurn6.Add(new Vector2Int(2, 1));
        listTurn6.Add(new Vector2Int(3, 1));

        listTurn6.Add(new Vector2Int(0, 2));
        listTurn6.Add(new Vector2Int(2, 2));
        listTurn6.Add(new Vector2Int(4, 2));

        listTurn6.Add(new Vector2Int(1, 3));
        listTurn6.Add(new Vector2Int(2, 3));
        listTurn6.Add(new Vector2Int(3, 3));

        listTurn6.Add(new Vector2Int(1, 4));
        listTurn6.Add(new Vector2Int(3, 4));

        //round 5
        //1
        listTurn5.Add(new Vector2Int(0, 0));
        listTurn5.Add(new Vector2Int(0, 1));
        listTurn5.Add(new Vector2Int(0, 2));
        listTurn5.Add(new Vector2Int(0, 3));
        listTurn5.Add(new Vector2Int(0, 4));

        listTurn5.Add(new Vector2Int(1, 1));
        listTurn5.Add(new Vector2Int(1, 2));
        listTurn5.Add(new Vector2Int(1, 3));

        listTurn5.Add(new Vector2Int(2, 2));

        listTurn5.Add(new Vector2Int(3, 1));
        listTurn5.Add(new Vector2Int(3, 2));
        listTurn5.Add(new Vector2Int(3, 3));

        listTurn5.Add(new Vector2Int(4, 0));
        listTurn5.Add(new Vector2Int(4, 1));
        listTurn5.Add(new Vector2Int(4, 2));
        listTurn5.Add(new Vector2Int(4, 3));
        listTurn5.Add(new Vector2Int(4, 4));


        //1
        listTurn4.Add(new Vector2Int(1, 0));
        listTurn4.Add(new Vector2Int(3, 0));

        listTurn4.Add(new Vector2Int(1, 1));
        listTurn4.Add(new Vector2Int(2, 1));
        listTurn4.Add(new Vector2Int(3, 1));

        listTurn4.Add(new Vector2Int(0, 2));
        listTurn4.Add(new Vector2Int(2, 2));
        listTurn4.Add(new Vector2Int(4, 2));

        listTurn4.Add(new Vector2Int(1, 3));
        listTurn4.Add(new Vector2Int(2, 3));
        listTurn4.Add(new Vector2Int(3, 3));

        listTurn4.Add(new Vector2Int(1, 4));
        listTurn4.Add(new Vector2Int(3, 4));
    }
}
