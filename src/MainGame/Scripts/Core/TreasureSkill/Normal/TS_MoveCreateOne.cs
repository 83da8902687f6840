/// <summary>
/// Whenever a same-side ship moves, calls CreatePower(1) and flashes. A move preview calls
/// CreatePowerPreview(1) and BlinkPreview instead.
/// </summary>
public class TS_MoveCreateOne : TreasureSkill, IMove
{
    public void OnMove(ShipController shipController, int y)
    {
        if (IsSameFlag(shipController))
        {
            CreatePower(1);
            Blink();
        }
    }

    public void OnMovePreview(ShipController shipController, int y)
    {
        if (IsSameFlag(shipController))
        {
            CreatePowerPreview(1);
            BlinkPreview();
        }
    }
}
