/// <summary>
/// Unit filters: Null 0, Cannon 1, Support 2, matching ShipUnitTag's values.
/// </summary>
public enum RandomUnitLimit
{
    Null,Cannon,Support
}
