/*
 * Tutorial step that acts on the first pre-player-turn event after Show. It positions two
 * highlight frames, one on the banner's exchange slot and one on the player ship's exchange cell,
 * and reveals its content until a click closes it.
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

public class Tutorial_Exchange : TutorialBasePanel
{
	public GameObject content;
	public GameObject exchange;
	public GameObject upFrame;
	public override void Init(Tutorial tutorial)
	{
		base.Init(tutorial);
		content.SetActive(false);
	}

	void SetPos()
	{
		var banner = UIManager.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel);
		// Without a banner panel only the ship frame is placed.
		if (banner != null)
		{
			SetScreenObjectTargetPos(banner.exchangeSlot.transform.position, upFrame);
		}
		SetScreenObjectTargetPos(BattleManager.Instance().playerShip.shipVisual.barPanel.exchangeCell.transform.position, exchange);
	}
	protected override void OnClick(string btnName)
	{
		Close();
	}
	public override void Show()
	{
		base.Show();
		EventCenter.Instance().AddEventListener(EventName.playerTurnPre, ShowContent);
	}
	public override void Hide()
	{
		base.Hide();
		EventCenter.Instance().RemoveEventListener(EventName.playerTurnPre, ShowContent);
	}
	void ShowContent()
	{
		// Visible content means it was positioned earlier; returning keeps later turns from moving
		// it again.
		if (content.gameObject.activeSelf) return;
		SetPos();
		content.gameObject.SetActive(true);
		ReselectCurrentActive();
	}
}
