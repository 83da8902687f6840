/*
 * After the player's first turn, gives each cannon extra added power equal to its current added
 * total, so a cannon at 3 gets another 3. The slot blinks even if no cannon changed.
 */
using System.Collections.Generic;

public class TA_FirstTurnDoubleAdded : TalentSkill, IPlayerTurnAfter
{
    public void OnPlayerTurnAfter()
    {
        if (Singleton<BattleManager>.Instance().round != 1) return;

        List<ShipUnitController> cannons = GetShipCannons();
        foreach (var item in cannons)
        {
            int addNum = item.GetUnitPowerAddedTotal();
            if (addNum != 0)
            {
                item.LoadPower(new PowerData(PowerDataType.PowerAdded, addNum));
            }
        }

        Blink();
    }
}
