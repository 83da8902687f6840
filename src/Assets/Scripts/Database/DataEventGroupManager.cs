/*
 * Event group table keyed by ID. GetDataListByPhase returns a new list with every row of that
 * phase, or an empty list if there are none.
 */
using System.Collections.Generic;

namespace Tool.Database
{
    public class DataEventGroupManager : DataManager<DataEventGroupManager, DataEventGroup>
    {
        public DataEventGroupManager() : base(10, data => data.ID)
        {
        }

        public List<DataEventGroup> GetDataListByPhase(int phase)
        {
            return dataList.FindAll(data => data.Phase == phase);
        }
    }
}
