/// <summary>
/// Tags for encounter events; Unknown is first, so it is the default zero value.
/// </summary>
public enum EncounterEventTag
{
    Unknown, ShipUnit, Treasure, StarCoin, Upgrade, Expansion, Material, Repaire, Shop, Shield, SlotRefit, Move, Exchange
}
