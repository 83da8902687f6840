/*
 * Item kinds stored as integers by declaration order, ShipUnit 0 through TalentChoice 14.
 */
using UnityEngine;

public enum ItemType
{
    ShipUnit,
    StarCoin,
    ExtraCoin,
    Choice,
    Treasure,
    TreasureChoice,
    Expansion,
    Event,
    Restore,
    CorePoint,
    Move,
    RestoreHalf,
    ExtraDays,
    Talent,
    TalentChoice
}
