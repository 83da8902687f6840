/*
 * Tutorial step that waits, while shown, for a treasure to be added. It then marks the tutorial
 * over and shows its hint until a click closes the panel.
 */
using Lean.Localization;
using Lean.Pool;
using Tool.Database;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Tutorial_Treasure : TutorialBasePanel
{
	public GameObject content;
	public override void Init(Tutorial tutorial)
	{
		base.Init(tutorial);
		content.gameObject.SetActive(false);
	}

	protected override void OnClick(string btnName)
	{
		Close();
	}
	public override void Show()
	{
		base.Show();
		EventCenter.Instance().AddEventListener<ItemTreasure>(EventName.addTreasure, SetActive);
	}
	public override void Hide()
	{
		base.Hide();
		EventCenter.Instance().RemoveEventListener<ItemTreasure>(EventName.addTreasure, SetActive);
	}

	void SetActive(ItemTreasure itemTreasure)
	{
		// The tutorial is marked over as soon as a treasure arrives, before the hint is shown.
		tutorial.SetOver();
		content.gameObject.SetActive(true);
		ReselectCurrentActive();
	}
}
