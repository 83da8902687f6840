/*
 * Row of the event group table, which its manager groups by Phase.
 */
namespace Tool.Database
{
    public class DataEventGroup
    {
        public int ID;
        public int Phase;
        public int Weight;
        public int Days;
        public int[] EventDays;
        public int[] BanList;
    }
}
