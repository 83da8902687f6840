/*
 * At turn calculation, looks at each result that has a player ship, no enemy ship and a player
 * total above zero. For each one, it records the current power totals of the player's cannons on
 * that line. After load clearing, it loads each recorded total back into its cannon as extra
 * power.
 */
using System.Collections.Generic;
using Utils;

//上一轮如果一方炮没打中，对方炮的所有能量会转换为满能载入
public class TS_MissSave : TreasureSkill, ITurnCaculate, IClearLoadEnd
{
    /// <summary>
    /// Maps each cannon to the power total it held at turn calculation; the map is rebuilt from
    /// scratch every turn.
    /// </summary>
    Dictionary<ShipUnitController, int> dic = new Dictionary<ShipUnitController, int>();
    public void OnTurnCaculate()
    {
        dic.Clear();
        foreach (KeyValuePair<int, BattleResultInfo> pair in Singleton<BattleManager>.Instance().battleResultInfos)
        {
            if (pair.Value.playerShipController != null && pair.Value.enemyShipController == null && pair.Value.playerTotal > 0)
            {
                foreach (ShipUnitController shipUnitController in GetShipCannonsByLine(pair.Value.playerLine))
                {
                    int total = shipUnitController.powerDataContainer.TotalPower();
                    // Cannons with a total of 0 are skipped, so nothing is reloaded for them.
                    if (total > 0)
                    {
                        dic.Add(shipUnitController, total);
                    }

                }
            }
        }
    }

    public void OnClearLoadEnd()
    {
        foreach (KeyValuePair<ShipUnitController, int> pair in dic)
        {
            pair.Key.LoadPower(new PowerData(PowerDataType.PowerExtra, pair.Value), false);
        }
    }



}
