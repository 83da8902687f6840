/*
 * Ship table under type ID 1, queried by ID or by InGame flag. The flag query returns a new
 * filtered list.
 */
using System.Collections.Generic;

namespace Tool.Database
{
    public class DataShipManager : DataManager<DataShipManager, DataShip>
    {
        public DataShipManager() : base(1, data => data.ID)
        {
        }

        public List<DataShip> GetDataListByInGame(bool inGame = true)
        {
            return dataList.FindAll(data => data.InGame == inGame);
        }
    }
}
