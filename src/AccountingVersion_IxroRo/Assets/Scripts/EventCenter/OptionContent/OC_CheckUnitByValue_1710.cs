/*
 * Reads a unit type from 1710, a power-slot requirement from 1711 and a rarity requirement from
 * 1712. It then asks for a random ship unit matching all three. When none matches, the option's
 * jump is moved to jumpID[0] + 1.
 */
using System;
using Tool.Database;
using UnityEngine;

/// <summary>
/// 判断玩家身上是否有符合参数的生物<br/>
/// 策划 值从1710（type），1711（number），1712（up）
/// </summary>
public class OC_CheckUnitByValue_1710 : OptionContent
{
    public override void Do()
    {
        int need = GetDicValue(1710);
        int slotNeed = GetDicValue(1711);
        int up = GetDicValue(1712);

        var data = RandomTypes.RandomByShipUnitByRandomTypeFunc(RandomRareLimit.Null, RandomUnitLimit.Null, 2, null, datashipunit => {
            var l = datashipunit.PowerSlot.Length;
            if (need == datashipunit.Type || need == -1)
            {
                // Since && binds before ||, the slot rule reads: 2 means two or more power slots,
                // 1 exactly one, 0 none, and -1 any count; a type of -1 likewise accepts any type.
                if (slotNeed == 2 && l >= 2 || slotNeed == 1 && l == 1 || slotNeed == 0 && l == 0 || slotNeed == -1)
                {
                    // Only an up value of 2 demands Rare above 0; every other value accepts any
                    // rarity.
                    if (up == 2 && datashipunit.Rare > 0 || up != 2)
                        return true;
                }
            }
            return false;
        });
        if (data == null)
        {
            // A found unit returns without touching option.jumpID, so only the no-match case
            // changes the jump.
            option.jumpID = jumpID[0] + 1;
            return;
        }
    }
}
