/// <summary>
/// When this unit loads power, each color weight in the color core and in its powerColorWeightsCD
/// list is reset to White, with its prior color saved in powerColorWeights, and the light part is
/// turned on. The next player-turn pre restores the saved colors, empties the map and turns the
/// light off.
/// </summary>
public class Skill_TurnCoreToWhite : ShipUnitSkill, IPowerLoaded, IPlayerTurnPre
{
	/// <summary>
	/// Each changed color weight, mapped to its color from before the reset.
	/// </summary>
	private System.Collections.Generic.Dictionary<PowerColorWeight, PowerColor> powerColorWeights = new System.Collections.Generic.Dictionary<PowerColorWeight, PowerColor>();

	private UnityEngine.GameObject light;

	public override void OnInitController(ShipUnitController shipUnitController)
	{
		base.OnInitController(shipUnitController);
		// Looks up the part by the names trans and light. The result may be null, and every use of
		// light checks for that.
		this.light = this.FindModPartByNames(new string[]
		{
			"trans",
			"light"
		});
	}

	public void OnPlayerTurnPre()
	{
		if (this.powerColorWeights.Count > 0)
		{
			foreach (System.Collections.Generic.KeyValuePair<PowerColorWeight, PowerColor> current in this.powerColorWeights)
			{
				Singleton<PowerManager>.Instance().powerColorCore.ResetWeight(current.Key, current.Value);
			}
			this.powerColorWeights.Clear();
		}
		if (this.light != null)
		{
			this.light.gameObject.SetActive(false);
		}
	}

	public void OnPowerLoaded(PowerData powerData)
	{
		if (powerData.shipUnitController != this.shipUnitController)
		{
			return;
		}
		this.powerColorWeights.Clear();
		foreach (PowerColorWeight current in Singleton<PowerManager>.Instance().powerColorCore.powerColorWeights)
		{
			this.powerColorWeights.Add(current, current.powerColor);
			Singleton<PowerManager>.Instance().powerColorCore.ResetWeight(current, PowerColor.White);
		}
		foreach (PowerColorWeight current in Singleton<PowerManager>.Instance().powerColorCore.powerColorWeightsCD)
		{
			this.powerColorWeights.Add(current, current.powerColor);
			Singleton<PowerManager>.Instance().powerColorCore.ResetWeight(current, PowerColor.White);
		}
		SkillTextFlow();
		if (this.light != null)
		{
			this.light.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Empty: the color change is not previewed.
	/// </summary>
	public void OnPowerLoadedPreview(PowerData powerData)
	{
	}
}
