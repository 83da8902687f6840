/*
 * Holds a player pilot's record, its data-table row and race, and builds the runtime talent skills
 * and monologue object from them. Init looks up the table row once. InitTalent then tears down any
 * earlier skill objects through ClearListener, resolves each talent's skill class by name through
 * reflection, and binds each new skill to the current player ship data. AddTalent later adds a
 * single talent the same way, then raises the AddTalent event and removes that talent from the
 * wanted talent pool.
 */
#define ENABLE_DEBUG_LOG
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using Tool.Database;
using UnityEngine.SceneManagement;
using Lean.Localization;

public class PlayerPilotData
{
	public Pilot pilot;
	public DataPilot dataPilot;
	public List<TalentSkill> talentSkills = new List<TalentSkill>();
	public List<Talent> talents = new List<Talent>();
	public PilotMono pilotMono;
	public Race race;
	Sprite head;

	public PlayerPilotData()
	{

	}

	public PlayerPilotData(Pilot pilot)
	{
		this.pilot = pilot;
		Init();
	}

	public void Init()
	{
		// This runs only while the table row is missing and a pilot is set, so repeated calls keep
		// the row and race already resolved.
		if (dataPilot == null && pilot != null)
		{
			dataPilot = DataPilotManager.Instance().GetDataByID(pilot.ID);
			race = (Race)dataPilot.Race;
		}
	}

	public void InitTalent()
	{
		// The pilot's fixed talent from the table comes first, followed by its random talents. For
		// example, fixed talent 5 with random talents [9, 12] gives [5, 9, 12].
		var totalTalentIDs = new List<int>();
		totalTalentIDs.Add(dataPilot.Talent);
		foreach (var talentID in pilot.randomTalentIDs)
		{
			totalTalentIDs.Add(talentID);
		}
		// Existing skills and the monologue are dropped before rebuilding, so calling InitTalent
		// again does not register their listeners twice.
		ClearListener();
		// An empty talents list means a first build, so new Talent records are created from the
		// collected IDs. Otherwise the stored Talent records are kept and only their skill objects
		// are rebuilt, which leaves the collected IDs unused.
		if (talents.Count == 0)
		{
			foreach (var totalTalentID in totalTalentIDs)
			{
				var dataTalent = DataTalentManager.Instance().GetDataByID(totalTalentID);
				if (dataTalent != null)
				{
					var t = Type.GetType(dataTalent.SkillPath.GetNameWithPath());
					if (t == null)
					{
						// A talent whose class name does not resolve is logged and skipped, so no
						// Talent record or skill is added for it.
						DebugLog.LogError($"{dataTalent.SkillPath.GetNameWithPath()} Path is Invalid");
					}
					else
					{
						var talentSkill = Activator.CreateInstance(t) as TalentSkill;
						var talent = new Talent(totalTalentID);
						talents.Add(talent);
						talentSkill.Init(Singleton<ShipDatasManager>.Instance().currentPlayerShipData, talent, dataTalent);
						talentSkills.Add(talentSkill);
					}
				}
			}
		}
		else
		{
			foreach (var talent in talents)
			{
				var dataTalent = DataTalentManager.Instance().GetDataByID(talent.id);
				if (dataTalent != null)
				{
					var t = Type.GetType(dataTalent.SkillPath.GetNameWithPath());
					if (t == null)
					{
						DebugLog.LogError($"{dataTalent.SkillPath.GetNameWithPath()} Path is Invalid");
					}
					else
					{
						var talentSkill = Activator.CreateInstance(t) as TalentSkill;
						talentSkill.Init(Singleton<ShipDatasManager>.Instance().currentPlayerShipData, talent, dataTalent);
						talentSkills.Add(talentSkill);
					}
				}
			}
		}

		if (pilotMono != null)
		{
			pilotMono.RemoveListener();
		}
		var monoType = Type.GetType(dataPilot.PilotMonologue.GetNameWithPath());
		// A monologue class that does not resolve only logs and returns, leaving pilotMono null
		// while the talent skills built above stay active.
		if (monoType == null)
		{
			DebugLog.Log($"{dataPilot.PilotMonologue.GetNameWithPath()}" + "Monologue Path is Invalid");
			return;
		}
		pilotMono = Activator.CreateInstance(monoType) as PilotMono;
		pilotMono.Init(this, Singleton<ShipDatasManager>.Instance().currentPlayerShipData);
	}

	public void ClearListener()
	{
		foreach (var talentSkill in talentSkills)
		{
			if (talentSkill != null)
			{
				talentSkill.Remove();
			}
		}
		talentSkills.Clear();
		if (pilotMono != null)
		{
			pilotMono.RemoveListener();
			pilotMono = null;
		}
	}

	/// <summary>
	/// Any race value outside the listed cases falls back to the Human text.
	/// </summary>
	static public string GetRaceText(int race)
	{
		switch ((Race)race)
		{
			case Race.Human:
				return LeanLocalization.GetTranslationText("Race/Human");
			case Race.AI:
				return LeanLocalization.GetTranslationText("Race/AI");
			case Race.Animal:
				return LeanLocalization.GetTranslationText("Race/Animal");
			case Race.Treant:
				return LeanLocalization.GetTranslationText("Race/Treant");
			case Race.All:
				return LeanLocalization.GetTranslationText("Race/All");
			default:
				return LeanLocalization.GetTranslationText("Race/Human");
		}
	}

	public Sprite GetHeadSprite()
	{
		// The sprite is loaded on first request and cached in head for later calls.
		if (head == null)
		{
			head = Singleton<ResourcesManager>.Instance().Load<Sprite>(dataPilot.Sprite);
		}
		return head;
	}

	public string GetTranslatedName()
	{
		return LeanLocalization.GetTranslationText(dataPilot.PilotName);
	}

	public void AddTalent(int talentID)
	{
		var skill = CreateSkill(talentID);
		if (skill != null)
		{
			// The event and the pool removal happen only when the skill class resolved.
			Singleton<EventCenter>.Instance().EventTrigger<int>(EventName.AddTalent,talentID);
			Singleton<WantedManager>.Instance().wantedProcess.RemoveTalentPool(skill.dataTalent);

			// Skills that implement these interfaces have their process hooks run at once, with
			// OnProcessInited before OnProcessInitedAfter.
			if (skill is IProcessInited)
			{
				(skill as IProcessInited).OnProcessInited();
			}
			if (skill is IProcessInitedAfter)
			{
				(skill as IProcessInitedAfter).OnProcessInitedAfter();
			}
		}
	}

	/// <summary>
	/// This appends both a Talent record and its skill for one ID, the same steps as one pass of
	/// InitTalent's first build.
	/// </summary>
	TalentSkill CreateSkill(int id)
	{
		var dataTalent = DataTalentManager.Instance().GetDataByID(id);
		var t = Type.GetType(dataTalent.SkillPath.GetNameWithPath());
		if (t == null)
		{
			DebugLog.LogError($"{dataTalent.SkillPath.GetNameWithPath()} Path is Invalid");
			return null;
		}

		var talentSkill = Activator.CreateInstance(t) as TalentSkill;

		//存储
		var talent = new Talent(id);
		talents.Add(talent);

		talentSkill.Init(Singleton<ShipDatasManager>.Instance().currentPlayerShipData, talent, dataTalent);
		talentSkills.Add(talentSkill);

		return talentSkill;
	}
}
