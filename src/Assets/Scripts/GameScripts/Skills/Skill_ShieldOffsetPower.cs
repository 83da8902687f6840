/*
 * Gives extra power equal to how much the ship's shield has changed since the turn calculation
 * began. num and numPreview are computed from lastTurnShield, which is snapshotted in
 * OnTurnCaculatePre. Each power load into this unit then adds that difference. A text label shows
 * the live or preview value.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// 交错盾身
/// </summary>
public class Skill_ShieldOffsetPower : ShipUnitSkill, ITurnCaculatePre, IPowerLoaded, IUpdater
{
    /// <summary>
    /// Shield value at the start of the current turn calculation, and the baseline for both live
    /// and preview differences.
    /// </summary>
    int lastTurnShield;
    TextMeshPro text;

    /// <summary>
    /// Starts at -1 because the computed difference is never negative, so the first update always
    /// writes the label.
    /// </summary>
    int show = -1;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        extraArgs.Add(num);
        lastTurnShield = shipController.shipData.currentShield;
        // Getters compute the value on read. For example, a snapshot shield of 10 and a current
        // shield of 4 give 6. Because of Mathf.Abs, a gain also counts.
        num.getCallback = () => Mathf.Abs(lastTurnShield - shipController.shipData.currentShield);
        numPreview.getCallback = () => Mathf.Abs(lastTurnShield - shipController.previewCurrentShield);
        text = FindModPartComponentByName<TextMeshPro>("Text");
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        // A zero difference loads nothing.
        if (num.Value > 0)
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, num.Value), false);
            SkillTextFlow();
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;

        if (numPreview.Value > 0)
        {
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, numPreview.Value));
        }
    }

    public void OnTurnCaculatePre()
    {
        lastTurnShield = shipController.shipData.currentShield;
    }

    /// <summary>
    /// Rewrites the label only when the shown number changes, using numPreview while previewing and
    /// num otherwise.
    /// </summary>
    public void OnUpdater()
    {
        if (!Singleton<PreviewManager>.Instance().isPreviewing && show != num.Value)
        {
            show = num.Value;
            if (text != null)
            {
                text.text = show.ToString();
            }
        }
        else if (Singleton<PreviewManager>.Instance().isPreviewing && show != numPreview.Value)
        {
            show = numPreview.Value;
            if (text != null)
            {
                text.text = show.ToString();
            }
        }
    }
}
