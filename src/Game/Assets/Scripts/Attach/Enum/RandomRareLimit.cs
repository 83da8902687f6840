/// <summary>
/// Rarity filters: Null 0, single-rarity options 1–3, Rare2PlusAndRare3 as 4.
/// </summary>
public enum RandomRareLimit
{
    Null, OnlyRare_1, OnlyRare_2, OnlyRare_3,Rare2PlusAndRare3
}
