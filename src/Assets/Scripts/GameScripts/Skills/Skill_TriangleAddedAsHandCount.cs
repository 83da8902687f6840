/*
 * Keeps a counter that grows by one on each triangle, and adds the counter's value as extra power
 * to every load into this unit. d is the live counter, read from the "DY" dynamic value. dPreview
 * is its preview partner. The label shows d.
 */
using TMPro;
using UnityEngine;

public class Skill_TriangleAddedAsHandCount : ShipUnitSkill, ITriangle, ILoadPower
{
    DynamicValue<int> d;
    TextMeshPro text;

    DynamicValue<int> dPreview = new DynamicValue<int>();
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        // The "DY" entry must exist in dynamicValues, since the indexer is used directly.
        d = dynamicValues["DY"];
        SignInDynamicValuePair(d, dPreview);
        text = FindModPartComponentByName<TextMeshPro>("Text");
        if (text != null)
        {
            text.text = d.Value.ToString();
        }
    }

    public void OnLoadPower(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        // For example, after d reaches 2, each load into this unit adds 2 more.
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, d.Value), false);
    }
    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, dPreview.Value));
    }

    public void OnTriangle()
    {
        d.Value++;
        SkillTextFlow();
        if (text != null)
        {
            text.text = d.Value.ToString();
        }
    }

    public void OnTrianglePreview()
    {
        // Only the preview counter changes, so the live count and label stay as they are.
        dPreview.Value += 1;
    }
}
