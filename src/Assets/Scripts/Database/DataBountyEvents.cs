/*
 * Row of the bounty event table: an ID with an image path and a description.
 */
namespace Tool.Database
{
    public class DataBountyEvents
    {
        public int ID;
        public string ImagePath;
        public string Des;
    }
}
