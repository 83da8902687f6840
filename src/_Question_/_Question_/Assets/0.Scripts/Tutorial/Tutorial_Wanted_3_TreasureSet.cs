/*
 * Tutorial step for big phase 0, small phase 2 that fixes which two treasures are offered. Init
 * pulls four treasure IDs out of the pool. On a wanted initialisation in that phase, the current
 * choices go back to the pool, two of the four are chosen based on which listed units the player
 * owns, and the other two return to the pool. A battle victory in that phase closes the step.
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

public class Tutorial_Wanted_3_TreasureSet : TutorialBasePanel
{
	public override void Init(Tutorial tutorial)
	{
		base.Init(tutorial);
		// These four IDs are the ones SetTreasure later splits, two to the choices and two back to
		// the pool.
		WantedManager.Instance().wantedProcess.RemoveTreasurePool(DataTreasureManager.Instance().GetDataByID(802));
		WantedManager.Instance().wantedProcess.RemoveTreasurePool(DataTreasureManager.Instance().GetDataByID(607));
		WantedManager.Instance().wantedProcess.RemoveTreasurePool(DataTreasureManager.Instance().GetDataByID(610));
		WantedManager.Instance().wantedProcess.RemoveTreasurePool(DataTreasureManager.Instance().GetDataByID(803));
	}
	public override void Show()
	{
		base.Show();
		EventCenter.Instance().AddEventListener(EventName.wantedInit, SetTreasure);
		EventCenter.Instance().AddEventListener<DataEnemyShip>(EventName.battleVictory, WinSignOut);
	}
	public override void Hide()
	{
		base.Hide();
		EventCenter.Instance().RemoveEventListener(EventName.wantedInit, SetTreasure);
		EventCenter.Instance().RemoveEventListener<DataEnemyShip>(EventName.battleVictory, WinSignOut);
	}

	void SetTreasure()
	{
		if (WantedManager.Instance().wantedProcess.currentWanted != null && WantedManager.Instance().wantedProcess.wantedPhases.currentBigPhase == 0
			&& WantedManager.Instance().wantedProcess.wantedPhases.currentSmallPhase == 2)
		{
			var wanted = WantedManager.Instance().wantedProcess.currentWanted;
			// Existing choices return to the pool before the list is cleared, so no treasure ends
			// up in neither place.
			foreach (var id in wanted.treasureChoiceIDs)
			{
				WantedManager.Instance().wantedProcess.AddTreasurePool(DataTreasureManager.Instance().GetDataByID(id));
			}
			wanted.treasureChoiceIDs.Clear();
			bool lifeOffsFirstmate = false;
			bool superheroFirstmate = false;
			bool engineerFirstmate = false;
			bool sommelierFirstmate = false;
			// Each flag records whether the player owns the unit with that ID; several flags can
			// be true at once.
			foreach (var unitData in UnitData.GetPlayerUnits())
			{
				if(unitData.id == 11005)
				{
					lifeOffsFirstmate = true;
				}
				else if (unitData.id == 11809)
				{
					superheroFirstmate = true;
				}
				else if (unitData.id == 11013)
				{
					engineerFirstmate = true;
				}
				else if (unitData.id == 11804)
				{
					sommelierFirstmate = true;
				}
			}
			// Branches are tested in order, so the first matching pair wins. Owning 11005, 11809
			// and 11013 takes this branch, giving choices 802 and 610 and returning 607 and 803 to
			// the pool.
			if(lifeOffsFirstmate && superheroFirstmate)
			{
				wanted.treasureChoiceIDs.Add(802);
				wanted.treasureChoiceIDs.Add(610);
				WantedManager.Instance().wantedProcess.AddTreasurePool(DataTreasureManager.Instance().GetDataByID(607));
				WantedManager.Instance().wantedProcess.AddTreasurePool(DataTreasureManager.Instance().GetDataByID(803));
			}
			else if (lifeOffsFirstmate && engineerFirstmate)
			{
				wanted.treasureChoiceIDs.Add(607);
				wanted.treasureChoiceIDs.Add(803);
				WantedManager.Instance().wantedProcess.AddTreasurePool(DataTreasureManager.Instance().GetDataByID(802));
				WantedManager.Instance().wantedProcess.AddTreasurePool(DataTreasureManager.Instance().GetDataByID(610));
			}
			else if (engineerFirstmate && sommelierFirstmate)
			{
				wanted.treasureChoiceIDs.Add(607);
				wanted.treasureChoiceIDs.Add(803);
				WantedManager.Instance().wantedProcess.AddTreasurePool(DataTreasureManager.Instance().GetDataByID(610));
				WantedManager.Instance().wantedProcess.AddTreasurePool(DataTreasureManager.Instance().GetDataByID(802));
			}
			else if (superheroFirstmate && sommelierFirstmate)
			{
				wanted.treasureChoiceIDs.Add(802);
				wanted.treasureChoiceIDs.Add(610);
				WantedManager.Instance().wantedProcess.AddTreasurePool(DataTreasureManager.Instance().GetDataByID(607));
				WantedManager.Instance().wantedProcess.AddTreasurePool(DataTreasureManager.Instance().GetDataByID(803));
			}
			else
			{
				// With no matching pair, including only one listed unit or none, the choices are
				// 610 and 803, and 607 and 802 go back to the pool.
				wanted.treasureChoiceIDs.Add(610);
				wanted.treasureChoiceIDs.Add(803);
				WantedManager.Instance().wantedProcess.AddTreasurePool(DataTreasureManager.Instance().GetDataByID(607));
				WantedManager.Instance().wantedProcess.AddTreasurePool(DataTreasureManager.Instance().GetDataByID(802));
			}
		}
	}
	/// <summary>
	/// A victory outside big phase 0, small phase 2 leaves the step running.
	/// </summary>
	void WinSignOut(DataEnemyShip enemyType)
	{
		if (WantedManager.Instance().wantedProcess.wantedPhases.currentBigPhase == 0
			&& WantedManager.Instance().wantedProcess.wantedPhases.currentSmallPhase == 2)
		{
			Close();
		}
	}
}
