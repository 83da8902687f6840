/*
 * Tutorial table under type ID 13. GetDataByLinkKeywordID returns the first row linked to the
 * given keyword ID, or null.
 */
using System.Collections.Generic;

namespace Tool.Database
{
    public class DataTutorialManager : DataManager<DataTutorialManager, DataTutorial>
    {
        public DataTutorialManager() : base(13, data => data.ID)
        {
        }

        public DataTutorial GetDataByLinkKeywordID(int keywordID)
        {
            return dataList.Find(data => data.LinkKeywordID == keywordID);
        }
    }
}
