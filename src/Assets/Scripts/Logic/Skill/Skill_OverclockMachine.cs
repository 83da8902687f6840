/// <summary>
/// After power loads into its own unit, calls TriggerByOther with that power on every ship unit
/// carrying Buff_Overclock, so one load here can fire every overclock on the ship; preview uses
/// TriggerByOtherPreview. The range shows units whose skill is IOverclock or that carry the buff,
/// which can include units that are not triggered.
/// </summary>
public class Skill_OverclockMachine : ShipUnitSkill, IPowerLoadedAfter, IRangeEffectUnit
{
    public void OnPowerLoadedAfter(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        foreach (var item in GetShipUnits())
        {
            Buff_Overclock buff = item.GetBuff<Buff_Overclock>();
            if (buff != null)
            {
                buff.TriggerByOther(powerData);
            }
        }
    }

    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        foreach (var item in GetShipUnits())
        {
            Buff_Overclock buff = item.GetBuff<Buff_Overclock>();
            if (buff != null)
            {
                buff.TriggerByOtherPreview(powerData);
            }
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in GetShipUnits())
        {
            if(item.skill is IOverclock || item.GetBuff<Buff_Overclock>() != null)
            {
                action(item);
            }
        }
    }
}
