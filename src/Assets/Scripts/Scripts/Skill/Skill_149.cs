public class Skill_StopFight : ShipUnitSkill, ITriangle, IPlayerTurnInit
{
	public override void OnInitProperty(bool upgrade = false)
	{
		base.OnInitProperty(upgrade);
		foreach (System.Collections.Generic.KeyValuePair<int, PowerDataLineContainer> current in Singleton<BattleManager>.Instance().playerShip.powerDataLineContainers)
		{
			current.Value.AddDamagedReplaces(new System.Func<PowerDataLineContainer, int, int>(this.ToZero));
		}
		foreach (System.Collections.Generic.KeyValuePair<int, PowerDataLineContainer> current2 in Singleton<BattleManager>.Instance().enemyShip.powerDataLineContainers)
		{
			current2.Value.AddDamagedReplaces(new System.Func<PowerDataLineContainer, int, int>(this.ToZero));
		}
	}

	public void OnPlayerTurnInit()
	{
		if (this.num.Value == 1)
		{
			foreach (System.Collections.Generic.KeyValuePair<int, PowerDataLineContainer> current in Singleton<BattleManager>.Instance().playerShip.powerDataLineContainers)
			{
				current.Value.RemoveDamagedReplaces(new System.Func<PowerDataLineContainer, int, int>(this.ToZero));
			}
			foreach (System.Collections.Generic.KeyValuePair<int, PowerDataLineContainer> current2 in Singleton<BattleManager>.Instance().enemyShip.powerDataLineContainers)
			{
				current2.Value.RemoveDamagedReplaces(new System.Func<PowerDataLineContainer, int, int>(this.ToZero));
			}
			this.shipController.RemoveUnit(this.shipUnitController);
		}
	}

	public void OnTriangle()
	{
		this.num.Value = 1;
		Singleton<BattleManager>.Instance().EndTurn();
	}

	public void OnTrianglePreview()
	{
		this.numPreview.Value = 1;
	}

	private int ToZero(PowerDataLineContainer powerDataLineContainer, int result)
	{
		if (this.num.Value == 1 || this.numPreview.Value == 1)
		{
			return 0;
		}
		return result;
	}
}
