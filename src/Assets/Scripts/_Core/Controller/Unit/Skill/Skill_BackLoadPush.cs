/*
 * When power is loaded into a cannon on this unit's side in the Vector2Int.left direction, checked
 * through IsDir, the load's power rises by args[0]. The change is made on the PowerData handed to
 * the loading hook, so the load that follows uses the raised amount; for example, power 2 with
 * args[0] = 1 becomes 3. The preview hook does the same without text flow. The range view uses the
 * same tag and direction, so it lists exactly these cannons.
 */
using UnityEngine;
/// <summary>
/// 后置炮台增幅技能A
/// </summary>
/// 附加上此技能的单位
public class Skill_BackLoadPush : ShipUnitSkill, IPowerLoading, IRangeEffectUnit
{
    public void OnPowerLoading(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (!IsDir(powerData.shipUnitController, new Vector2Int[] { Vector2Int.left }))
        {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }
        powerData.power += args[0];
        SkillTextFlow();
    }

    public void OnPowerLoadingPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (!IsDir(powerData.shipUnitController, new Vector2Int[] { Vector2Int.left }))
        {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }
        powerData.power += args[0];
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction(delegate (ShipUnitController unit)
        {
            action.Invoke(unit);
        }, ShipUnitTag.Cannon, new Vector2Int[] { Vector2Int.left });
    }
}
