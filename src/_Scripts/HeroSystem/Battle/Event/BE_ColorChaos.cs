/// <summary>
/// After each turn's calculation, every purple hand power becomes white and every white one becomes
/// purple. Powers of any other colour are left unchanged.
/// </summary>
public class BE_ColorChaos : BattleEventSkill, ITurnCaculateEnd
{
    public void OnTurnCaculateEnd()
    {
        foreach (var energyData in PowerManager.Instance().GetHandPowers())
        {
            if (energyData.powerColor == PowerColor.Purple)
            {
                energyData.powerColor=PowerColor.White;
            }
            else  if (energyData.powerColor == PowerColor.White)
            {
                energyData.powerColor=PowerColor.Purple;
            }
        }
    }
}
