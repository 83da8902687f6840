/*
 * Row of the treasure table. ShopTreasureCell and ShowCaseTreasureCell load their sprites from
 * SpritePath, and the manager looks rows up by AddIn and by OnlyTalent.
 */
namespace Tool.Database
{
    public class DataTreasure
    {
        public int ID;
        public string Name;
        public string Description;
        public string SkillPath;
        public string SpritePath;
        public int Rare;
        public int[] Args;
        public int[] Genera;
        public int[] Pros;
        public int GainType;
        public int WeightOffset;
        public int UnlockLV;
        public int OnlyTalent;
        public int AddIn;
        public int RemoveOut;
        public bool InGame;
    }
}
