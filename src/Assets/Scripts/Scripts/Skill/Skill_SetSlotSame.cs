/// <summary>
/// At the player-turn pre-after event, copies this unit's slot layout onto the unit in the left
/// direction. The target's slots and their power data are removed first. Then each source slot is
/// rebuilt on the target with cloned power and empty data, and the target's slot visuals are
/// refreshed.
/// </summary>
public class Skill_SetSlotSame : ShipUnitSkill, IPlayerTurnPreAfter, IRangeEffectUnit
{
	public void OnPlayerTurnPreAfter()
	{
		OnRangeEffectUnit(delegate (ShipUnitController unit)
		{
			// A target with no configured PowerSlot entries is left unchanged.
			if (unit.unitData.GetData().PowerSlot.Length == 0)
			{
				return;
			}
			foreach (ShipUnitSlot slot in unit.unitSlots)
			{
				if (slot.powerData != null)
				{
					// Filled and empty entries both leave the container before the slot list is
					// cleared; otherwise they would stay in powerDataContainer with no slot in
					// unitSlots.
					unit.powerDataContainer.RemovePowerData(slot.powerData);
				}
				foreach (PowerData emptyData in slot.emptyDatas)
				{
					unit.powerDataContainer.RemovePowerData(emptyData);
				}
			}
			unit.unitSlots.Clear();
			foreach (ShipUnitSlot sourceSlot in this.shipUnitController.unitSlots)
			{
				ShipUnitSlot shipUnitSlot = new ShipUnitSlot(sourceSlot.rare, unit);
				if (sourceSlot.powerData != null)
				{
					// Each clone is linked both ways with the new slot and registered in the
					// target's container.
					PowerData powerData = (PowerData)sourceSlot.powerData.Clone();
					shipUnitSlot.powerData = powerData;
					powerData.slot = shipUnitSlot;
					unit.powerDataContainer.powerDatas.Add(powerData);
					// Every entry in the container is reassigned to the target unit, not only the
					// new one, so each clone's owner becomes the target.
					foreach (PowerData data in unit.powerDataContainer.powerDatas)
					{
						data.shipUnitController = unit;
					}
				}
				foreach (PowerData sourceEmptyData in sourceSlot.emptyDatas)
				{
					PowerData emptyDataCopy = (PowerData)sourceEmptyData.Clone();
					shipUnitSlot.emptyDatas.Add(emptyDataCopy);
					emptyDataCopy.slot = shipUnitSlot;
					unit.powerDataContainer.powerDatas.Add(emptyDataCopy);
					foreach (PowerData data in unit.powerDataContainer.powerDatas)
					{
						data.shipUnitController = unit;
					}
				}
				unit.unitSlots.Add(shipUnitSlot);
			}
			unit.shipUnitVisual.RefreshSlots();
		});
		SkillTextFlow();
	}

	public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
	{
		GetDirUnitsAction(delegate (ShipUnitController unit)
		{
			action(unit);
		}, ShipUnitTag.NoLimit, new UnityEngine.Vector2Int[]
		{
			UnityEngine.Vector2Int.left
		});
	}
}
