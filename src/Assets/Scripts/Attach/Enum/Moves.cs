/// <summary>
/// Three move states: Null 0 means no move, Up 1, Down 2.
/// </summary>
public enum Moves
{
    Null,Up,Down
}
