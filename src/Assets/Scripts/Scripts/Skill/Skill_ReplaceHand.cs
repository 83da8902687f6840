/// <summary>
/// A two-step use. On a player ship it lists the adjacent Support units in a ShipDirPanel. Picking
/// one replaces it with a random Support unit from the wanted pool, at this unit's level. OnUse
/// only shows skill text, and the cooldown is applied in Do once a target is chosen.
/// </summary>
public class Skill_ReplaceHand : ShipUnitSkill, ITwoStepUse, IUse, IRangeEffectUnit
{
	public bool OnTwoStepUse()
	{
		if (this.shipUnitController is PlayerShipUnitController)
		{
			System.Collections.Generic.List<ShipUnitController> aroundUnitsByTag = GetAroundUnitsByTag(ShipUnitTag.Support);
			// With no adjacent Support unit the step reports false. Controllers that are not
			// player units skip the panel and report true.
			if (aroundUnitsByTag.Count == 0)
			{
				return false;
			}
			Singleton<UIManager>.Instance().ShowPanel<ShipDirPanel>(FilePath.shipDirPanel, UI_Layer.Middle, new UnityEngine.Events.UnityAction<ShipDirPanel>(delegate (ShipDirPanel panel)
			{
				// Do is passed as the selection callback, and the single-argument OnUsePreview as
				// the panel's preview callback.
				panel.Init(aroundUnitsByTag, new UnityEngine.Events.UnityAction<ShipUnitController>(this.Do), new UnityEngine.Events.UnityAction<ShipUnitController>(this.OnUsePreview));
			}), false);
		}
		return true;
	}

	public void OnUse()
	{
		SkillTextFlow();
	}

	private void Do(ShipUnitController target)
	{
		OnUseCD();
		// The replacement takes this unit's level and the target's coordinate. The panel is hidden
		// only after the replacement has been made.
		Tool.Database.DataShipUnit dataShipUnitByTagByNotGenera = RandomTypes.GetDataShipUnitByTagByNotGenera(Singleton<WantedManager>.Instance().wantedProcess.shipUnitPool, ShipUnitTag.Support, 11, null);
		(this.shipController as PlayerShipController).ReplaceUnit(dataShipUnitByTagByNotGenera.ID, this.shipUnitController.unitData.GetData().Lv, target.coor, false);
		Singleton<UIManager>.Instance().HidePanel(FilePath.shipDirPanel);
	}

	public void OnUsePreview(ShipUnitController target)
	{
		OnUseCDPreview();
	}

	public void OnUsePreview()
	{
	}

	public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
	{
		GetAroundUnitsAction(delegate (ShipUnitController unit)
		{
			action(unit);
		}, ShipUnitTag.Support);
	}
}
