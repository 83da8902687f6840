/*
 * Row of the enemy ship table, read from JSON. The unsuffixed ship data path, HP, break count and
 * key unit arrays form one set, and the fields with the _1 and _2 suffixes hold further sets. The
 * row also carries yell text, an unlock level and the InGame flag.
 */
namespace Tool.Database
{
    public class DataEnemyShip
    {
        public int ID;
        public string Name;
        public string PilotName;
        public string Des;
        public string Image;
        public string ModPath;
        public string BackgroundPath;
        public string ShipDataPath;
        public string ShipDataPath_1;
        public string ShipDataPath_2;
        public int HP;
        public int HP_1;
        public int BreakCount;
        public int BreakCount_1;
        public int EnemyType;
        public int EnemyPhaseType;
        public int[] KeyUnitIDs;
        public int[] KeyUnitLVs;
        public int[] KeyUnitIDs_1;
        public int[] KeyUnitLVs_1;
        public int[] KeyUnitIDs_2;
        public int[] KeyUnitLVs_2;
        public int[] OnlyPro;
        public string StartYell;
        public string WinYell;
        public string EndYell;
        public int UnlockLV;
        /// <summary>
        /// InGame is the flag that GetDataListByInGame compares against.
        /// </summary>
        public bool InGame;
    }
}
