/*
 * Offers one random rare unit taken from a shared pool. Choosing it gives that unit plus treasure
 * 4008 and records the unit's ID under key 1720. The pool is static, so every instance removes
 * units from the same list until it is empty and then refilled.
 */
using System.Collections.Generic;
using UnityEngine;
using Lean.Localization;

public class OC_TryUnit_1720 : OptionContent
{
	/// <summary>
	/// Shared by every instance, and each option init removes one entry from it.
	/// </summary>
	static List<UnitData> purples;

	UnitData unitData;

	public override bool Check()
	{
		if (unitData != null)
		{
			return true;
		}

		option.isHide = true;
		return false;
	}

	public void InitPurples()
	{
		// Asks for three rare units when the pool is missing or used up, so a refill happens only
		// after three inits.
		if (purples == null || (purples != null && purples.Count == 0))
		{
			purples = RandomTypes.RandomByShipUnitsByRandomType(3, RandomRareLimit.OnlyRare_3);
		}
	}

	public override void OnOptionInit(ref string des)
	{
		InitPurples();

		// If the refill produced no units, the option is hidden.
		if (purples.Count == 0)
		{
			option.isHide = true;
			return;
		}

		Utils.UtilsClass.ShuffleList(purples);
		unitData = purples[0];
		purples.RemoveAt(0);

		if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name), RareColor.GetColorByRare(unitData.GetData().Rare)))
		{
			SignItemInfo(new ItemUnit(unitData, ItemType.ShipUnit));
		}
	}

	public override void Do()
	{
		Singleton<ItemManager>.Instance().AddItem(unitData);
		Singleton<ItemManager>.Instance().AddTreasure(4008);
		SetDicListValueGlobal(1720, unitData.GetData().ID);
		// Clearing unitData makes Check hide the option and fail afterwards, so the reward cannot
		// be taken twice.
		unitData = null;
	}
}
