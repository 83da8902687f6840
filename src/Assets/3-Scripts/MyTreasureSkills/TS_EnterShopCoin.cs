/*
 * Adds args[0] star coins on every shop entry and keeps the running total granted in count.
 */
using UnityEngine;

/// <summary>
/// 商店#星币
/// </summary>
public class TS_EnterShopCoin : TreasureSkill, IEnterShop
{
    public void OnEnterShop()
    {
        Singleton<WantedManager>.Instance().wantedProcess.AddCoin(args[0]);
        count.Value += args[0];
        Blink();
    }
}
