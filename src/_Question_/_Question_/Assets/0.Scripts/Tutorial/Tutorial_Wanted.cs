/*
 * First bounty tutorial. Init shows its content; a click hides it and, if no wanted run exists,
 * builds one with fixed enemies, unit choices and events, then opens the banner and wanted panels
 * and saves. While the panel is shown, blockSwitch stays on until battleStart or Hide, and the
 * first battle victory closes the tutorial.
 */
using Lean.Localization;
using Lean.Pool;
using System.Collections.Generic;
using Tool.Database;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Tutorial_Wanted : TutorialBasePanel
{
	public UIAAHideController content;
	public GameObject blockSwitch;
	public override void Init(Tutorial tutorial)
	{
		base.Init(tutorial);
		content.Show();
	}

	protected override void OnClick(string btnName)
	{
		content.Hide();
		OnStart();
	}
	void OnStart()
	{
		UIManager.Instance().ShowPanel<BannerPanel>(FilePath.bannerPanel, UI_Layer.Top, (panel) =>
		{
			panel.Init();
			if (WantedManager.Instance().wantedProcess.currentWanted == null)
			{
				// The three enemy IDs of the first phase are written before SetWanted.
				// currentWanted is then used without a null check, so SetWanted must set it.
				WantedManager.Instance().wantedProcess.wantedPhases.enemyIDs[0][0] = 101;
				WantedManager.Instance().wantedProcess.wantedPhases.enemyIDs[0][1] = 108;
				WantedManager.Instance().wantedProcess.wantedPhases.enemyIDs[0][2] = 204;
				WantedManager.Instance().SetWanted();
				var wanted = WantedManager.Instance().wantedProcess.currentWanted;
				wanted.unitChoiceIDs.Clear();
				wanted.unitChoiceIDs.Add(new UnitData(11804));
				wanted.unitChoiceIDs.Add(new UnitData(11005));
				// days is read before eventGroup is replaced and is copied onto the new group.
				// Events are cleared so only the three listed IDs remain.
				int days = wanted.eventGroup.days;
				wanted.eventGroup = new EventGroup();
				wanted.eventGroup.days = days;
				wanted.eventGroup.events.Clear();
				List<int> ids = new List<int>
				{
					1120,
					1380,
					1160
				};
				foreach (var id in ids)
				{
					var eventData = DataEncounterEventsManager.Instance().GetDataByID(id);
					wanted.eventGroup.events.Add(new EventGroupItem(eventData.EventGroup, eventData.Days, false, 0));

				}
			}
			panel.SetCurrentPhase();
			UIManager.Instance().ShowPanel<WantedPanel>(FilePath.wantedPanel, UI_Layer.Middle, (wantedPanel) =>
			{
				wantedPanel.Init(WantedManager.Instance().wantedProcess.currentWanted, WantedManager.Instance().EnterTheBattle);
				// Saving runs inside the wanted panel callback, after the panel is initialised
				// with EnterTheBattle as its callback.
				SaveManager.Instance().Save();
			});
		});
	}
	void BlockHide()
	{
		blockSwitch.gameObject.SetActive(false);
	}
	public override void Show()
	{
		base.Show();
		ReselectCurrentActive();
		EventCenter.Instance().AddEventListener<DataEnemyShip>(EventName.battleVictory, WinSignOut);
		EventCenter.Instance().AddEventListener(EventName.battleStart, BlockHide);
		blockSwitch.gameObject.SetActive(true);
	}
	public override void Hide()
	{
		base.Hide();
		EventCenter.Instance().RemoveEventListener<DataEnemyShip>(EventName.battleVictory, WinSignOut);
		EventCenter.Instance().RemoveEventListener(EventName.battleStart, BlockHide);
		BlockHide();
	}

	void WinSignOut(DataEnemyShip enemyType)
	{
		Close();
	}
}
