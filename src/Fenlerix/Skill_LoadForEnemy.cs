/*
 * When this unit receives power, picks one random opposing cannon that has an empty slot and loads
 * args[0] energy of colour args[1] into it, then yells. The preview method does nothing. The range
 * hook highlights all opposing cannons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

//•	【观察者】[持续]：玩家使用能量后，随机为对方的一个主炮加载X个Y色能量点（土豆1/2/3）。[觉醒]：“随便加点能量给对面，一般会发生什么好玩的事呢？”
public class Skill_LoadForEnemy : ShipUnitSkill, IPowerLoaded,IRangeEffectUnit
{
	/// <summary>
	/// A scratch list, rebuilt on each load.
	/// </summary>
	private List<ShipUnitController> loadable = new List<ShipUnitController>();
	public void OnPowerLoaded(PowerData powerData)
	{
		if ((powerData.shipUnitController != shipUnitController))
		{
			return;
		}
		loadable.Clear();
		foreach (ShipUnitController item in OppositeShipCannons())
		{
			if (item.GetEmptySlotNum() > 0)
			{
				loadable.Add(item);
			}
		}
        var target = Utils.UtilsClass.GetRandom<ShipUnitController>(loadable);
        // A null pick stops before any load, yell or text.
        if (target == null)
        {
            return;
        }
		// args[1] is used as a PowerColor enum value.
		LoadEnery(target, args[0], (PowerColor)args[1]);
        (shipController as EnemyShipController).AIController.Yell("CustomYell/506_1", "CustomYell/506_2", "CustomYell/506_3");

        SkillTextFlowSpecial();
	}

    public void OnPowerLoadedPreview(PowerData powerData)
    {
     
	}

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
		foreach (ShipUnitController item in OppositeShip().shipData.GetShipCannons())
        {
            action.Invoke(item);

        }
    }
}
