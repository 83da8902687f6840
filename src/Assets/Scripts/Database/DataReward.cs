/*
 * Row of the reward table, read from JSON. Phase is the field the manager's queries match; the row
 * also holds a weight, numeric amounts, a set of boolean flags and a background path.
 */
namespace Tool.Database
{
    public class DataReward
    {
        public int ID;
        public int Phase;
        public int Weight;
        public int StarCoin;
        public int Move;
        public bool Treasure;
        public bool Choice;
        public bool TreasureChoice;
        public bool Expansion;
        public bool Repair;
        public bool Legend;
        public int EeventGroupPhase;
        public int EnemyPhaseType;
        public string BackgroundPath;
    }
}
