/*
 * Tutorial step that hides the ship tips panel on Init. On Show it frames the parent of the
 * vacation event panel's title until a click closes it.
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

public class Tutorial_Vacation : TutorialBasePanel
{
	public GameObject frame;
	public override void Init(Tutorial tutorial)
	{
		base.Init(tutorial);
		UIManager.Instance().HidePanel(FilePath.shipTipsPanel);
	}
	public override void Show()
	{
		base.Show();
		ReselectCurrentActive();
		SetScreenObjectTargetPos(UIManager.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel).title.transform.parent, frame);
	}
	protected override void OnClick(string btnName)
	{
		Close();
	}
}
