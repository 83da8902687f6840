/*
 * Enemy ship table under type ID 6. GetDataListByInGame returns a new list of the rows whose
 * InGame flag equals the argument, which defaults to true.
 */
using System.Collections.Generic;

namespace Tool.Database
{
    public class DataEnemyShipManager : DataManager<DataEnemyShipManager, DataEnemyShip>
    {
        public DataEnemyShipManager() : base(6, data => data.ID)
        {
        }

        public List<DataEnemyShip> GetDataListByInGame(bool inGame = true)
        {
            return dataList.FindAll(data => data.InGame == inGame);
        }
    }
}
