/*
 * Lets the player drag one cell of their own ship onto another to swap them, with a live preview.
 * StartTeleport records the start cell and its coordinate in the shared PreviewManager singleton.
 * Entering another friendly cell while dragging swaps the grid slots, object positions and
 * coordinates of the two cells, and TeleportPreviewOver swaps them back. TeleportEnd either keeps
 * the swapped layout and fires the exchange events, or reverts it. TeleportClear resets the shared
 * exchange state in both cases, and OnDestroy calls it too.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Utils;

public class PlayerExchangeShipController : PlayerShipController
{
    public ExchangeCell exchangeCell;

    /// <summary>
    /// Set when a preview is applied or reverted, and consumed by the next LateUpdate, which
    /// reselects the start cell's button after the swap.
    /// </summary>
    bool teleport = false;
    public override void SetShipVisual()
    {
        shipVisual = new ShipExchangeVisual(this, shipData);
        (shipVisual as ShipExchangeVisual).shipMod.InitLaser(this);
    }
    /// <summary>
    /// 开始传送
    /// </summary>
    public void StartTeleport(ShipCell startCell)
    {
        //传送模式
        Singleton<PreviewManager>.Instance().isExchanging = true;
        Singleton<PreviewManager>.Instance().startCell = startCell;
        // The coordinate is copied because previews rewrite startCell.coor. When the two differ, a
        // preview is currently applied.
        Singleton<PreviewManager>.Instance().startCoor = startCell.coor;

        //隐藏提示
        Singleton<UIManager>.Instance().HidePanel(FilePath.shipTipsPanel);
    }
    /// <summary>
    /// 传送预览检查
    /// </summary>
    public bool TeleportPreviewCheck(ShipCell targetCell)
    {
        if (!Singleton<PreviewManager>.Instance().isExchanging)
        {
            return false;
        }
        // A preview onto the dragged cell itself is refused.
        if (Singleton<PreviewManager>.Instance().startCell == targetCell)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 传送预览
    /// </summary>
    /// <param name="targetCell"></param>
    public void TeleportPreview(ShipCell targetCell)
    {
        //先结束上一个预览
        TeleportPreviewOver();
        // 预览
        TeleportPreview(Singleton<PreviewManager>.Instance().startCoor, targetCell.coor);
        // Flags LateUpdate to restore the UI selection to the start cell. The pre-preview event is
        // fired before the preview event.
        teleport = true;
        Singleton<EventCenter>.Instance().EventTrigger(EventName.exchangePrePreview, Singleton<PreviewManager>.Instance().startCell, targetCell);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.exchangePreview, Singleton<PreviewManager>.Instance().startCell, targetCell);
    }
    private void LateUpdate()
    {

        if (teleport)
        {
            teleport = false;
            // The start cell may already have been cleared by TeleportClear, or may hold no unit
            // controller, so both are checked.
            if (Singleton<PreviewManager>.Instance().startCell != null && Singleton<PreviewManager>.Instance().startCell.shipUnitController)
            {
                Singleton<UIControllerManager>.Instance().ReselectSelectable(
                    Singleton<PreviewManager>.Instance().startCell.shipUnitController.shipUnitVisual.buttonExtension);
            }
        }
    }
    /// <summary>
    /// 传送预览结束
    /// </summary>
    public void TeleportPreviewOver()
    {
        // The swap is its own inverse. For example, a start cell at (1,2) previewed onto (3,0) has
        // coor (3,0), and swapping (3,0) with (1,2) restores both cells. If nothing was moved,
        // this does nothing.
        if (Singleton<PreviewManager>.Instance().startCell.coor != Singleton<PreviewManager>.Instance().startCoor)
        {
            TeleportPreview(Singleton<PreviewManager>.Instance().startCell.coor, Singleton<PreviewManager>.Instance().startCoor);
        }
    }
    /// <summary>
    /// 传送预览数据交换
    /// </summary>
    /// <param name="coor"></param>
    /// <param name="targetCoor"></param>
    private void TeleportPreview(Vector2Int coor, Vector2Int targetCoor)
    {
        var startCell = shipData.grid.GetContent(coor.x, coor.y);
        var targetCell = shipData.grid.GetContent(targetCoor.x, targetCoor.y);

        var targetWorldPos1 = shipData.grid.GetWorldPosition(startCell.coor.x, startCell.coor.y) + Define.halfCell;
        var targetWorldPos2 = shipData.grid.GetWorldPosition(targetCell.coor.x, targetCell.coor.y) + Define.halfCell;

        // Each cell's object is moved to the other cell's world position plus Define.halfCell.
        // Cells without an object are skipped.
        if (startCell.obj != null)
        {
            startCell.obj.transform.position = targetWorldPos2;
        }
        if (targetCell.obj != null)
        {
            targetCell.obj.transform.position = targetWorldPos1;
        }

        // The array slots are swapped while the coordinates are still the old ones, because
        // GetIndex reads them. Swapping coor first would write both cells into the wrong slots.
        shipData.grid.gridArray[shipData.grid.GetIndex(startCell.coor.x, startCell.coor.y)] = targetCell;
        shipData.grid.gridArray[shipData.grid.GetIndex(targetCell.coor.x, targetCell.coor.y)] = startCell;

        // The coordinates are swapped last, so each cell's coor matches the array slot it now
        // occupies.
        var temp = startCell.coor;
        startCell.coor = targetCell.coor;
        targetCell.coor = temp;
    }
    /// <summary>
    /// 传送完毕
    /// </summary>
    /// <returns></returns>
    public bool TeleportEnd()
    {
        // Returns true only when the swap is committed. Every failing case after this check also
        // reverts any applied preview and clears the exchange state.
        if (!Singleton<PreviewManager>.Instance().isExchanging || Singleton<PreviewManager>.Instance().startCell == null)
        {
            return false;
        }
        // Outside the player's turn, the preview is reverted and no exchange happens.
        if (Singleton<BattleManager>.Instance().turnStatus != global::TurnStatus.PlayerTurn)
        {
            TeleportPreviewOver();
            TeleportClear();
            return false;
        }
        // No preview is applied, so there is nothing to revert, only state to clear.
        if (Singleton<PreviewManager>.Instance().startCell.coor == Singleton<PreviewManager>.Instance().startCoor)
        {
            TeleportClear();
            return false;
        }
        // enterCell is nulled when the pointer leaves the start cell or returns to the start
        // coordinate, so releasing there cancels.
        if (Singleton<PreviewManager>.Instance().enterCell == null)
        {
            TeleportPreviewOver();
            TeleportClear();
            return false;
        }
        // After a preview, the dragged start cell sits under the target position. A mouse or touch
        // release must therefore be over that cell. Other devices skip this check.
        if (Singleton<UIControllerManager>.Instance().lastDevice is Mouse)
        {
            var mousePos = Singleton<UIManager>.Instance().mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue());
            if (shipData.grid.GetContent(mousePos) != Singleton<PreviewManager>.Instance().startCell)
            {
                TeleportPreviewOver();
                TeleportClear();
                return false;
            }
        }
        else if (Singleton<UIControllerManager>.Instance().lastDevice is Touchscreen)
        {
            var mousePos = Singleton<UIManager>.Instance().mainCamera.ScreenToWorldPoint(Pointer.current.position.ReadValue());
            if (shipData.grid.GetContent(mousePos) != Singleton<PreviewManager>.Instance().startCell)
            {
                TeleportPreviewOver();
                TeleportClear();
                return false;
            }
        }
        // The cell now at the original coordinate is the target that the preview swapped in. The
        // grid is left as previewed, so the commit keeps that layout.
        var tempCell = shipData.grid.GetContent(Singleton<PreviewManager>.Instance().startCoor.x, Singleton<PreviewManager>.Instance().startCoor.y);
        var startCell = Singleton<PreviewManager>.Instance().startCell;
        var targetCell = tempCell;
        // exchangePre fires while the exchange state is still set. exchange fires after
        // TeleportClear, so its listeners see isExchanging false and startCell null.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.exchangePre, startCell, targetCell);

        if (tempCell.obj != null)
        {
            Singleton<UIManager>.Instance().VFXUIEffect("UI_Exchange", tempCell.obj.transform.position);
        }
        if (Singleton<PreviewManager>.Instance().startCell.obj != null)
        {
            Singleton<UIManager>.Instance().VFXUIEffect("UI_Exchange", Singleton<PreviewManager>.Instance().startCell.obj.transform.position);
        }
        TeleportClear();
        Singleton<EventCenter>.Instance().EventTrigger(EventName.exchange, startCell, targetCell);
        return true;
    }
    /// <summary>
    /// 清理传送记录
    /// </summary>
    public void TeleportClear()
    {
        //结束传送模式
        if (Singleton<PreviewManager>.Instance().isPreviewing)
        {
            Singleton<PreviewManager>.Instance().EndPreview();
        }
        // startCoor is not reset. It is overwritten by the next StartTeleport.
        Singleton<PreviewManager>.Instance().isExchanging = false;
        Singleton<PreviewManager>.Instance().startCell = null;
        Singleton<PreviewManager>.Instance().enterCell = null;
    }

    public void TeleportPointerEnterShipCell(ShipCell shipCell)
    {
        // Only cells of the player's own ship take part in an exchange.
        if (shipCell.shipData is EnemyShipData)
        {
            return;
        }
        if (!Singleton<DragManager>.Instance().isDragging || !Singleton<PreviewManager>.Instance().isExchanging)
        {
            return;
        }
        if (TeleportPreviewCheck(shipCell))
        {
            bool samePos = false;
            // A cell whose coor equals startCoor sits at the drag's origin. Entering it only
            // reverts the current preview.
            if (shipCell.coor == Singleton<PreviewManager>.Instance().startCoor)
            {
                samePos = true;
            }
            if (Singleton<PreviewManager>.Instance().isPreviewing)
            {
                //重置上一个预览
                TeleportPreviewOver();
                // After the revert, LateUpdate must reselect the start cell's button.
                teleport = true;
                Singleton<PreviewManager>.Instance().EndPreview();
            }
            if (samePos)
            {
                // With enterCell null, a release here makes TeleportEnd clear without swapping,
                // since the layout is already restored.
                Singleton<PreviewManager>.Instance().enterCell = null;
                return;
            }
            // enterCell is recorded inside the callback, before the new preview is applied.
            Singleton<PreviewManager>.Instance().StartPreview(() =>
            {
                //开启新预览
                Singleton<PreviewManager>.Instance().enterCell = shipCell;
                exchangeCell.OnExchangePreview();
                TeleportPreview(shipCell);
            });
        }
    }
    public void TeleportPointerExitShipCell(ShipCell shipCell)
    {
        if (shipCell.shipData is EnemyShipData)
        {
            return;
        }
        if (Singleton<PreviewManager>.Instance().isExchanging)
        {
            // The start cell moves with the pointer during a preview, so leaving it means the
            // release would fall outside and must cancel.
            if (shipCell == Singleton<PreviewManager>.Instance().startCell)
            {
                Singleton<PreviewManager>.Instance().enterCell = null;
            }
        }
    }
    public override void InitController(ShipData shipData)
    {
        base.InitController(shipData);
        // This subscription is removed again in OnDestroy.
        Singleton<UIManager>.Instance().input.actions["Cancel"].performed += Cancel;
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        Singleton<UIManager>.Instance().input.actions["Cancel"].performed -= Cancel;
        TeleportClear();
    }
    void Cancel(InputAction.CallbackContext callbackContext)
    {
        // A Cancel coming from a control whose display name equals RareColor.esc is ignored here.
        // Other cancel controls drop the drag during an exchange.
        if (callbackContext.control.displayName == RareColor.esc)
        {
            return;
        }
        if (Singleton<PreviewManager>.Instance().isExchanging)
        {
            Singleton<DragManager>.Instance().CancelSelectAndRemoved();
        }
    }
}
