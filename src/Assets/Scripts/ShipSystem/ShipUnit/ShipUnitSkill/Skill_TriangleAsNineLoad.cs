/*
 * Once triangled, every power load into this unit until turn end gets a powerFunc that returns 9.
 * num holds that armed state until OnPlayerTurnEnd clears it, and numPreview does the same for
 * previews.
 */
using UnityEngine;

/// <summary>
/// 必定以 9 点装填火炮
/// </summary>
public class Skill_TriangleAsNineLoad : ShipUnitSkill,ITriangle,ILoadPower,IPlayerTurnEnd
{
    private bool triggered;
    private Animator a;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        a = FindModPartComponentByName<Animator>();
    }

    public void OnLoadPower(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        // The 9 function is appended on each load while num is 1; when num is 0, loads are left
        // untouched.
        if (num.Value == 1)
        {
            powerData.powerFunc += (data) => 9;
        }
    }

    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        if (numPreview.Value == 1)
        {
            powerData.powerFunc += (data) => 9;
        }
    }

    public void OnPlayerTurnEnd()
    {
        num.Value = 0;
        // Turn end fires the trigger a second time to pair with the one fired in OnTriangle.
        if (triggered)
        {
            triggered = false;
            a.SetTrigger("Trigger");
        }
    }

    public void OnTriangle()
    {
        num.Value = 1;
        if (!triggered)
        {
            triggered = true;
            a.SetTrigger("Trigger");
        }
    }

    public void OnTrianglePreview()
    {
        // The preview arms only numPreview, leaving real loads unaffected.
        numPreview.Value = 1;
    }
}
