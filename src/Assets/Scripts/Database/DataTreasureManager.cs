/*
 * Treasure table under type ID 3. It offers list filters by InGame flag and by AddIn value, plus a
 * single-row lookup by OnlyTalent.
 */
using System.Collections.Generic;

namespace Tool.Database
{
    public class DataTreasureManager : DataManager<DataTreasureManager, DataTreasure>
    {
        public DataTreasureManager() : base(3, data => data.ID)
        {
        }

        public List<DataTreasure> GetDataListByInGame(bool inGame = true)
        {
            return dataList.FindAll(data => data.InGame == inGame);
        }

        public List<DataTreasure> GetDataListByAddIn(int bigPhase)
        {
            return dataList.FindAll(data => data.AddIn == bigPhase);
        }

        public DataTreasure GetDataByOnlyTalent(int talentID)
        {
            // Find returns the first matching row in file order, or null when no treasure has that
            // OnlyTalent.
            return dataList.Find(data => data.OnlyTalent == talentID);
        }
    }
}
