/*
 * Row of the keyword table: text, description, color and image fields under an ID.
 */
namespace Tool.Database
{
    public class DataKeyWord
    {
        public int ID;
        public string KeyWord;
        public string Des;
        public string Color;
        public string Image;
        public string ImageGroup;
    }
}
