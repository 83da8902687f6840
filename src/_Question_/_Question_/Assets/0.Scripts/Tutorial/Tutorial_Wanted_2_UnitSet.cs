/*
 * Tutorial step for big phase 0, small phase 1. On each wanted initialisation in that phase it
 * fixes the two unit choices and removes both units from the ship unit pool. A battle victory in
 * that phase closes it.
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

public class Tutorial_Wanted_2_UnitSet : TutorialBasePanel
{
	public override void Show()
	{
		base.Show();
		EventCenter.Instance().AddEventListener(EventName.wantedInit, SetUnit);
		EventCenter.Instance().AddEventListener<DataEnemyShip>(EventName.battleVictory, WinSignOut);
	}
	public override void Hide()
	{
		base.Hide();
		EventCenter.Instance().RemoveEventListener(EventName.wantedInit, SetUnit);
		EventCenter.Instance().RemoveEventListener<DataEnemyShip>(EventName.battleVictory, WinSignOut);
	}

	void SetUnit()
	{
		// Requires a current wanted; in any other phase the event is ignored and the existing
		// choices stay.
		if (WantedManager.Instance().wantedProcess.currentWanted != null && WantedManager.Instance().wantedProcess.wantedPhases.currentBigPhase == 0
			&& WantedManager.Instance().wantedProcess.wantedPhases.currentSmallPhase == 1)
		{
			var wanted = WantedManager.Instance().wantedProcess.currentWanted;
			wanted.unitChoiceIDs.Clear();
			wanted.unitChoiceIDs.Add(new UnitData(11013));
			wanted.unitChoiceIDs.Add(new UnitData(11809));
			// Both offered units are also taken out of the ship unit pool.
			WantedManager.Instance().wantedProcess.RemoveShipUnitPool(DataShipUnitManager.Instance().GetDataByID(11013));
			WantedManager.Instance().wantedProcess.RemoveShipUnitPool(DataShipUnitManager.Instance().GetDataByID(11809));
		}
	}
	void WinSignOut(DataEnemyShip enemyType)
	{
		if (WantedManager.Instance().wantedProcess.wantedPhases.currentBigPhase == 0
			&& WantedManager.Instance().wantedProcess.wantedPhases.currentSmallPhase == 1)
		{
			Close();
		}
	}
}
