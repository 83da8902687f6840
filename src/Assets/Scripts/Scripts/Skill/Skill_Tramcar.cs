/// <summary>
/// Moves this unit to follow opposing loads. When a unit for which IsSameFlag is false loads power,
/// that unit's column is mirrored across its grid. If the mirrored column equals this unit's
/// column, this unit swaps with the cell at that column and the row from
/// GetCoorYByOppositeController. The preview teleports instead, and OnPreviewEnd teleports back to
/// the coordinate saved in OnPreviewStart.
/// </summary>
public class Skill_Tramcar : ShipUnitSkill, IPowerLoadedAfter, IPreviewEnd, IPreviewStart, IRangeEffectSelfCell
{
	private UnityEngine.Vector2Int initCoor;

	public void OnPowerLoadedAfter(PowerData powerData)
	{
		if (IsSameFlag(powerData.shipUnitController))
		{
			return;
		}
		// Mirrors the loader's column: with a grid width of 6, a loader at x 1 maps to 6 - 1 - 1 =
		// 4.
		int num = powerData.shipUnitController.shipData.grid.width - 1 - powerData.shipUnitController.coor.x;
		if (num != this.shipUnitController.coor.x)
		{
			return;
		}
		int y = GetCoorYByOppositeController(powerData.shipUnitController);
		ShipCell shipCell = GetShipCell(num, y);
		if (shipCell == null)
		{
			return;
		}
		this.shipController.Exchange(this.shipUnitController.coor, shipCell.coor);
	}

	public void OnPowerLoadedAfterPreview(PowerData powerData)
	{
		if (IsSameFlag(powerData.shipUnitController))
		{
			return;
		}
		int num = powerData.shipUnitController.shipData.grid.width - 1 - powerData.shipUnitController.coor.x;
		if (num != this.shipUnitController.coor.x)
		{
			return;
		}
		int y = GetCoorYByOppositeController(powerData.shipUnitController);
		ShipCell shipCell = GetShipCell(num, y);
		if (shipCell == null)
		{
			return;
		}
		(this.shipController as EnemyShipController).StartTeleportForce(this.shipUnitController.shipCell.coor, shipCell.coor);
	}

	public void OnPreviewEnd()
	{
		(this.shipController as EnemyShipController).StartTeleportForce(this.shipUnitController.shipCell.coor, this.initCoor);
	}

	/// <summary>
	/// This must run before any preview move, so OnPreviewEnd has the position from before the
	/// preview to return to.
	/// </summary>
	public void OnPreviewStart(ShipUnitController shipUnitController)
	{
		this.initCoor = this.shipUnitController.coor;
	}

	public void OnRangeEffectSelfCell(System.Action<ShipCell> action)
	{
		// Highlights the opposite ship's column mirrored from this unit's own column.
		foreach (ShipCell current in OppositeShip().shipData.GetShipCellsByVerticle(this.shipUnitController.shipData.grid.width - 1 - this.shipUnitController.coor.x))
		{
			action(current);
		}
    }


}
