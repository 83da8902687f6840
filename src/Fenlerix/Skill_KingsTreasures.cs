/*
 * At each player turn init, removes the units spawned last time and spawns a new set in column 2
 * of its own ship. The set depends on the round and on this unit's level. Spawned units are kept
 * in currents so the next init can remove them. The range hook highlights units with any of the
 * listed ids.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System.Linq;
using DG.Tweening;
using Febucci.UI.Core;
using Utils;

public class Skill_KingsTreasures:ShipUnitSkill,IPlayerTurnInit, IRangeEffectUnit
{
    public List<Vector2Int> coors = new List<Vector2Int>();
    List<ShipUnitController> currents = new List<ShipUnitController>();
    /// <summary>
    /// A cached cast of shipController. ReplaceUnit is called on it.
    /// </summary>
    EnemyShipController enemy;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        enemy = shipController as EnemyShipController;
    }

    public void OnPlayerTurnInit()
    {
        // Clears last turn's spawns before adding new ones, so the units do not pile up.
        foreach(var item in currents)
        {
            shipController.RemoveUnit(item);
        }
        currents.Clear();


        // Maps rounds 1, 2, 3, 4 to cases 1, 2, 3, 0, and the cycle repeats every four rounds.
        var num = Singleton<BattleManager>.Instance().round % 4;
        switch (num)
        {
            case 1:
                // Picked once, so every unit spawned in this case shares the same id.
                var id = UtilsClass.RandomRange(92085, 92087);
                if (shipUnitController.unitData.lv == 1)
                {
                    // At level 1, a RandomRange(0, 2) roll gives either two units at rows 1 and 3
                    // or one unit at row 2. Other levels always fill rows 1 to 3.
                    if(UtilsClass.RandomRange(0, 2) == 0)
                    {
                        currents.Add(enemy.ReplaceUnit(id, 1, new Vector2Int(2, 1)));                       
                        currents.Add(enemy.ReplaceUnit(id, 1, new Vector2Int(2, 3)));
                    }
                    else
                    {
                        currents.Add(enemy.ReplaceUnit(id, 1, new Vector2Int(2, 2)));
                    }
                }
                else
                {
                    currents.Add(enemy.ReplaceUnit(id, 1, new Vector2Int(2, 1)));
                    currents.Add(enemy.ReplaceUnit(id, 1, new Vector2Int(2, 2)));
                    currents.Add(enemy.ReplaceUnit(id, 1, new Vector2Int(2, 3)));
                }

                break;
            case 2:
                currents.Add(enemy.ReplaceUnit(92085, 1, new Vector2Int(2, 1)));
                currents.Add(enemy.ReplaceUnit(92086, 1, new Vector2Int(2, 3)));
                break;
            case 0:
                // Every fourth round fills rows 0 to 4 with 92083.
                currents.Add(enemy.ReplaceUnit(92083, 1, new Vector2Int(2, 0))); 
                currents.Add(enemy.ReplaceUnit(92083, 1, new Vector2Int(2, 1)));
                currents.Add(enemy.ReplaceUnit(92083, 1, new Vector2Int(2, 2)));
                currents.Add(enemy.ReplaceUnit(92083, 1, new Vector2Int(2, 3)));
                currents.Add(enemy.ReplaceUnit(92083, 1, new Vector2Int(2, 4)));
                break;
            case 3:
                currents.Add(enemy.ReplaceUnit(92085, 1, new Vector2Int(2, 0)));
                currents.Add(enemy.ReplaceUnit(92086, 1, new Vector2Int(2, 4)));
                // Only level 2 adds a third unit in the middle row.
                if (shipUnitController.unitData.lv == 2)
                {
                    currents.Add(enemy.ReplaceUnit(92083, 1, new Vector2Int(2, 2)));
                }
                break;
        }       
        SkillTextFlowSpecial();
        (shipController as EnemyShipController).AIController.Yell("CustomYell/903_1", "CustomYell/903_2", "CustomYell/903_3");

    }

    void AddAttackUnitByCoors(Vector2Int v2)
    {
        currents.Add(enemy.ReplaceUnit(RandomAUnit(91069, 92084),1, v2));
    }
    void AddSupportUnitByCoors(Vector2Int v2)
    {
        currents.Add(enemy.ReplaceUnit(RandomAUnit(92083, 92085, 92086,92087), 1, v2));
    }

    int RandomAUnit(params int[] ids)
    {
        // Picks one of the given ids via GetRandom.
        return (ids.ToList().GetRandom());
    }
    List<int> RandomUnits(int num,params int[] ids)
    {
        return ids.ToList().RandomValues(num);
    }

    List<Vector2Int> RandomOrderCoors(params Vector2Int[] coors)
    {
        // This local list shadows the field currents, so shuffling leaves the spawned-unit list
        // alone.
        var currents = coors.ToList();
        currents.ShuffleList();
        return currents;
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController item in GetShipUnits())
        {
            // The ids cover every unit this skill spawns, plus 91069 and 92084.
            if (item.unitData.id == 91069
                || item.unitData.id == 92083
                || item.unitData.id == 92084
                || item.unitData.id == 92085
                || item.unitData.id == 92086
                || item.unitData.id == 92087)
            {
                action.Invoke(item);
            }
        }
    }
}
