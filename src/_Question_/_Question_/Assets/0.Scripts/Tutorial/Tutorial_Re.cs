/*
 * Tutorial step that checks for a boss fight both at Init and after each battleStartEndAfterOver
 * event while the panel is shown.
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

public class Tutorial_Re : TutorialBasePanel
{
	public GameObject content;
	public GameObject frame;
	public override void Init(Tutorial tutorial)
	{
		base.Init(tutorial);
		ShowContent();
	}

	public override void Show()
	{
		base.Show();
		EventCenter.Instance().AddEventListener(EventName.battleStartEndAfterOver, ShowContent);
	}
	public override void Hide()
	{
		base.Hide();
		EventCenter.Instance().RemoveEventListener(EventName.battleStartEndAfterOver, ShowContent);
	}
	public void ShowContent()
	{
		// For a boss, the banner's buttonRe is switched on along with the hint; any other enemy
		// type only hides the hint and leaves buttonRe as it was.
		if (BattleManager.Instance().enemyType == EnemyType.Boss)
		{
			UIManager.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel).buttonRe.SetActive(true);
			content.SetActive(true);
			ReselectCurrentActive();
		}
		else
		{
			content.SetActive(false);
		}
	}

	protected override void OnClick(string btnName)
	{
		Close();
	}
}
