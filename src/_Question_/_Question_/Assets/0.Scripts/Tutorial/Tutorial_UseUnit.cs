/*
 * Tutorial step that intercepts the end-turn click when a ship unit still has a usable Use buff
 * and the enemy is not predicted dead. Across battles it escalates from a hint, to a confirm
 * dialog, to ending the turn itself. It closes at once when the save's totalLV reaches 5.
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

public class Tutorial_UseUnit : TutorialBasePanel
{
	public GameObject content;
	public override void Init(Tutorial tutorial)
	{
		base.Init(tutorial);
		if (SaveManager.Instance().saveDataPack.GetCurrentData().totalLV >= 5) 
		{
			Close();
			return;
		}
		content.gameObject.SetActive(false);
	}

	protected override void OnClick(string btnName)
	{
		Hide();
	}
	/// <summary>
	/// Reset at every battleStart, so the interception fires at most once per battle.
	/// </summary>
	bool showed = false;
	public override void Show()
	{
		if (SaveManager.Instance().saveDataPack.GetCurrentData().totalLV >= 5)
		{
			Close();
			return;
		}
		base.Show();
		EventCenter.Instance().AddEventListener<DynamicValue<bool>>(EventName.endTurnClick, SetActive);
		EventCenter.Instance().AddEventListener(EventName.battleStart, InitTime);
	}
	public override void Hide()
	{
		base.Hide();
		EventCenter.Instance().RemoveEventListener<DynamicValue<bool>>(EventName.endTurnClick, SetActive);
		EventCenter.Instance().RemoveEventListener(EventName.battleStart, InitTime);
	}

	void InitTime()
	{
		showed = false;
	}
	void SetActive(DynamicValue<bool> check)
	{
		if (showed) return;
		Buff_Use buff = null;
		foreach (var cell in BattleManager.Instance().playerShip.shipUnitControllers)
		{
			buff = cell.GetBuff<Buff_Use>();
			if (buff != null && buff.CheckUseable())
			{
				break;
			}
			buff = null;
		}
		if (buff == null)
		{
			return;
		}
		if (HPBarPanel.IsDeadPreview(BattleManager.Instance().enemyShip))
		{
			return;
		}

		// Writes false into the value passed with endTurnClick; the turn is then ended only by the
		// confirm callback or by the last branch.
		check.Value = false;
		showed = true;
		// At count 0 the hint shows and count becomes 1; counts 1 to 3 open the confirm dialog; at
		// 4 the step closes, ends the turn and returns without incrementing.
		if (tutorial.count == 0)
		{
			content.gameObject.SetActive(true);
			ReselectCurrentActive();
		}
		else if (tutorial.count <= 3)
		{
			UIManager.Instance().ShowPanel<CheckConfirmPanel>(FilePath.checkConfirmPanel, UI_Layer.Overlay, panel =>
			{
				panel.Init(LeanLocalization.GetTranslationText("CheckConfirm/EndTurnUseUnit"), () =>
				{
					BattleManager.Instance().EndTurn();
				}, true);
			}); ;
		}
		else
		{
			Close();

			BattleManager.Instance().EndTurn();
			return;
		}
		tutorial.count++;
	}
}
