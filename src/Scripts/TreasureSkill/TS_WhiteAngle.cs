/// <summary>
/// Adds args[0] to the power of each created White energy. In preview it does the same only when
/// the preview shows both colour and power, so hidden previews are left unchanged.
/// </summary>
public class TS_WhiteAngle : TreasureSkill, ICreatePower
{
    public void OnCreatePower(EnergyData energyData)
    {
        if (energyData.powerColor==PowerColor.White)
        {
            energyData.power += args[0];
            Blink();
        }
    }

    public void OnCreatePowerPreview(EnergyDataPreview energyDataPreview)
    {
        if (energyDataPreview.showPowerColor && energyDataPreview.showPower &&
            energyDataPreview.powerColor == PowerColor.White)
        {
            energyDataPreview.power += args[0];
            BlinkPreview();
        }
    }
}
