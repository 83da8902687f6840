/*
 * Links the battle results of all units on one ship that carry this skill. A static map keyed by
 * ship collects those units as each one is initialised. After each battle-result refresh, the
 * first registered unit raises every negative result in the group to the group's highest result,
 * capped at zero. Removed units are skipped. The map is cleared at battle end, and the refresh
 * listener is added and removed together with the battle skill.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Skill_LinkDefence_Player : ShipUnitSkill, IBattleEnd, IRangeEffectUnit
{
    /// <summary>
    /// Shared by all instances. Units are listed in initialisation order, so the entry at index 0
    /// is the one that runs Refresh.
    /// </summary>
    static Dictionary<ShipController, List<ShipUnitController>> dic = new Dictionary<ShipController, List<ShipUnitController>>();
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        if (!dic.ContainsKey(shipController))
        {
            dic.Add(shipController, new List<ShipUnitController>());
        }
        dic[shipController].Add(shipUnitController);

        SkillTextFlow();
    }

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.battleResultRefreshOver, Refresh);
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleResultRefreshOver, Refresh);
    }

    private void Refresh()
    {
        if (!dic.ContainsKey(shipController)) return;
        // At least two linked units are needed, and only the first one does the work, so it
        // happens once per refresh.
        if (dic[shipController].Count <= 1) return;
        if (dic[shipController][0] != shipUnitController) return;
        // Despite its name, min ends up as the info with the largest result among the non-removed
        // units.
        BattleResultInfo min = null;

        foreach (var item in dic[shipController])
        {
            if (!shipController.shipUnitControllersRemove.Contains(item))
            {
                BattleResultInfo info = GetBattleResultInfo(item);
                if (min == null)
                {
                    min = info;
                }
                else
                {
                    if (info.result > min.result)
                    {
                        min = info;
                    }
                }
            }
        }

        // Caps the shared value at zero. Results -5, -2 and 3 give 3, which is capped to 0, so -5
        // and -2 both become 0. Results -5 and -2 give -2, so -5 becomes -2.
        int result = min.result;
        if (result > 0) result = 0;

        foreach (var item in dic[shipController])
        {
            if (!shipController.shipUnitControllersRemove.Contains(item))
            {
                BattleResultInfo info = GetBattleResultInfo(item);
                // Only negative results are overwritten; zero and positive results stay as they
                // are.
                if (info.result < 0)
                    info.result = result;
            }
        }
    }
    public void OnBattleEnd()
    {
        dic.Clear();
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in GetShipUnits())
        {
            // Reports the other units on the ship that carry this skill, leaving out this unit.
            if (item.skill is Skill_LinkDefence_Player && item != shipUnitController)
            {
                action(item);
            }
        }
    }
}
