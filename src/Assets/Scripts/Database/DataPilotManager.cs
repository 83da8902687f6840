/*
 * Pilot table under type ID 5. GetDataListByInGame returns a new list of the rows whose InGame
 * flag equals the argument, which defaults to true.
 */
using System.Collections.Generic;

namespace Tool.Database
{
    public class DataPilotManager : DataManager<DataPilotManager, DataPilot>
    {
        public DataPilotManager() : base(5, data => data.ID)
        {
        }

        public List<DataPilot> GetDataListByInGame(bool inGame = true)
        {
            return dataList.FindAll(data => data.InGame == inGame);
        }
    }
}
