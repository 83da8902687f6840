/*
 * Row shape of the battle event table. LitJson fills the fields by name, and InGame is the flag
 * the manager filters on.
 */
namespace Tool.Database
{
    public class DataBattleEvent
    {
        public int ID;
        public string SkillPath;
        public string ExtraInfo;
        public int[] Args;
        public int[] Pros;
        public int[] BanEnemyIDs;
        public int[] BanPhases;
        public bool InGame;
    }
}
