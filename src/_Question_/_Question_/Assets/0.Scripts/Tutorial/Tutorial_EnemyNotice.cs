/*
 * Tutorial step that points at the enemy's notice cell. While the panel is shown it listens for
 * battle start, the enemy notice and the pre-player-turn event, and reveals its hint on the
 * player's turn only if a notice arrived in that battle. Hide removes the same three listeners, so
 * Show and Hide must stay paired.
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

public class Tutorial_EnemyNotice : TutorialBasePanel
{
	public GameObject content;
	public GameObject info;
	public GameObject blockPanel;
	/// <summary>
	/// Set by Notice and cleared at each battleStart; it gates ShowContent.
	/// </summary>
	bool notice;
	public override void Init(Tutorial tutorial)
	{
		base.Init(tutorial);
		content.SetActive(false);
	}
	void SetPos()
	{
		SetScreenObjectTargetPos(BattleManager.Instance().enemyShip.shipVisual.barPanel.noticeCell.transform.position, info);
	}
	protected override void OnClick(string btnName)
	{
		Close();
	}

	public override void Show()
	{
		base.Show();
		EventCenter.Instance().AddEventListener(EventName.battleStart, InitNotice);
		EventCenter.Instance().AddEventListener(EventName.enemyNotice, Notice);
		EventCenter.Instance().AddEventListener(EventName.playerTurnPre, ShowContent);
	}
	public override void Hide()
	{
		base.Hide();
		EventCenter.Instance().RemoveEventListener(EventName.battleStart, InitNotice);
		EventCenter.Instance().RemoveEventListener(EventName.enemyNotice, Notice);
		EventCenter.Instance().RemoveEventListener(EventName.playerTurnPre, ShowContent);
	}
	void InitNotice()
	{
		notice = false;
	}
	void Notice()
	{
		// In big phase 0 the notice cell is hidden and no hint is flagged; from later phases the
		// hint is queued for the next player turn.
		if (WantedManager.Instance().wantedProcess.wantedPhases.currentBigPhase == 0)
			BattleManager.Instance().enemyShip.shipVisual.barPanel.noticeCell.gameObject.SetActive(false);
		else
			notice = true;
	}
	void ShowContent()
	{
		if (!notice) return;
		if (BattleManager.Instance().enemyShip.shipVisual.barPanel.noticeCell == null) return;
		UIControllerManager.Instance().DeselectCurrent();
		blockPanel.gameObject.SetActive(true);
		content.gameObject.SetActive(true);
		SetPos();
		ReselectCurrentActive();
	}
}
