/// <summary>
/// Sets num to 1 when this unit is loaded and back to 0 at player turn init; on a loss with num
/// set, reloads the unit's total added power as PowerAdded, e.g. a total of 4 loads 4 more. Preview
/// does nothing.
/// </summary>
public class Skill_LoseDoubleAddedPlayer : ShipUnitSkill, ILose, IPowerLoaded, IPlayerTurnInit
{
    public void OnLose(DamageMaker damageMaker)
    {
        if(num.Value == 0)
        {
            return;
        }

        int count = shipUnitController.GetUnitPowerAddedTotal();
        if (count > 0)
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, count));
            SkillTextFlow();
        }
    }

    public void OnPlayerTurnInit()
    {
        num.Value = 0;
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if(powerData.shipUnitController == this.shipUnitController)
        {
            num.Value = 1;
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
    }
}
