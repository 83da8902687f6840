/*
 * Row shape of the boss fight table. Several rows may share an ID, because the manager can list
 * all the rows with one ID.
 */
namespace Tool.Database
{
    public class DataBossFight
    {
        public int ID;
        public int BossLV;
        public int HP;
        public int BreakCount;
        public string ShipDataPath;
        public int[] KeyUnitIDs;
        public int[] KeyUnitLVs;
        public bool InGame;
    }
}
