/*
 * Equalises power across one ship unit's slots: every loaded or empty slot value on the owning
 * controller is raised to the highest one found. OnLoadPower scans the slots and raises their
 * values in place, and also hooks powerFunc. The preview path only hooks powerFunc. Both hooks
 * compute through GetMaxPower, which reads committed slot data and falls back to preview data.
 */
using UnityEngine;

public class Skill_Mul : ShipUnitSkill, ILoadPower
{
    int max;
    public void OnLoadPower(PowerData powerData)
    {
        // Power loaded on any other controller is ignored, so only this skill's own unit is
        // affected.
        if (powerData.shipUnitController != shipUnitController) return;

        powerData.powerFunc += data =>
        {
            int maxP = GetMaxPower(data);
            if(data._power < maxP)
            {
                return maxP;
            }
            return data._power;
        };

        int unitPowerNum = 0;
        // Seeding with the incoming power counts it in the maximum even if it is not yet held by a
        // slot.
        max = powerData._power;

        foreach (var slot in shipUnitController.unitSlots)
        {
            if (slot.powerData != null || slot.emptyDatas.Count > 0)
            {
                unitPowerNum++;
            }

            // Once a second non-empty slot is counted, the text flow fires on that iteration and
            // on every later one.
            if(unitPowerNum > 1)
            {
                SkillTextFlow();
            }


            if (slot.powerData != null)
            {
                if (slot.powerData._power > max)
                {
                    max = slot.powerData._power;
                }
            }

            if (slot.emptyDatas.Count > 0)
            {
                foreach (var item in slot.emptyDatas)
                {
                    if (item != null && item._power > max)
                    {
                        max = item._power;
                    }
                }
            }
        }

        // Second pass raises every slot value to the maximum found in the first pass.
        foreach (var slot in shipUnitController.unitSlots)
        {
            if (slot.powerData != null)
            {
                slot.powerData._power = max;
            }

            if (slot.emptyDatas.Count > 0)
            {
                foreach (var item in slot.emptyDatas)
                {
                    if (item != null && item._power < max)
                    {
                        item._power = max;
                    }
                }
            }
        }
    }

    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        powerData.powerFunc += data =>
        {
            int maxP = GetMaxPower(data);
            if (data._power < maxP)
            {
                return maxP;
            }
            return data._power;
        };
    }

    /// <summary>
    /// Returns the highest power among other slots, or 0 if there is none; e.g. slots holding 3 and
    /// 5, queried with the 3 data, give 5.
    /// </summary>
    int GetMaxPower(PowerData powerData)
    {
        if (powerData == null) return 0;
        int num = 0;

        foreach (var slot in shipUnitController.unitSlots)
        {
            // When a slot's committed data is the queried object or is null, that slot's preview
            // data is used instead.
            if (slot.powerData != null && slot.powerData != powerData)
            {
                if (num < slot.powerData._power)
                {
                    num = slot.powerData._power;
                }
            }
            else if (slot.powerDataPreview != null && slot.powerDataPreview != powerData)
            {
                if (num < slot.powerDataPreview._power)
                {
                    num = slot.powerDataPreview._power;
                }
            }
        }

        return num;
    }
}
