/*
 * Before the battle starts, a random cannon unit type is placed in a random empty cell of the
 * player ship and given a Buff_UnitTest. When the battle is cleared, succ counts own units whose
 * buff count has reached 3. At battle end, one item of that unit type is added per counted unit.
 */
using System;
using UnityEngine;
using Utils;
using Random = System.Random;

public class BE_UnitTest : BattleEventSkill, IBattleStartPre, IRangeEffectUnit,IBattleClear,IBattleEnd
{
    private UnitData unitData;
    private int succ;
    public void OnBattleClear()
    {
        succ = 0;
        foreach (var shipUnit in GetShipUnits())
        {
            var buff_UnitTest = shipUnit.GetBuff<Buff_UnitTest>();
            if (buff_UnitTest!=null&&buff_UnitTest.count.Value>=3)
            {
                succ++;
            }
        }
    }

    public void OnBattleEnd()
    {
        for (int i = 0; i < succ; i++)
        {
            ItemManager.Instance().AddItem(unitData);
        }
    }

    public void OnBattleStartPre()
    {
        var emptyCell = GetEmptyShipCells().GetRandom();
        if (emptyCell != null)
        {
            // unitData is assigned only here, when an empty cell was found, and OnBattleEnd hands
            // it out as the reward.
            unitData = RandomTypes.RandomByShipUnitByRandomType(RandomRareLimit.Null, RandomUnitLimit.Cannon);
            var shipUnit = (shipController as PlayerShipController).ReplaceUnit(unitData, emptyCell.coor, true);
            if (shipUnit != null)
            {
                shipUnit.AddBuff<Buff_UnitTest>();
            }
 
            Blink();
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var shipUnit in GetShipUnits())
        {
            if (shipUnit.GetBuff<Buff_UnitTest>() != null)
            {
                action.Invoke(shipUnit);
            }
        }
    }
}
