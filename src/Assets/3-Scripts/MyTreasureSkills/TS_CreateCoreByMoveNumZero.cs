/*
 * When a ship's move count drops to zero before the battle ends, the skill creates purple power
 * and blinks; the preview method mirrors this with preview calls.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 移动后产生#核心
/// </summary>
public class TS_CreateCoreByMoveNumZero : TreasureSkill, IMoveNumChange
{
    public void OnMoveNumChange(ShipData shipData, int offset)
    {
        // Skipped once the battle is over.
        if(shipData.currentMove == 0 && !Singleton<BattleManager>.Instance().battleOver)
        {
            CreatePower(9, PowerColor.Purple);
            Blink();
        }
    }

    public void OnMoveNumChangePreview(ShipData shipData, int offset)
    {
        // Reads the player ship's preview count, not shipData.
        if(Singleton<BattleManager>.Instance().playerShip.previewCurrentMove == 0 && !Singleton<BattleManager>.Instance().battleOver)
        {
            CreatePowerPreview(9, PowerColor.Purple);
            BlinkPreview();
        }
    }
}
