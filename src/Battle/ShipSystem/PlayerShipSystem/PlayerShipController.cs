/*
 * Runs the player's ship in battle on top of the shared ShipController. On setup it marks itself
 * as the player, keeps a copy of the starting grid cells, builds one static damage preview value
 * per grid row, starts the power core and subscribes to preview, move and shield events; OnDestroy
 * undoes the core and the subscriptions. ReplaceUnit swaps the data inside an existing unit
 * controller. ReplaceUnitPreview, CloneUnitTo and CloneUnitToPreview each load a new
 * PlayerShipUnitController from the unit resource and wire it into the cell, the controller lists,
 * the visuals and the equip VFX. Only the two preview methods also record the new unit in
 * shipUnitControllersAdd.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;


public class PlayerShipController : ShipController
{
	/// <summary>
	/// These are the copied starting cells from InitController, which ResetGrid puts back as the
	/// grid.
	/// </summary>
	ShipCell[] cells;
	public override void InitController(ShipData shipData)
	{
		// ReplaceUnit later passes this flag on to the unit visual refresh.
		playerflag = true;
		base.InitController(shipData);		
		//拷贝初始格子
		CloneGrid();

		//建立静态伤害预览数组
		for (int i = 0; i < shipData.grid.height; i++)
		{
			// The same DynamicValue instance goes into both lists, so a change made through one
			// list shows in the other. For example, a grid 4 rows high adds 4 shared values.
			var v = new DynamicValue<int>(0);
			staticDamagePreviews.Add(v);
			staticDamagePreviewsLines.Add(v);
		}
		
		Singleton<PowerManager>.Instance().InitCore();
		Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.previewStart, OnStartPreviewStart);
		Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.previewEndPre, OnStartPreviewOver);
		Singleton<EventCenter>.Instance().AddEventListener<ShipData, int>(EventName.moveChangeInBattle, MoveChangeEffect);
		Singleton<EventCenter>.Instance().AddEventListener<ShipData, int>(EventName.shieldHealed, ShieldAddEffect);
	}

	protected void CloneGrid()
	{
		cells = new ShipCell[shipData.grid.gridArray.Length];
		for (int i = 0; i < cells.Length; i++)
		{
			// The copy runs index for index, so cells[i] pairs with gridArray[i] and ResetGrid can
			// swap the whole array back.
			cells[i] = (ShipCell)shipData.grid.gridArray[i].Clone();
		}
	}

	public void ResetGrid()
	{
		// This calls the base teardown, not this class's override, so the power core and the event
		// subscriptions stay in place.
		base.OnDestroy();
		// The stored array itself becomes the grid, not a further copy of it.
		shipData.grid.gridArray = cells;
	}

	protected override void OnDestroy()
	{
		// The teardown order is the core first, then listeners on treasure skills and on the
		// current pilot's talent skills, then the four event subscriptions. Each subscription is
		// removed with the same event name and handler as its add in InitController.
		Singleton<PowerManager>.Instance().ClearCore();
		foreach (var m in Singleton<ItemManager>.Instance().treasures)
		{
			if (m.skill != null)
				m.skill.RemoveListener();
		}
		// Talent skill listeners are left alone when no pilot is set.
		if (Singleton<ShipDatasManager>.Instance().currentPilotData != null)
		{
			foreach (var talentSkill in Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills)
			{
				if (talentSkill != null)
				{
					talentSkill.RemoveListener();
				}
			}
		}
		Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.previewStart, OnStartPreviewStart);
		Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.previewEndPre, OnStartPreviewOver);
		Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(EventName.moveChangeInBattle, MoveChangeEffect);
		Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(EventName.shieldHealed, ShieldAddEffect);

	}
	/// <summary>
	/// An occupied cell keeps its unit's GameObject and controller, and only the data, skill, slots
	/// and visuals are swapped. An empty cell has the new unit equipped directly, ignoring limits.
	/// </summary>
	public ShipUnitController ReplaceUnit(UnitData replaceUnit, Vector2Int coor, bool keepBuff = true)
	{
		var cell = shipData.grid.GetContent(coor.x, coor.y);
		var unit = cell.shipUnitController;
		// The old skill's listeners are removed before AddSkill below replaces the skill, so the
		// old skill stops reacting to events.
		if (unit != null)
		{
			unit.skill.RemoveListener();
		}

		if (unit == null)
		{
			// The empty-cell path skips the rebuild steps below and reruns only OnInitProperty on
			// the newly equipped unit.
			cell.EquipShipUnitIgnoreLimit(replaceUnit);
			cell.shipUnitController.skill.OnInitProperty();
			return cell.shipUnitController;
		}

		// Only White power is taken off the old unit, and power of any other colour stays loaded.
		foreach (var p in unit.GetLoadedPowerData())
		{
			if (p.powerColor == PowerColor.White)
			{
				unit.RemoveSlotPower(p);
			}
		}
		// By default the buffs carry over to the new unit data, and passing keepBuff as false
		// clears them.
		if (!keepBuff)
		{
			unit.ClearBuff();
		}
		unit.unitData = replaceUnit;
		unit.AddSkill();
		// Both slot lists are emptied before InitShipUnitSlot, so the new unit's slots replace the
		// old ones instead of adding to them.
		unit.unitSlots.Clear();
		unit.unitSlotsChache.Clear();
		unit.InitShipUnitSlot();
		unit.shipUnitVisual.RefreshShipUnitVisual(unit, unit.shipController.playerflag);
		unit.skill.OnInitController(unit);
		unit.skill.OnInitProperty();
		// The cell and the controller end up pointing to the same UnitData object.
		cell.unitData = replaceUnit;

		cell.obj = unit.gameObject;
		ShipBaseVisual.EquiptVFX(cell);
		return unit;
	}

	public ShipUnitController ReplaceUnit(int ID, int LV, Vector2Int coor, bool keepBuff = true)
	{
		// A new UnitData is built from the ID and level, and the work is passed to the overload
		// above.
		var unitData = new UnitData(ID, LV);
		return ReplaceUnit(unitData, coor, keepBuff);
	}

	/// <summary>
	/// Any current unit is taken out with RemoveUnitPreview, and a fresh controller is built for
	/// the new ID and level.
	/// </summary>
	public ShipUnitController ReplaceUnitPreview(int ID, int LV, Vector2Int coor)
	{
		var cell = shipData.grid.GetContent(coor.x, coor.y);
		var unit = cell.shipUnitController;
		if (unit != null)
		{
			RemoveUnitPreview(unit);
		}
		var obj = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.shipUnitResources);
		obj.transform.SetParent(this.transform.GetChild(1));
		// The position is the cell coordinate plus the grid's cell-centre offset. For example,
		// coordinate (2,3) with offset (0.5,0.5) gives (2.5,3.5).
		ShipBaseVisual.SetShipCellLocalTransform(obj, shipData, cell.coor.x * 1f + cell.GetGrid().cellSizeCenterOffset.x, cell.coor.y * 1f + cell.GetGrid().cellSizeCenterOffset.y);
		var shipUnitController = obj.AddComponent<PlayerShipUnitController>();
		shipUnitController.unitData = new UnitData(ID, LV);
		cell.unitData = shipUnitController.unitData;
		shipUnitController.InitRef(this, cell);
		// The unit tag comes from the Type column of the new unit's table row.
		shipUnitController.shipUnitTag = (ShipUnitTag)shipUnitController.unitData.GetData().Type;
		shipUnitController.AddSkill();
		shipUnitController.skill.OnInitController(shipUnitController);
		// A new, empty power container is made here, whereas the clone methods clone the source
		// unit's container.
		shipUnitController.powerDataContainer = new PowerDataContainer(shipUnitController);
		shipUnitController.powerDataContainer.InitListener();
		shipUnitController.InitShipUnitSlot();

		// The unit is listed in shipUnitControllersAdd as well as in shipUnitControllers below, as
		// in CloneUnitToPreview. CloneUnitTo adds to shipUnitControllers only.
		shipUnitControllersAdd.Add(shipUnitController);

		cell.unitData = shipUnitController.unitData;
		cell.obj = shipUnitController.gameObject;
		cell.shipUnitController = shipUnitController;
		shipUnitController.shipCell = cell;
		shipUnitControllers.Add(shipUnitController);
		shipUnitController.shipUnitVisual.InitShipUnitVisual(shipUnitController);
		shipUnitController.skill.OnInitProperty();
		// Units on an exchange ship controller also get the exchange visual setup.
		if (shipUnitController.shipController is PlayerExchangeShipController)
		{
			shipUnitController.shipUnitVisual.InitExchange();
		}
		shipUnitController.AddListener();
		foreach (var buff in shipUnitController.buffs)
		{
			buff.CreateExhibitController();
		}
		(shipUnitController.shipController as PlayerShipController).shipVisual.AddChangeCellListener(cell);
		// The new unit's button is left non-interactable, unlike in the other methods here.
		shipUnitController.shipUnitVisual.buttonExtension.interactable = false;
		ShipBaseVisual.EquiptVFX(cell);
		return shipUnitController;
	}

	/// <summary>
	/// Any unit already on the target cell is taken out with RemoveUnit before the copy is built.
	/// The new slots copy each source slot's rarity and take its powerData directly, with no Clone,
	/// while the power container is cloned.
	/// </summary>
	public virtual ShipUnitController CloneUnitTo(ShipUnitController shipUnitController, Vector2Int coor)
	{	
		var cell = shipData.grid.GetContent(coor.x, coor.y);
		var unit = cell.shipUnitController;
		if (unit != null)
		{
			RemoveUnit(unit);
		}
		var obj = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.shipUnitResources);
		obj.transform.SetParent(this.transform.GetChild(1));
		ShipBaseVisual.SetShipCellLocalTransform(obj, shipData, cell.coor.x * 1f + cell.GetGrid().cellSizeCenterOffset.x, cell.coor.y * 1f + cell.GetGrid().cellSizeCenterOffset.y);
		var shipUnitControllerC = obj.AddComponent<PlayerShipUnitController>();
		shipUnitControllerC.InitRef(this, cell);
		shipUnitControllerC.gameObject.name = "Copy";
		shipUnitControllerC.unitData = (UnitData)shipUnitController.unitData.Clone();
		shipUnitControllerC.AddSkill();
		shipUnitControllerC.skill.OnInitController(shipUnitControllerC);
		// The source skill's values are copied in after the new skill has been initialized.
		shipUnitControllerC.skill.CopyValue(shipUnitController.skill);
		foreach (var len in shipUnitController.unitSlots)
		{
			var newSlot = new ShipUnitSlot(len.rare, shipUnitControllerC);
			newSlot.powerData = len.powerData;
			shipUnitControllerC.unitSlots.Add(newSlot);
		}
		foreach (var len in shipUnitController.unitSlotsChache)
		{
			var newSlot = new ShipUnitSlot(len.rare, shipUnitControllerC);
			newSlot.powerData = len.powerData;
			shipUnitControllerC.unitSlotsChache.Add(newSlot);
		}
		shipUnitControllerC.powerDataContainer = shipUnitController.powerDataContainer.Clone(shipUnitControllerC);
		// The cloned container is pointed at the new unit explicitly.
		shipUnitControllerC.powerDataContainer.shipUnitController = shipUnitControllerC;
		// Active buffs, add-previews and remove-previews are each copied onto the new unit.
		foreach (var buff in shipUnitController.buffs)
		{
			shipUnitControllerC.CopyBuff<Buff>(buff);
		}
		foreach (var buff in shipUnitController.buffAddPreviews)
		{
			shipUnitControllerC.CopyBuffAddPreview<Buff>(buff);
		}
		foreach (var buff in shipUnitController.buffRemovePreviews)
		{
			shipUnitControllerC.CopyBuffRemovePreview<Buff>(buff);
		}
		shipUnitControllerC.AddListener();
		cell.unitData = shipUnitControllerC.unitData;
		cell.obj = shipUnitControllerC.gameObject;
		cell.shipUnitController = shipUnitControllerC;
		shipUnitControllerC.shipCell = cell;
		shipUnitControllers.Add(shipUnitControllerC);
		shipUnitControllerC.shipUnitVisual.InitShipUnitVisual(shipUnitControllerC);
		// Exhibit controllers are created only after the unit visual exists.
		foreach (var buff in shipUnitControllerC.buffs)
		{
			buff.CreateExhibitController();
		}
		ShipBaseVisual.EquiptVFX(cell);
		return shipUnitControllerC;
	}

	/// <summary>
	/// This differs from CloneUnitTo in several ways. An empty target cell has its visual
	/// destroyed, each slot's power data is cloned, the slot cache is filled only while previewing,
	/// and the cell is marked Equipped.
	/// </summary>
	public virtual ShipUnitController CloneUnitToPreview(ShipUnitController shipUnitController, Vector2Int coor)
	{
		var cell = shipData.grid.GetContent(coor.x, coor.y);
		var unit = cell.shipUnitController;
		// An occupied cell has its unit taken out with RemoveUnitPreview. An empty cell has its
		// cell visual destroyed, so the new unit object takes its place.
		if (unit != null) {RemoveUnitPreview(unit);}
		else
		{
			shipVisual.DestroyCell(cell);
		}
		var obj = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.shipUnitResources);
		obj.transform.SetParent(this.transform.GetChild(1));
		ShipBaseVisual.SetShipCellLocalTransform(obj, shipData, cell.coor.x * 1f + cell.GetGrid().cellSizeCenterOffset.x, cell.coor.y * 1f + cell.GetGrid().cellSizeCenterOffset.y);
		var shipUnitControllerC = obj.AddComponent<PlayerShipUnitController>();
		shipUnitControllerC.InitRef(this, cell);
		shipUnitControllerC.gameObject.name = "Copy";
		shipUnitControllerC.unitData = (UnitData)shipUnitController.unitData.Clone();
		shipUnitControllerC.shipUnitTag = (ShipUnitTag)shipUnitControllerC.unitData.GetData().Type;
		shipUnitControllerC.AddSkill();
		shipUnitControllerC.skill.OnInitController(shipUnitControllerC);
		shipUnitControllerC.skill.CopyValue(shipUnitController.skill);
		shipUnitControllerC.powerDataContainer = shipUnitController.powerDataContainer.Clone(shipUnitControllerC);
		shipUnitControllerC.powerDataContainer.shipUnitController = shipUnitControllerC;
		foreach (var len in shipUnitController.unitSlots)
		{
			var newSlot = new ShipUnitSlot(len.rare, shipUnitControllerC);
			// Each cloned PowerData, whether the loaded one or an entry of emptyDatas, is pointed
			// back at its new slot and added to powerDatas. For example, a slot with one loaded
			// power and two empty entries adds three items.
			if (len.powerData != null)
			{
				var pd = (PowerData)len.powerData.Clone();
				newSlot.powerData = pd;
				pd.slot = newSlot;
				shipUnitControllerC.powerDataContainer.powerDatas.Add(pd);
			}
			foreach (var p in len.emptyDatas)
			{
				var pd = (PowerData)p.Clone();
				newSlot.emptyDatas.Add(pd);
				pd.slot = newSlot;
				shipUnitControllerC.powerDataContainer.powerDatas.Add(pd);
			}
			shipUnitControllerC.unitSlots.Add(newSlot);
		}
		// While previewing, the cache holds the very same slot objects as unitSlots, not copies of
		// them.
		if(Singleton<PreviewManager>.Instance().isPreviewing)
		{
			foreach (var len in shipUnitControllerC.unitSlots)
			{
				shipUnitControllerC.unitSlotsChache.Add(len);
			}
		}

		foreach (var buff in shipUnitController.buffs)
		{
			shipUnitControllerC.CopyBuff<Buff>(buff);
		}
		foreach (var buff in shipUnitController.buffAddPreviews)
		{
			shipUnitControllerC.CopyBuffAddPreview<Buff>(buff);
		}
		foreach (var buff in shipUnitController.buffRemovePreviews)
		{
			shipUnitControllerC.CopyBuffRemovePreview<Buff>(buff);
		}
		shipUnitControllersAdd.Add(shipUnitControllerC);
		cell.unitData = shipUnitControllerC.unitData;
		cell.obj = shipUnitControllerC.gameObject;
		cell.shipUnitController = shipUnitControllerC;
		shipUnitControllerC.shipCell = cell;
		// The target cell is marked Equipped here, which CloneUnitTo does not do.
		shipUnitControllerC.shipCell.shipCellStatus = ShipCellStatus.Equipped;
		shipUnitControllers.Add(shipUnitControllerC);
		shipUnitControllerC.shipUnitVisual.InitShipUnitVisual(shipUnitControllerC);
		if (shipUnitControllerC.shipController is PlayerExchangeShipController)
		{
			shipUnitControllerC.shipUnitVisual.InitExchange();
		}
		shipUnitControllerC.AddListener();
		foreach (var buff in shipUnitControllerC.buffs)
		{
			buff.CreateExhibitController();
		}
		(shipUnitControllerC.shipController as PlayerShipController).shipVisual.AddChangeCellListener(cell);
		ShipBaseVisual.EquiptVFX(cell);
		return shipUnitControllerC;
	}

}
