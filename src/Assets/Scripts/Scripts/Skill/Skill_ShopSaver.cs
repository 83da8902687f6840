/// <summary>
/// At battle end, if a wanted process exists, adds args[0] extra event items with ID 990 to the
/// current wanted entry. On a loss, removes its own unit and marks the battle's event panel failed
/// when that panel shows event 10018.
/// </summary>
public class Skill_ShopSaver : ShipUnitSkill, IBattleEnd, ILose
{
	public void OnBattleEnd()
	{
		if (Singleton<WantedManager>.Instance().wantedProcess != null)
		{
			for (int i = 0; i < args[0]; i++)
			{
				Singleton<WantedManager>.Instance().wantedProcess.currentWanted.AddExtraEventItem(990);
			}
		}
	}

	public void OnLose(DamageMaker damageMaker)
	{
		this.shipController.RemoveUnit(this.shipUnitController);
		BattlePanel panel = Singleton<UIManager>.Instance().GetPanel<BattlePanel>(FilePath.battlePanel);
		if (panel != null && panel.eventPanel.eventID == 10018)
		{
			panel.eventPanel.SetFail();
		}
	}
}
