/*
 * Creates power the first time its own side's ship takes HP damage in each battle. num is set to 1
 * before battle start and cleared on the first hit, so later hits do nothing until the next
 * battle.
 */
using UnityEngine;

public class TS_BattleHurtCreate : TreasureSkill, IBattleStartPreBefore, IHPDamaged
{
    public void OnBattleStartPreBefore()
    {
        num.Value = 1;
    }

    public void OnHPDamaged(ShipData shipData, DynamicValue<int> value)
    {
        if (IsSameFlag(shipData))
        {
            if (num.Value == 1)
            {
                CreatePower();
                num.Value = 0;
                Blink();
            }
        }
    }

    public void OnHPDamagedPreview(ShipData shipData, DynamicValue<int> value)
    {
        if (IsSameFlag(shipData))
        {
            // The preview path checks and clears its own numPreview, so previewing never uses up
            // the real one-shot.
            if (numPreview.Value == 1)
            {
                CreatePowerPreview();
                numPreview.Value = 0;
                BlinkPreview();
            }
        }
    }
}
