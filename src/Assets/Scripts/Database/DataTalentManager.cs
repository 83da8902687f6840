/*
 * Talent table under type ID 4. Its queries return new lists of the rows that match an InGame flag
 * or a Type value, and these lists are empty when nothing matches.
 */
using System.Collections.Generic;

namespace Tool.Database
{
    public class DataTalentManager : DataManager<DataTalentManager, DataTalent>
    {
        public DataTalentManager() : base(4, data => data.ID)
        {
        }

        public List<DataTalent> GetDataListByInGame(bool inGame = true)
        {
            return dataList.FindAll(data => data.InGame == inGame);
        }

        public List<DataTalent> GetDataListByType(int type)
        {
            return dataList.FindAll(data => data.Type == type);
        }
    }
}
