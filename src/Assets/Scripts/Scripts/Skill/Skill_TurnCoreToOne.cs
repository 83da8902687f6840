/// <summary>
/// When this unit loads power, each weight in the power core and in its powerWeightsCD list is
/// reset to 1, with its previous power saved in powerWeights, and the light part is switched on. At
/// the next player-turn pre the saved powers are restored, the map is emptied and the light goes
/// off. On even rounds outside a break turn, the enemy AI also yells.
/// </summary>
public class Skill_TurnCoreToOne : ShipUnitSkill, IPowerLoaded, IPlayerTurnPre
{
	/// <summary>
	/// Maps each changed weight to its power from before the reset. It is filled in OnPowerLoaded
	/// and emptied after the values are restored.
	/// </summary>
	private System.Collections.Generic.Dictionary<PowerWeight, int> powerWeights = new System.Collections.Generic.Dictionary<PowerWeight, int>();

	private UnityEngine.GameObject light;

	public override void OnInitController(ShipUnitController shipUnitController)
	{
		base.OnInitController(shipUnitController);
		this.light = this.FindModPartByNames(new string[]
		{
			"trans",
			"light"
		});
    }

    public void OnPlayerTurnPre()
	{
		if (this.powerWeights.Count > 0)
		{
			foreach (System.Collections.Generic.KeyValuePair<PowerWeight, int> current in this.powerWeights)
			{
				Singleton<PowerManager>.Instance().powerCore.ResetWeight(current.Key, current.Value);
			}
			this.powerWeights.Clear();
		}
		if (this.light != null)
		{
			this.light.gameObject.SetActive(false);
		}
		// The controller is cast to EnemyShipController here, so this skill has to sit on an enemy
		// ship.
		if (Singleton<BattleManager>.Instance().round % 2 == 0 && !(this.shipController as EnemyShipController).breakSystem.breakTurn)
		{
			(this.shipController as EnemyShipController).AIController.Yell(new string[]
			{
				"CustomYell/802_1",
				"CustomYell/802_2",
				"CustomYell/802_3"
			});
		}
	}

    public void OnPowerLoaded(PowerData powerData)
	{
		if (powerData.shipUnitController != this.shipUnitController)
		{
			return;
		}
		// Clearing first keeps Dictionary.Add from throwing on weights saved by an earlier load.
		this.powerWeights.Clear();
		foreach (PowerWeight current in Singleton<PowerManager>.Instance().powerCore.powerWeights)
		{
			this.powerWeights.Add(current, current.power);
			Singleton<PowerManager>.Instance().powerCore.ResetWeight(current, 1);
		}
		foreach (PowerWeight current in Singleton<PowerManager>.Instance().powerCore.powerWeightsCD)
		{
			this.powerWeights.Add(current, current.power);
			Singleton<PowerManager>.Instance().powerCore.ResetWeight(current, 1);
		}
		SkillTextFlow();
		if (this.light != null)
		{
			this.light.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Empty on purpose: the weight change is not previewed.
	/// </summary>
	public void OnPowerLoadedPreview(PowerData powerData)
	{
	}
}
