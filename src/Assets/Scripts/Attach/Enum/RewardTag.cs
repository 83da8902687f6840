/// <summary>
/// Reward tags numbered 0 to 18; Treasure is 2 here but 4 in ItemType.
/// </summary>
public enum RewardTag
{
    Other,StarCoin,Treasure,TreasureChoice,UnitChoice,Expansion,Material,Life,Move,Restore,Event,Shield,Shop,SlotRefit,Unit,Upgrade,Legend,RestoreHalf,ExtraDays
}
