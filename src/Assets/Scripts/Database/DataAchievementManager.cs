/*
 * Singleton table of achievement rows, looked up by ID, under type ID 15.
 */
namespace Tool.Database
{
    public class DataAchievementManager : DataManager<DataAchievementManager, DataAchievement>
    {
        public DataAchievementManager() : base(15, data => data.ID)
        {
        }
    }
}
