/*
 * Row of the talent table, read from JSON. It holds a skill path, a type, argument and ban arrays,
 * WeightOffset, an unlock level, and the InGame and InProcess flags.
 */
namespace Tool.Database
{
    public class DataTalent
    {
        public int ID;
        public string Name;
        public string Des;
        public string Image;
        public string SkillPath;
        public int Type;
        public int[] Args;
        public int[] Pros;
        public int[] TalentBanList;
        public int[] BanEnemyList;
        public int WeightOffset;
        public int UnlockLV;
        public bool InGame;
        public bool InProcess;
    }
}
