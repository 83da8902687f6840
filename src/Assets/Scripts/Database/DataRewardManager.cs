/*
 * Reward table under type ID 9. GetDataByPhase returns the first row of a phase, or null, and
 * GetDataListByPhase returns all of that phase's rows.
 */
using System.Collections.Generic;

namespace Tool.Database
{
    public class DataRewardManager : DataManager<DataRewardManager, DataReward>
    {
        public DataRewardManager() : base(9, data => data.ID)
        {
        }

        public DataReward GetDataByPhase(int phase)
        {
            return dataList.Find(data => data.Phase == phase);
        }

        public List<DataReward> GetDataListByPhase(int phase)
        {
            return dataList.FindAll(data => data.Phase == phase);
        }
    }
}
