/// <summary>
/// Lets a same-side ship move for free when it has no moves left but still has exchange points, and
/// charges one exchange point for that move. The move check sets ShipMoveCell.freeMove and trigger
/// when currentMove is 0 and currentExchange is above 0. The following move then spends -1 exchange
/// only if ShipMoveCell reports it as free and trigger is still set.
/// </summary>
public class TS_MoveZeroByExchange : TreasureSkill, IMoveCheck, IMove
{
    /// <summary>
    /// Set by the latest move check, real or preview, and read by the next move. Both paths share
    /// this one flag.
    /// </summary>
    bool trigger;
    public void OnMove(ShipController shipController, int y)
    {
        if (!IsSameFlag(shipController))
        {
            return;
        }
        if (ShipMoveCell.IsFreeMove(y) && trigger)
        {
            shipController.shipData.SetExchange_Battle(-1);
            Blink();
        }
    }

    public void OnMovePreview(ShipController shipController, int y)
    {
        if (!IsSameFlag(shipController))
        {
            return;
        }
        if (ShipMoveCell.IsFreeMove(y) && trigger)
        {
            shipController.shipData.SetExchange_BattlePreview(ref shipController.previewCurrentExchange, -1);
            BlinkPreview();
        }
    }

    public void OnMoveCheck(ShipController shipController)
    {
        if (!IsSameFlag(shipController))
        {
            return;
        }
        trigger = false;
        // For example, currentMove 0 with currentExchange 2 triggers the free move, but
        // currentMove 1 or currentExchange 0 does not.
        if (shipController.shipData.currentMove == 0 && shipController.shipData.currentExchange > 0)
        {
            ShipMoveCell.freeMove = true;
            trigger = true;
        }

    }

    public void OnMoveCheckPreview(ShipController shipController)
    {
        if (!IsSameFlag(shipController))
        {
            return;
        }
        trigger = false;
        if (shipController.previewCurrentMove == 0 && shipController.shipData.currentExchange > 0)
        {
            ShipMoveCell.freeMove = true;
            trigger = true;
        }
    }

}
