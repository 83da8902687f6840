public class Skill_SetSlotSame : ShipUnitSkill, IPlayerTurnPreAfter, IRangeEffectUnit
{
	public void OnPlayerTurnPreAfter()
	{
		OnRangeEffectUnit(delegate (ShipUnitController unit)
		{
			if (unit.unitData.GetData().PowerSlot.Length == 0)
			{
				return;
			}
			foreach (ShipUnitSlot current in unit.unitSlots)
			{
				if (current.powerData != null)
				{
					unit.powerDataContainer.RemovePowerData(current.powerData);
				}
				foreach (PowerData current6 in new System.Collections.Generic.List<PowerData>(current.emptyDatas))
				{
					unit.powerDataContainer.RemovePowerData(current6);
				}
			}
			unit.unitSlots.Clear();
			foreach (ShipUnitSlot current2 in this.shipUnitController.unitSlots)
			{
				ShipUnitSlot shipUnitSlot = new ShipUnitSlot(current2.rare, unit);
				if (current2.powerData != null)
				{
					PowerData powerData = (PowerData)current2.powerData.Clone();
					shipUnitSlot.powerData = powerData;
					powerData.slot = shipUnitSlot;
					unit.powerDataContainer.powerDatas.Add(powerData);
					foreach (PowerData current3 in unit.powerDataContainer.powerDatas)
					{
						current3.shipUnitController = unit;
					}
				}
				foreach (PowerData current4 in current2.emptyDatas)
				{
					PowerData powerData2 = (PowerData)current4.Clone();
					shipUnitSlot.emptyDatas.Add(powerData2);
					powerData2.slot = shipUnitSlot;
					unit.powerDataContainer.powerDatas.Add(powerData2);
					foreach (PowerData current5 in unit.powerDataContainer.powerDatas)
					{
						current5.shipUnitController = unit;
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
