/*
 * Row describing a player ship: stats, asset paths, weight arrays, a BountyEvents array, an unlock
 * level and the InGame flag. PilotShowCasePanel uses the Name of ships 7 and 77 as localization
 * keys.
 */
namespace Tool.Database
{
    public class DataShip
    {
        public int ID;
        public string Name;
        public string Des;
        public int HP;
        public int Move;
        public int ShipType;
        public int ShipTypeProperty;
        public int[] PowerCoreWeight;
        public int[] PowerColorWeight;
        public string ShipDataPath;
        public string ModPath;
        public string ShadowSprite;
        public string ButtonIcon;
        public string Image;
        public string VacationShipImage;
        public int[] BountyEvents;
        public int UnlockLV;
        public bool InGame;
    }
}
