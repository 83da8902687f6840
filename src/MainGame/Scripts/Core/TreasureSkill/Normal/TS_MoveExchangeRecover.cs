/// <summary>
/// Each same-side move passes 1 to SetExchange_Battle and flashes. The preview path applies the
/// same 1 through SetExchange_BattlePreview. There, previewCurrentExchange is passed by ref, so the
/// call can write that field directly.
/// </summary>
public class TS_MoveExchangeRecover : TreasureSkill, IMove
{
    public void OnMove(ShipController shipController, int y)
    {
        if (!IsSameFlag(shipController))
        {
            return;
        }
        shipController.shipData.SetExchange_Battle(1);
        Blink();
    }

    public void OnMovePreview(ShipController shipController, int y)
    {
        if (!IsSameFlag(shipController))
        {
            return;
        }
        shipController.shipData.SetExchange_BattlePreview(ref shipController.previewCurrentExchange, 1);
        BlinkPreview();
    }

}
