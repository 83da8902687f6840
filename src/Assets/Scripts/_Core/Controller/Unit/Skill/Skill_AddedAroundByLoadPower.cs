/*
 * Counts power loads into units on this unit's side, and every args[0] loads it gives each cannon
 * around this unit args[1] PowerAdded. The count lives in num, which is also added to extraArgs. A
 * "Text" mod part shows the current remainder. Preview keeps its own count in numPreview, so
 * previews never move the real counter.
 */
using TMPro;
using UnityEngine;
/// <summary>
/// 增益光环技能A：每装载X层充能至指定单位，为周围所有机炮施加Y层充能
/// </summary>
/// 附加上此技能的单位
public class Skill_AddedAroundByLoadPower : ShipUnitSkill, IPowerLoaded, IRangeEffectUnit
{
    private TextMeshPro text;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);

        extraArgs.Add(num);
        text = FindModPartComponentByName<TextMeshPro>("Text");
        if (text != null)
        {
            text.text = "0";
        }
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        num.Value++;
        if (num.Value >= args[0])
        {
            // Subtracting instead of zeroing keeps any excess. With args[0] = 3, the third load
            // takes num from 3 back to 0 and fires once.
            num.Value -= args[0];
            GetAroundUnitsAction(delegate (ShipUnitController unit)
            {
                unit.LoadPower(new PowerData(PowerDataType.PowerAdded, args[1]));
            }, ShipUnitTag.Cannon);
        }
        if (text != null)
        {
            text.text = num.Value.ToString();
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        numPreview.Value++;
        if (numPreview.Value >= args[0])
        {
            numPreview.Value -= args[0];
            GetAroundUnitsAction(delegate (ShipUnitController unit)
            {
                unit.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[1]));
            }, ShipUnitTag.Cannon);
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetAroundUnitsAction(delegate (ShipUnitController unit)
        {
            action.Invoke(unit);
        }, ShipUnitTag.Cannon);
    }
}
