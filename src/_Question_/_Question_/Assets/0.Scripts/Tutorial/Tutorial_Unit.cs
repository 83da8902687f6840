/*
 * Tutorial step that plants a fake bounty cell in the bounty panel and shows its hint when an item
 * unit arrives. A click swaps the hint for the tips, and the step finishes once that unit is
 * equipped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Tutorial_Unit : TutorialBasePanel
{
	public GameObject content;
	public BountyBaseCell fake;
	BountyPanel bountyPanel;
	public override void Init(Tutorial tutorial)
	{
		base.Init(tutorial);
		content.gameObject.SetActive(false);
		tips.gameObject.SetActive(false);
		bountyPanel = UIManager.Instance().GetPanel<BountyPanel>(FilePath.bountyPanel);
		// fake stays in bountyCells until CheckEquipt removes it.
		bountyPanel.bountyCells.Add(fake);
	}

	protected override void OnClick(string btnName)
	{
		content.gameObject.SetActive(false);
		tips.gameObject.SetActive(true);
	}
	public override void Show()
	{
		base.Show();
		EventCenter.Instance().AddEventListener<UnitData>(EventName.addItem, SetActive);
		EventCenter.Instance().AddEventListener(EventName.equiptUnit, CheckEquipt);
	}
	public override void Hide()
	{
		base.Hide();
		EventCenter.Instance().RemoveEventListener<UnitData>(EventName.addItem, SetActive);
		EventCenter.Instance().RemoveEventListener(EventName.equiptUnit, CheckEquipt);
	}

	UnitData unit;
	void SetActive(UnitData unitData)
	{
		unit = unitData;
		content.gameObject.SetActive(true);
		ReselectCurrentActive();
	}
	void CheckEquipt()
	{
		// Nothing happens until addItem has stored a unit; after that, each equiptUnit event
		// rechecks that stored unit.
		if (unit != null)
		{
			if (UnitData.IsEquipted(unit))
			{
				// The fake is removed before CheckBountyOver(true) runs, so that check sees only
				// the real cells.
				bountyPanel.bountyCells.Remove(fake);
				bountyPanel.CheckBountyOver(true);
				Close();
			}
		}
	}
	public GameObject tips;
}
