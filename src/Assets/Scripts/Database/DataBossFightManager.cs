/*
 * Boss fight table. GetDataByID returns only the first row with an ID, while GetDataListByID
 * returns every row with it, in file order, or an empty list.
 */
using System.Collections.Generic;

namespace Tool.Database
{
    public class DataBossFightManager : DataManager<DataBossFightManager, DataBossFight>
    {
        public DataBossFightManager() : base(11, data => data.ID)
        {
        }

        public List<DataBossFight> GetDataListByInGame(bool inGame = true)
        {
            return dataList.FindAll(data => data.InGame == inGame);
        }

        public List<DataBossFight> GetDataListByID(int id)
        {
            return dataList.FindAll(data => data.ID == id);
        }
    }
}
