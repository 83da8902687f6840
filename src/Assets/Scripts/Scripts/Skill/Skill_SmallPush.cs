/// <summary>
/// Replaces a power loaded into this unit with a new power one higher in the same color.
/// </summary>
public class Skill_SmallPush : ShipUnitSkill, IPowerLoaded
{
	public void OnPowerLoaded(PowerData powerData)
	{
		if (powerData.shipUnitController != this.shipUnitController)
		{
			return;
		}
		CreatePower(powerData.power + 1, powerData.powerColor, true, false);
		SkillTextFlow();
		// When the result is above 9, the SmallPushOverNine tip is shown and counted, and the
		// tutorial is set over on the third showing. For example, a loaded 9 creates 10 and shows
		// the tip.
		if (powerData.power + 1 > 9)
		{
			Tutorial tutorial = Singleton<TutorialManager>.Instance().GetTutorial(FilePath.tutorial_SmallPushOverNine);
			if (tutorial != null && !tutorial.isOver)
			{
				Singleton<UIManager>.Instance().ShowTips("Notice/MaxPointTitle");
				tutorial.count++;
				if (tutorial.count >= 3)
				{
					tutorial.SetOver();
				}
			}
		}
	}

	public void OnPowerLoadedPreview(PowerData powerData)
	{
		if (powerData.shipUnitController != this.shipUnitController)
		{
			return;
		}
		CreatePowerPreview(powerData.power + 1, powerData.powerColor);
	}
}
