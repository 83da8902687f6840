/// <summary>
/// Laser outcomes: nill 0, equal 1, win 2, lose 3, unlike ResultStatus ordering.
/// </summary>
public enum LaserStatus
{
    nill, equal, win, lose
}
