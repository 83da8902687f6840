/*
 * Row of the pilot table. PilotShowCasePanel places pilots by their Pros and compares UnlockLv
 * with the save's total level.
 */
namespace Tool.Database
{
    public class DataPilot
    {
        public int ID;
        public string PilotTitle;
        public string PilotName;
        public string PilotDes;
        public string PilotMonologue;
        public string Sprite;
        public int Race;
        public int Talent;
        public int RandomSlotNum;
        public int[] Pros;
        public int UnlockLv;
        public bool InGame;
    }
}
