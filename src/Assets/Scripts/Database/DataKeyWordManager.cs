/*
 * Singleton lookup of keyword rows by ID, registered with type ID 7.
 */
namespace Tool.Database
{
    public class DataKeyWordManager : DataManager<DataKeyWordManager, DataKeyWord>
    {
        public DataKeyWordManager() : base(7, data => data.ID)
        {
        }
    }
}
