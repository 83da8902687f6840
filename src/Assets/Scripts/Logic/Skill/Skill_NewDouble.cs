/// <summary>
/// When power is loaded into this unit and another of its slots already holds power of the same
/// value, loads args[0] extra power once. For example, slots holding 3 and 5 plus a new 3 match,
/// and the scan stops at the first match, so several matching slots still give one bonus.
/// </summary>
public class Skill_NewDouble : ShipUnitSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;

        bool check = false;

        foreach (var slot in shipUnitController.unitSlots)
        {
            // The slot holding the power just loaded is skipped by reference, so a lone power
            // never matches itself.
            if(slot.powerData != powerData
                && slot.powerData != null
                && slot.powerData.power == powerData.power)
            {
                check = true;
                break;
            }
        }

        if (check)
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
            SkillTextFlow();
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;

        bool check = false;

        foreach (var slot in shipUnitController.unitSlots)
        {
            if (slot.powerData != powerData
                && slot.powerData != null
                && slot.powerData.power == powerData.power)
            {
                check = true;
                break;
            }

            // Preview also matches slots whose preview power has the same value, so a chain of
            // previewed loads can trigger the bonus.
            if (slot.powerDataPreview != powerData
                && slot.powerDataPreview != null
                && slot.powerDataPreview.power == powerData.power)
            {
                check = true;
                break;
            }
        }

        if (check)
        {
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
    }
}
