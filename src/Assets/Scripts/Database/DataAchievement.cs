/*
 * Row shape of the achievement table, filled from JSON by field name.
 */
namespace Tool.Database
{
    public class DataAchievement
    {
        public int ID;
        public int CountLimit;
        public string Name;
        public string Des;
        public string Image;
    }
}
