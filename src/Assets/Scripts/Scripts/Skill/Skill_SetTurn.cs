/// <summary>
/// Gives extra turn cycles once per turn. OnPlayerTurnInit arms num at 1, and the next OnPlayerTurn
/// disarms it and fires the four player-turn events args[0] times.
/// </summary>
public class Skill_SetTurn : ShipUnitSkill, IPlayerTurnInit, IRangeEffectUnit, IPlayerTurn
{
	public void OnPlayerTurn()
	{
		if (this.num.Value != 1)
		{
			return;
		}
		// num is cleared before the events fire, so any playerTurn raised inside the loop that
		// reaches this handler stops at the num check.
		this.num.Value = 0;
		for (int i = 0; i < args[0]; i++)
		{
			Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurnPre);
			Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurnPreAfter);
			Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurn);
			Singleton<EventCenter>.Instance().EventTrigger(EventName.playerTurnAfter);
		}
		SkillTextFlow();
	}

	public void OnPlayerTurnInit()
	{
		this.num.Value = 1;
	}

	public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
	{
		foreach (ShipUnitController current in GetShipUnits())
		{
			// Highlights every other unit whose skill reacts to one of the events the loop fires.
			if (!(current == this.shipUnitController) && (current.skill is IPlayerTurnPre || current.skill is IPlayerTurnPreAfter || current.skill is IPlayerTurn))
			{
				action(current);
			}
		}
	}
}
