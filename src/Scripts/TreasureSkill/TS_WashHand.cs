/*
 * At battle start, creates one power and blinks. Its amount comes from the last entry of the
 * current player ship's powerWeights and its colour from the last entry of its powerColorWeights.
 * Both lists must be non-empty, or the index is out of range.
 */
using MoonFramework;
using UnityEngine;
/// <summary>
/// 优化洗脸台
/// </summary>
public class TS_WashHand : TreasureSkill, IBattleStart
{

    public void OnBattleStart()
    {
       //创建一个最大的能量
        int num = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights[Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerWeights.Count-1].power;
        PowerColor powerColor = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights[Singleton<ShipDatasManager>.Instance().currentPlayerShipData.powerColorWeights.Count-1].powerColor;
        CreatePower(num, powerColor, true);
        Blink();
    }
}
