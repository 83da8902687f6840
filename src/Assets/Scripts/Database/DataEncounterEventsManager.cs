/*
 * Encounter event table, indexed by the first row of each ID. Each list query scans every row and
 * returns a new list filtered by InGame flag, exact ID or event group; the list is empty when
 * nothing matches.
 */
using System.Collections.Generic;

namespace Tool.Database
{
    public class DataEncounterEventsManager : DataManager<DataEncounterEventsManager, DataEncounterEvents>
    {
        public DataEncounterEventsManager() : base(8, data => data.ID)
        {
        }

        public List<DataEncounterEvents> GetDataListByInGame(bool inGame = true)
        {
            return dataList.FindAll(data => data.InGame == inGame);
        }

        public List<DataEncounterEvents> GetDataListByID(int id)
        {
            // Unlike GetDataByID, this returns every row that shares the ID.
            return dataList.FindAll(data => data.ID == id);
        }

        public List<DataEncounterEvents> GetDataListByEventGroup(int eventGroup)
        {
            return dataList.FindAll(data => data.EventGroup == eventGroup);
        }
    }
}
