/*
 * Holds per-row damage modifiers for one ship: y selects the row and shipController supplies its
 * units. Three delegate lists hold registered hooks, each added at most once. damagedMuls are
 * summed onto a base of 1, damagedReplaces are reduced to their minimum and damageReplaces to
 * their maximum. GetLineTotalPower sums TotalPower across the row's units.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;
using DG.Tweening;
using VInspector;
using Utils;
using Lean.Localization;

public class PowerDataLineContainer
{
    public ShipController shipController; // 所属舰船
    public int y; // 第几行
    private int _damageMul = 1;
    public int damageMul
    {
        get
        {
            return _damageMul;
        }
        set
        {
            if(_damageMul != value)
            {
                _damageMul = value;
            }
        }
    }
    /// <summary>
    /// Contains and Remove compare delegates by method and target, so removing a hook needs the
    /// same method on the same target that was added.
    /// </summary>
    private List<Func<PowerDataLineContainer, int>> damagedMuls = new List<Func<PowerDataLineContainer, int>>();
    private List<Func<PowerDataLineContainer, int, int>> damagedReplaces = new List<Func<PowerDataLineContainer, int, int>>();
    private List<Func<PowerDataLineContainer, int, int>> damageReplaces = new List<Func<PowerDataLineContainer, int, int>>();

    public PowerDataLineContainer (ShipController shipController, int y)
    {
        this.shipController = shipController;
        this.y = y;
    }

    public PowerDataLineContainer ()
    {

    }

    ~PowerDataLineContainer()
    {

    }

    // 受到伤害倍率修正
    public List<Func<PowerDataLineContainer, int>> GetDamagedMuls()
    {
        return damagedMuls;
    }

    public void AddDamagedMuls(Func<PowerDataLineContainer, int> func)
    {
        if (!damagedMuls.Contains(func))
        {
            damagedMuls.Add(func);
        }
    }

    public void RemoveDamagedMuls(Func<PowerDataLineContainer, int> func)
    {
        damagedMuls.Remove(func);
    }

    /// <summary>
    /// Starts at 1 and adds each hook's result; for example hooks returning 1 and 2 give 4, and no
    /// hooks give 1.
    /// </summary>
    public int GetDamagedMulsTotal()
    {
        int total = 1;
        for (int i = 0; i < damagedMuls.Count; i++)
        {
            total += damagedMuls[i](this);
        }
        return total;
    }

    // 受到伤害替换
    public List<Func<PowerDataLineContainer, int, int>> GetDamagedReplaces()
    {
        return damagedReplaces;
    }

    public void AddDamagedReplaces(Func<PowerDataLineContainer, int, int> func)
    {
        if(!damagedReplaces.Contains(func))
        {
            damagedReplaces.Add(func);
        }
    }

    public void RemoveDamagedReplaces(Func<PowerDataLineContainer, int, int> func)
    {
        damagedReplaces.Remove(func);
    }

    /// <summary>
    /// Each hook receives the original total, not the previous hook's output, and the smallest
    /// result wins. The incoming total is returned only when no hooks exist and is otherwise left
    /// out of the comparison: total 10 with hooks returning 12 and 7 gives 7, and a single hook
    /// returning 12 gives 12.
    /// </summary>
    public int GetDamagedTotal(int total)
    {
        int mixValue = total;
        for (int i = 0; i < damagedReplaces.Count; i++)
        {
            if (i == 0)
            {
                mixValue = damagedReplaces[i](this, total);
            }
            else
            {
                int minV = damagedReplaces[i](this, total);

                if(minV < mixValue)
                {
                    mixValue = minV;
                }
            }
        }
        return mixValue;
    }

    // 造成伤害替换
    public List<Func<PowerDataLineContainer, int, int>> GetDamageReplaces()
    {
        return damageReplaces;
    }

    public void AddDamageReplaces(Func<PowerDataLineContainer, int, int> func)
    {
        if (!damageReplaces.Contains(func))
        {
            damageReplaces.Add(func);
        }
    }

    public void RemoveDamageReplaces(Func<PowerDataLineContainer, int, int> func)
    {
        damageReplaces.Remove(func);
    }

    /// <summary>
    /// Follows the same pattern as GetDamagedTotal, but the largest hook result wins; with no hooks
    /// the total passes through unchanged.
    /// </summary>
    public int GetDamageTotal(int total)
    {
        int mixValue = total;
        for (int i = 0; i < damageReplaces.Count; i++)
        {
            if (i == 0)
            {
                mixValue = damageReplaces[i](this, total);
            }
            else
            {
                int maxV = damageReplaces[i](this ,total);
                if(maxV > mixValue)
                {
                    mixValue = maxV;
                }
            }
        }
        return mixValue;
    }

    // 获取当前行能力值数据
    public int GetLineTotalPower()
    {
        // Null slots in the row and units that are not powerable add nothing; every other unit
        // contributes its TotalPower, which follows the current preview state.
        int damageTotal = 0;
        List<ShipUnitController> list = shipController.FindShipUnitControllerByLine(this.y);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null)
            {
                if (list[i].powerable)
                {
                    damageTotal += list[i].powerDataContainer.TotalPower();
                }
            }
        }
        return damageTotal;
    }
}
