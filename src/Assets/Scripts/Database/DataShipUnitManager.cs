/*
 * Ship unit table under type ID 2 with three list queries: by InGame flag, by exact ID and by
 * EquiptLimit. Each scans every row and returns a new list, which is empty when nothing matches.
 */
using System.Collections.Generic;

namespace Tool.Database
{
    public class DataShipUnitManager : DataManager<DataShipUnitManager, DataShipUnit>
    {
        public DataShipUnitManager() : base(2, data => data.ID)
        {
        }

        public List<DataShipUnit> GetDataListByInGame(bool inGame = true)
        {
            return dataList.FindAll(data => data.InGame == inGame);
        }

        public List<DataShipUnit> GetDataListByID(int id)
        {
            // Returns every row with the ID, whereas GetDataByID gives only the first.
            return dataList.FindAll(data => data.ID == id);
        }

        public List<DataShipUnit> GetDataListByEquiptLimit(int equiptLimit)
        {
            return dataList.FindAll(data => data.EquiptLimit == equiptLimit);
        }
    }
}
