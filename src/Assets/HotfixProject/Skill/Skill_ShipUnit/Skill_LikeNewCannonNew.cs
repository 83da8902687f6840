/*
 * Rewards this cannon once for each distinct power value loaded onto it: the first load of a value
 * adds args[0] added power and records the value in nums, and repeats give nothing. Check mirrors
 * nums onto child texts named 1 to 9, graying the used values, and writes the sorted values into
 * the equalCount argument. The preview handler only tests nums and never records, so previews
 * don't use up a value.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Skill_LikeNewCannonNew : ShipUnitSkill, IPowerLoaded
{
    DynamicValue<string> equalCount = new DynamicValue<string>("N/A");

    List<int> nums = new List<int>();
    List<TextMeshPro> texts = new List<TextMeshPro>();

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        extraArgs.Add(equalCount);
        // Only children that are found are collected, so texts may hold fewer than nine entries.
        for (int i = 1; i <= 9; i++)
        {
            var t = FindModPartComponentByName<TextMeshPro>(i.ToString());
            if (t != null)
            {
                texts.Add(t);
            }
        }
        // Running Check at init sets the texts and equalCount from the empty nums, which gives
        // N/A.
        Check();
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        // After the check above, the loaded unit is this unit, so a non-Cannon unit with this
        // skill records nothing.
        if (powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
        {
            if (!nums.Contains(powerData.power))
            {
                nums.Add(powerData.power);
                shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
                SkillTextFlow();
            }

            Check();
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
        {
            if (!nums.Contains(powerData.power))
            {
                shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
            }
        }
    }

    private void Check()
    {
        if (texts.Count == 0)
        {
            return;
        }
        for (int i = 0; i < 9; i++)
        {
            // Index i shows the digit i + 1, so texts[0] is grayed once a power of 1 has been
            // loaded.
            if (nums.Contains(i + 1))
            {
                texts[i].color = Color.gray;
            }
            else
            {
                texts[i].color = Color.white;
            }
        }

        string str = null;
        // nums is sorted in place before joining, so loads of 5, 2 and 3 show as 235.
        nums.Sort();
        for (int i = 0; i < nums.Count; i++)
        {
            str += nums[i].ToString();
        }

        // str starts null and becomes N/A when nothing has been loaded.
        if (nums.Count == 0)
        {
            str = "N/A";
        }

        equalCount.Value = str;
    }
}
