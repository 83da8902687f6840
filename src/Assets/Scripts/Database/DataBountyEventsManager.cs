/*
 * Singleton lookup of bounty event rows by ID, under type ID 14.
 */
namespace Tool.Database
{
    public class DataBountyEventsManager : DataManager<DataBountyEventsManager, DataBountyEvents>
    {
        public DataBountyEventsManager() : base(14, data => data.ID)
        {
        }
    }
}
