/*
 * Loads the battle event rows, keyed by ID. GetDataListByInGame returns a new list of the rows
 * whose InGame flag equals the argument, which defaults to true.
 */
using System.Collections.Generic;

namespace Tool.Database
{
    public class DataBattleEventManager : DataManager<DataBattleEventManager, DataBattleEvent>
    {
        public DataBattleEventManager() : base(12, data => data.ID)
        {
        }

        public List<DataBattleEvent> GetDataListByInGame(bool inGame = true)
        {
            return dataList.FindAll(data => data.InGame == inGame);
        }
    }
}
