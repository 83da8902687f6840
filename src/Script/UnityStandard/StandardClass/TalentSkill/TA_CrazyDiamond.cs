/// <summary>
/// Once per battle, marks the first power load on its own side that comes from a power controller
/// so that the slot does not clear it. The value in num records whether this has happened.
/// </summary>
public class TA_CrazyDiamond : TalentSkill, IPowerLoaded
{
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        num.Value = 0;
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController)) return;
        if (powerData.from.powerController == null) return;
        if (num.Value == 1) return;

        powerData.isClearBySlot = false;
        num.Value = 1;
    }

    /// <summary>
    /// The preview leaves the power data untouched.
    /// </summary>
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        
    }
}
