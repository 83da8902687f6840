/// <summary>
/// While power loads into this unit, if the hand holds exactly one power and it is the energy being
/// loaded, creates a new power through CreatePower; preview maps that energy to its preview object
/// and compares it with the hand's preview list instead.
/// </summary>
public class Skill_Luxun : ShipUnitSkill, IPowerLoading
{
    public void OnPowerLoading(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        if(Singleton<PowerManager>.Instance().GetHandPowersNum() == 1 && Singleton<PowerManager>.Instance().GetHandPowers()[0] == powerData.from)
        {
            CreatePower();
            SkillTextFlow();
        }
    }

    public void OnPowerLoadingPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        if (Singleton<PowerManager>.Instance().GetHandPowersNum() == 1
            && Singleton<PowerManager>.Instance().GetHandPowersPreview()[0] == Singleton<PowerManager>.Instance().GetPreviewByEnergyData(powerData.from))
        {
            CreatePowerPreview();
        }
    }
}
