/*
 * Tutorial step that reacts to a wanted initialisation in big phase 1, small phase 0. It shows its
 * content, ends itself and opens the inventory's upgrade view.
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

public class Tutorial_UpgradePreview : TutorialBasePanel
{
	public GameObject content;
	public override void Init(Tutorial tutorial)
	{
		base.Init(tutorial);
		content.SetActive(false);
	}

	protected override void OnClick(string btnName)
	{
		Close();
	}
	public override void Show()
	{
		base.Show();
		EventCenter.Instance().AddEventListener(EventName.wantedInit, ShowContent);
	}
	public override void Hide()
	{
		base.Hide();
		EventCenter.Instance().RemoveEventListener(EventName.wantedInit, ShowContent);
	}

	void ShowContent()
	{
		if(WantedManager.Instance().wantedProcess.wantedPhases.currentBigPhase == 1 && WantedManager.Instance().wantedProcess.wantedPhases.currentSmallPhase == 0)
		{
			content.SetActive(true);
			// CloseWithOutHide is used instead of Close right after the content is turned on, and
			// the upgrade view opens afterwards.
			CloseWithOutHide();
			UIManager.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel).OpenUpgrade();
		}
	}
}
