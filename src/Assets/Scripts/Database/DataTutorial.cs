/*
 * Row of the tutorial table, linked to a keyword through LinkKeywordID.
 */
namespace Tool.Database
{
    public class DataTutorial
    {
        public int ID;
        public int LinkKeywordID;
        public string SlotName;
        public string DesPath;
        public string RelyTutorialPath;
    }
}
