/// <summary>
/// Unit kinds with explicit values 1 and 2, so a default 0 is neither kind.
/// </summary>
public enum UnitType
{
    Cannon = 1, Device = 2
}
