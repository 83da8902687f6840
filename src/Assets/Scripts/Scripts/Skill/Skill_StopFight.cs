/// <summary>
/// Registers ToZero as a damaged-replace hook on every power line of both ships. When the triangle
/// fires, num is set and the turn ends. ToZero then returns 0 on those lines until the next player
/// turn init removes the hooks and then the unit itself.
/// </summary>
public class Skill_StopFight : ShipUnitSkill, ITriangle, IPlayerTurnInit
{
	public override void OnInitProperty(bool upgrade = false)
	{
		base.OnInitProperty(upgrade);
		foreach (System.Collections.Generic.KeyValuePair<int, PowerDataLineContainer> current in Singleton<BattleManager>.Instance().playerShip.powerDataLineContainers)
		{
			current.Value.AddDamagedReplaces(this.ToZero);
		}
		foreach (System.Collections.Generic.KeyValuePair<int, PowerDataLineContainer> current in Singleton<BattleManager>.Instance().enemyShip.powerDataLineContainers)
		{
			current.Value.AddDamagedReplaces(this.ToZero);
		}
	}

	public void OnPlayerTurnInit()
	{
		// Cleanup runs only after the triangle has fired. The hooks are detached from both ships
		// before the unit is removed.
		if (this.num.Value == 1)
		{
			foreach (System.Collections.Generic.KeyValuePair<int, PowerDataLineContainer> current in Singleton<BattleManager>.Instance().playerShip.powerDataLineContainers)
			{
				current.Value.RemoveDamagedReplaces(this.ToZero);
			}
			foreach (System.Collections.Generic.KeyValuePair<int, PowerDataLineContainer> current in Singleton<BattleManager>.Instance().enemyShip.powerDataLineContainers)
			{
				current.Value.RemoveDamagedReplaces(this.ToZero);
			}
			this.shipController.RemoveUnit(this.shipUnitController);
		}
	}

	public void OnTriangle()
	{
		// num is set before EndTurn is called, so ToZero already returns 0 while the turn ends.
		this.num.Value = 1;
		Singleton<BattleManager>.Instance().EndTurn();
	}

	public void OnTrianglePreview()
	{
		this.numPreview.Value = 1;
	}

	/// <summary>
	/// Returns 0 when either the real or the preview flag is 1, and otherwise returns the incoming
	/// result unchanged. For example, a result of 7 becomes 0 once the triangle has fired.
	/// </summary>
	private int ToZero(PowerDataLineContainer powerDataLineContainer, int result)
	{
		if (this.num.Value == 1 || this.numPreview.Value == 1)
		{
			return 0;
		}
		return result;
	}
}
