/*
 * Offers a pick between two units, each drawn at random from args[0] and args[1]. Check does the
 * drawing and fails if either draw is empty. Do holds the event open, shows a choice panel with
 * both units, and ends the event when the panel's callback fires.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class OC_TwoSideChoice : OptionContent
{
	private UnitData unitData1;
	private UnitData unitData2;

    public override bool Check()
    {
		// Because the draws happen in Check, every call to Check rerolls both units.
		unitData1 = RandomTypes.RandomByShipUnitByRandomTypeByGenera(args[0]);
		unitData2 = RandomTypes.RandomByShipUnitByRandomTypeByGenera(args[1]);

		if (unitData1 == null || unitData2 == null)
        {
			return false;
        }

		return true;
	}

    public override void Do()
    {
		option.isHangUp = true;
		Singleton<UIManager>.Instance().ShowPanelForceNew<ChoicePanel>(FilePath.choicePanel, UI_Layer.Top, (panel) =>
		{
			List<ItemUnit> itemUnits = new List<ItemUnit>();
			itemUnits.Add(new ItemUnit(unitData1, ItemType.ShipUnit));
			itemUnits.Add(new ItemUnit(unitData2, ItemType.ShipUnit));
			panel.Init(itemUnits, 1, null, (cancel) => 
			{
				ToEventOver();
			});
		});
	}
}
