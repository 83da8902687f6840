/*
 * After base setup, registers the unit with its enemy ship's AISequence using the cell asset's AI
 * powers, order and loadPreview. A cell without an asset is not registered.
 */
using UnityEngine;

/// <summary>
/// 敌方单位控制类，用于处理优先级事物
/// </summary>
public class EnemyShipUnitController : ShipUnitController
{
    public override void InitShipUnit(ShipBaseController shipController, ShipCell shipCell)
    {
        base.InitShipUnit(shipController, shipCell);
        var cellAsset = shipCell.shipCellAsset;
        if (cellAsset != null)
        {
            (shipController as EnemyShipController).AISequence.AddAISequence(this, new AIProcess((cellAsset as EnemyShipCellAsset).AIPowers, (cellAsset as EnemyShipCellAsset).AIOrder,(cellAsset as EnemyShipCellAsset).loadPreview));
        }
    }
}
