/*
 * Row of the ship unit table, read from JSON. Several rows may share an ID; GetDataByID then
 * returns only the first in file order.
 */
using System.Collections.Generic;

namespace Tool.Database
{
    public class DataShipUnit
    {
        public int ID;
        public int Lv;
        public string Name;
        public string Description;
        public string ExtraDes;
        public string SkillName;
        public string SkillPath;
        public string SpritePath;
        public string ModPath;
        public int Type;
        public int Rare;
        public int EquiptLimit;
        public int[] PowerSlot;
        public int[] Args;
        /// <summary>
        /// LitJson fills this dictionary from a JSON object whose string keys map to integer
        /// values.
        /// </summary>
        public Dictionary<string, int> Propertys;
        public int[] Genera;
        public int[] Pros;
        public int GainType;
        public int CountOffset;
        public int WeightOffset;
        public int UnlockLV;
        public bool InGame;
    }
}
