/// <summary>
/// Once a same-side ship has moved this turn, num is 1, and each later move check for that ship
/// sets ShipMoveCell.freeMove. num returns to 0 at every player turn init. The preview pair works
/// the same way on numPreview.
/// </summary>
public class TS_MoveTwiceFree : TreasureSkill, IMoveCheck, IMove, IPlayerTurnInit
{
    public void OnMove(ShipController shipController, int y)
    {
        if (!IsSameFlag(shipController))
        {
            return;
        }
        num.Value = 1;
    }

    public void OnMovePreview(ShipController shipController, int y)
    {
        if (!IsSameFlag(shipController))
        {
            return;
        }
        numPreview.Value = 1;
    }

    public void OnMoveCheck(ShipController shipController)
    {
        if (!IsSameFlag(shipController))
        {
            return;
        }
        if(num.Value == 1)
        {
            ShipMoveCell.freeMove = true;
        }

    }

    public void OnMoveCheckPreview(ShipController shipController)
    {
        if (!IsSameFlag(shipController))
        {
            return;
        }
        if (numPreview.Value == 1)
        {
            ShipMoveCell.freeMove = true;
        }
    }

    public void OnPlayerTurnInit()
    {
        num.Value = 0;
    }
}
