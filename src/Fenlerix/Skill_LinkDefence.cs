/*
 * Groups every Skill_LinkDefence unit by ship in a static dictionary. After each
 * battleResultRefreshOver event, the first-registered unit of a ship with two or more linked units
 * takes the lowest result among the linked units still on the ship. That minimum is clamped at 0,
 * and every positive result is lowered to it. OnBattleEnd empties the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Skill_LinkDefence : ShipUnitSkill, IBattleEnd, IRangeEffectUnit
{

    /// <summary>
    /// Static, so it is shared by all instances and ships. It keeps entries until OnBattleEnd
    /// clears them.
    /// </summary>
    private static Dictionary<ShipController, List<ShipUnitController>> dic = new Dictionary<ShipController, List<ShipUnitController>>();

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        if (!dic.ContainsKey(shipController))
        {
            dic.Add(shipController, new List<ShipUnitController>());
        }
        dic[shipController].Add(shipUnitController);
        SkillTextFlowSpecial();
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
        if (!dic.ContainsKey(shipController))
        {
            return;
        }
        if (dic[shipController].Count <= 1) { return; }
        // Only the first-registered unit does the work, so it runs once per ship per refresh.
        if (dic[shipController][0] != this.shipUnitController) { return; }
        // Stays null if every linked unit is removed.
        BattleResultInfo min = null;
		foreach (var item in dic[shipController])
		{
			if (!shipController.shipUnitControllersRemove.Contains(item))
			{
                var current = GetBattleResultInfo(item);
                if (min == null)
				{
					min = current;
				}
				else if (current.result < min.result)
				{
				    min = current;
				}
			}
		}
		// Example: results 4, 2 and -1 give a minimum of -1, clamped to 0. The 4 and the 2 become
		// 0, and -1 is left as it is.
		int r = min.result;
		if (r < 0)
		{
			r = 0;
		}
		foreach (var item in dic[shipController])
		{
			if (!shipController.shipUnitControllersRemove.Contains(item))
			{
				var current = GetBattleResultInfo(item);
				// Only positive results are rewritten.
				if (current.result > 0)
				{
					current.result = r;
				}
			}
		}
	}
    public void OnBattleEnd()
    {
        // Clears the entries of every ship, not just this one.
        dic.Clear();
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController item in GetShipUnits())
        {
            // Highlights the other linked units on this ship.
            if (item.skill is Skill_LinkDefence && item != this.shipUnitController)
            {
                action.Invoke(item);
            }
        }
    }
}
